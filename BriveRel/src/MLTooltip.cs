/*
 * Draws a tooltip panel with a translucent white fill, a one-pixel black rounded outline and its
 * text at offset (4,4) in the shared Arial font. Setting tipText does not trigger a repaint, so
 * new text appears on the next paint.
 */
using BriveRel.General;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace BriveRel
{
	public class MLTooltip : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.Container components = null;
		private string mText="Simple Test";

		public MLTooltip()
		{

			this.SetStyle(ControlStyles.UserPaint|
				ControlStyles.Opaque|
				ControlStyles.ResizeRedraw | 
				ControlStyles.SupportsTransparentBackColor,true);			
			// The alpha of 100 lets whatever sits behind the tooltip show through.
			this.BackColor = Color.FromArgb(100,255,255,255);			

			InitializeComponent();

		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			globalDefinition.DrawRoundCorner(g,Color.FromArgb(100,255,255,255),1,this.ClientRectangle,true);
			// The outline rectangle is one pixel smaller in each direction so its right and bottom
			// edges stay inside the client area.
			globalDefinition.DrawRoundCorner(g,Color.Black,1,new Rectangle( this.ClientRectangle.Left,this.ClientRectangle.Top,this.ClientRectangle.Width-1,this.ClientRectangle.Height-1),false);
			
			g.DrawString(mText,globalDefinition.Arial8N,globalDefinition.TextBrush,4.0f,4.0f);
		}

		public string tipText
		{
			get{return mText;}
			set{mText = value;}
		}

		private void InitializeComponent()
		{
			this.Name = "MLTooltip";
			this.Size = new System.Drawing.Size(104, 72);

		}
	}
}
