using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// Round image button: FeedBackImg while the mouse is down on it, myClick when it is released
	/// over it. An Inactive button shows InactiveImg and takes no click.
	/// </summary>
	public class MLRoundButton : Control, IButtonControl
	{
		private Image mActiveImg;
		private Image mInactiveImg;
		private Image mFeedBackImg;
		private ButtonState mBtnState = ButtonState.Normal;
		private DialogResult mDialogResult = DialogResult.None;
		private bool mPressed;

		public event EventHandler myClick;

		public MLRoundButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
				ControlStyles.SupportsTransparentBackColor, true);
		}

		public Image ActiveImg { get { return mActiveImg; } set { mActiveImg = value; Invalidate(); } }
		public Image InactiveImg { get { return mInactiveImg; } set { mInactiveImg = value; Invalidate(); } }
		public Image FeedBackImg { get { return mFeedBackImg; } set { mFeedBackImg = value; Invalidate(); } }

		public ButtonState BtnState
		{
			get { return mBtnState; }
			set { mBtnState = value; Invalidate(); }
		}

		public DialogResult DialogResult
		{
			get { return mDialogResult; }
			set { mDialogResult = value; }
		}

		public void NotifyDefault(bool value)
		{
		}

		public void PerformClick()
		{
			if (mBtnState == ButtonState.Inactive) return;
			if (myClick != null) myClick(this, EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (mBtnState == ButtonState.Inactive) return;
			mPressed = true;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!mPressed) return;
			mPressed = false;
			Invalidate();
			if (ClientRectangle.Contains(e.X, e.Y)) PerformClick();
		}

		/// <summary>The outline the image is clipped to.</summary>
		protected virtual void AddShape(GraphicsPath path)
		{
			path.AddEllipse(ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = mActiveImg;
			if (mBtnState == ButtonState.Inactive) img = mInactiveImg;
			else if (mPressed) img = mFeedBackImg;
			if (img == null) return;
			using (GraphicsPath path = new GraphicsPath())
			{
				AddShape(path);
				e.Graphics.SetClip(path);
				e.Graphics.DrawImage(img, ClientRectangle);
				e.Graphics.ResetClip();
			}
		}
	}
}
