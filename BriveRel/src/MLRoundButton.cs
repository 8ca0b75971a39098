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
	public class MLRoundButton : MLImageButton
	{
		private Image mFeedBackImg;
		private bool mPressed;

		public event EventHandler myClick;

		public Image FeedBackImg { get { return mFeedBackImg; } set { mFeedBackImg = value; Invalidate(); } }

		public override void PerformClick()
		{
			if (BtnState == ButtonState.Inactive) return;
			if (myClick != null) myClick(this, EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (BtnState == ButtonState.Inactive) return;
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
			Image img = ActiveImg;
			if (BtnState == ButtonState.Inactive) img = InactiveImg;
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
