using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// Image button with three states. A click flips Normal and Pushed before the Click handlers
	/// run, so they read the new state; an Inactive button takes no click.
	/// </summary>
	public class MLPushButton : MLImageButton
	{
		private Image mPressedImg;

		public Image PressedImg { get { return mPressedImg; } set { mPressedImg = value; Invalidate(); } }

		public override void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			if (BtnState == ButtonState.Inactive) return;
			BtnState = BtnState == ButtonState.Pushed ? ButtonState.Normal : ButtonState.Pushed;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = ActiveImg;
			if (BtnState == ButtonState.Pushed) img = mPressedImg;
			else if (BtnState == ButtonState.Inactive) img = InactiveImg;
			if (img != null) e.Graphics.DrawImage(img, ClientRectangle);
		}
	}
}
