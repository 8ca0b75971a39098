using System;
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// Small modal question in the program's colours with Yes and No buttons.
	/// </summary>
	public class MLYesNoDialog : Form
	{
		protected FlowLayoutPanel buttonPanel;

		protected MLYesNoDialog(string title, string text)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			BackColor = globalDefinition.SuperSkinBlue;
			ClientSize = new Size(320, 110);
			Label message = new Label();
			message.Text = text;
			message.Font = globalDefinition.Arial9N;
			message.SetBounds(12, 12, 296, 50);
			buttonPanel = new FlowLayoutPanel();
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.SetBounds(12, 70, 296, 32);
			Controls.Add(message);
			Controls.Add(buttonPanel);
		}

		protected void AddButton(string caption, DialogResult result)
		{
			Button b = new Button();
			b.Text = caption;
			b.DialogResult = result;
			b.BackColor = globalDefinition.SkinBlue;
			buttonPanel.Controls.Add(b);
		}

		public static DialogResult MessageBox(string title, string text, IWin32Window owner)
		{
			using (MLYesNoDialog d = new MLYesNoDialog(title, text))
			{
				d.AddButton(globalDefinition.Dia_No, DialogResult.No);
				d.AddButton(globalDefinition.Dia_Yes, DialogResult.Yes);
				return d.ShowDialog(owner);
			}
		}
	}

	/// <summary>
	/// Small modal message in the program's colours with one OK button.
	/// </summary>
	public class MLOkDialog : MLYesNoDialog
	{
		private MLOkDialog(string title, string text) : base(title, text)
		{
			AddButton(globalDefinition.Dia_Ok, DialogResult.OK);
		}

		public static new DialogResult MessageBox(string title, string text, IWin32Window owner)
		{
			using (MLOkDialog d = new MLOkDialog(title, text)) return d.ShowDialog(owner);
		}
	}
}
