using System;
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// Day grid of the numbers 1 to MaxVal, seven to a row. A click on a number sets
	/// SelectedNumber and disposes the grid, which its owner takes as the pick; with
	/// MouseLeaveGone, leaving the grid disposes it with no pick.
	/// </summary>
	public class MLNumberSelector : Control
	{
		private const int Columns = 7;
		private int mMaxVal = 31;
		private int mSelectedNumber;
		private int mHover;
		private bool mMouseLeaveGone;

		public MLNumberSelector()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
				ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
		}

		public int MaxVal
		{
			get { return mMaxVal; }
			set { if (mMaxVal != value) { mMaxVal = value; Invalidate(); } }
		}

		public int SelectedNumber
		{
			get { return mSelectedNumber; }
			set { mSelectedNumber = value; }
		}

		public bool MouseLeaveGone
		{
			get { return mMouseLeaveGone; }
			set { mMouseLeaveGone = value; }
		}

		private Size CellSize
		{
			get
			{
				int rows = (mMaxVal + Columns - 1) / Columns;
				return new Size(Width / Columns, Height / Math.Max(rows, 1));
			}
		}

		/// <summary>The number drawn at (x, y), or 0 where there is none.</summary>
		private int NumberAt(int x, int y)
		{
			Size cell = CellSize;
			if (x < 0 || y < 0 || cell.Width == 0 || cell.Height == 0 || x >= cell.Width * Columns) return 0;
			int n = (y / cell.Height) * Columns + x / cell.Width + 1;
			return n <= mMaxVal ? n : 0;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			Size cell = CellSize;
			for (int n = 1; n <= mMaxVal; n++)
			{
				Rectangle rc = new Rectangle(((n - 1) % Columns) * cell.Width, ((n - 1) / Columns) * cell.Height, cell.Width, cell.Height);
				if (n == mHover) globalDefinition.DrawRoundCorner(g, globalDefinition.SkinBlue, 1, rc, true);
				string s = n.ToString();
				SizeF sz = g.MeasureString(s, Font);
				g.DrawString(s, Font, globalDefinition.TextBrush, rc.X + (rc.Width - sz.Width) / 2, rc.Y + (rc.Height - sz.Height) / 2);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int n = NumberAt(e.X, e.Y);
			if (n != mHover) { mHover = n; Invalidate(); }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int n = NumberAt(e.X, e.Y);
			if (n > 0)
			{
				mSelectedNumber = n;
				Dispose();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (mMouseLeaveGone) Dispose();
			else if (mHover != 0) { mHover = 0; Invalidate(); }
		}
	}
}
