using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// Image button with three states. A click flips Normal and Pushed before the Click handlers
	/// run, so they read the new state; an Inactive button takes no click.
	/// </summary>
	public class MLPushButton : Control, IButtonControl
	{
		private Image mActiveImg;
		private Image mInactiveImg;
		private Image mPressedImg;
		private ButtonState mBtnState = ButtonState.Normal;
		private DialogResult mDialogResult = DialogResult.None;

		public MLPushButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
				ControlStyles.SupportsTransparentBackColor, true);
		}

		public Image ActiveImg { get { return mActiveImg; } set { mActiveImg = value; Invalidate(); } }
		public Image InactiveImg { get { return mInactiveImg; } set { mInactiveImg = value; Invalidate(); } }
		public Image PressedImg { get { return mPressedImg; } set { mPressedImg = value; Invalidate(); } }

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
			OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			if (mBtnState == ButtonState.Inactive) return;
			BtnState = mBtnState == ButtonState.Pushed ? ButtonState.Normal : ButtonState.Pushed;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = mActiveImg;
			if (mBtnState == ButtonState.Pushed) img = mPressedImg;
			else if (mBtnState == ButtonState.Inactive) img = mInactiveImg;
			if (img != null) e.Graphics.DrawImage(img, ClientRectangle);
		}
	}
}
