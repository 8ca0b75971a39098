using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// What the image buttons share: an image for the active and the inactive state, the state,
	/// and the dialog result a form reads.
	/// </summary>
	public abstract class MLImageButton : Control, IButtonControl
	{
		private Image mActiveImg;
		private Image mInactiveImg;
		private ButtonState mBtnState = ButtonState.Normal;
		private DialogResult mDialogResult = DialogResult.None;

		protected MLImageButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
				ControlStyles.SupportsTransparentBackColor, true);
		}

		public Image ActiveImg { get { return mActiveImg; } set { mActiveImg = value; Invalidate(); } }
		public Image InactiveImg { get { return mInactiveImg; } set { mInactiveImg = value; Invalidate(); } }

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

		public abstract void PerformClick();
	}
}
