/*
 * Shows a background image divided into four equal horizontal bands, top to bottom Black, Red,
 * Blue and Yellow. Moving the mouse records the band under the pointer and repaints it with that
 * band's image. A click selects the band, raises CommentDegreeChanged with 1 to 4 and disposes the
 * control. Leaving the control disposes it with no selection and no event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class MLCommentDegreeSelector : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components =null;
		public event ListSelectEventHandle CommentDegreeChanged;

		

		private CommentDegree mSelectedIndex;
		public CommentDegree SelectIndex  { get { return mSelectedIndex;}}
		private CommentDegree mMoveIndex;

		

	
		/// <summary>
		/// Images are read from globalDefinition when the control is created; any that is null is
		/// skipped when painting.
		/// </summary>
		Image mBackGround = globalDefinition.CommentDegreeBackground;
		Image mBlue = globalDefinition.CommentDegreeBlue;
		Image mYellow = globalDefinition.CommentDegreeYellow;
		Image mRed = globalDefinition.CommentDegreeRed;
		Image mBlack = globalDefinition.CommentDegreeBlack;
		
		
		public MLCommentDegreeSelector()
		{
			SetStyle(ControlStyles.UserPaint | 
							ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
							ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,true);
			

			this.BackColor=Color.Transparent;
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
		
		/// <summary>
		/// When a background image exists, each paint resizes the control to it, then overlays the
		/// hovered band's image in its quarter of the height; with None only the background is
		/// drawn.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (mBackGround!=null)
			{
				this.Height=mBackGround.Height;
				this.Width=mBackGround.Width;
				pe.Graphics.DrawImageUnscaled(mBackGround,0,0,this.Width,this.Height);
			}
			switch(mMoveIndex)
			{
				case CommentDegree.None:
					return;
				case CommentDegree.BlackDegree:
					if (mBlack!=null) 
					{
						pe.Graphics.DrawImageUnscaled(mBlack,0,0,this.Width,this.Height/4);
					}
					break;
				case CommentDegree.RedDegree:
					if (mRed!=null) 
					{
						pe.Graphics.DrawImageUnscaled(mRed,0,this.Height/4,this.Width,this.Height/4);
					}
					break;
				case CommentDegree.BlueDegree:
					if (mBlue!=null) 
					{
						pe.Graphics.DrawImageUnscaled(mBlue,0,this.Height/2,this.Width,this.Height/4);
					}
					break;
				case CommentDegree.YellowDegree:
					if (mYellow!=null) 
					{
						pe.Graphics.DrawImageUnscaled(mYellow,0,this.Height*3/4,this.Width,this.Height/4);
					}
					break;
			}

		}
		/// <summary>
		/// The band index is Y divided by a quarter of the height: at height 80, Y 45 gives 45/20 =
		/// 2, Blue, reported as 3. A Y at or past four quarters, possible when the height isn't a
		/// multiple of 4, matches no case. The event fires before Dispose, while the control is
		/// still alive.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs m)
		{
			int item=this.Height/4; //quarter

			int dot=m.Y/item;
			switch (dot) 
			{
				case 0:
					this.mSelectedIndex=CommentDegree.BlackDegree;
					if (CommentDegreeChanged!=null)
					{
						CommentDegreeChanged(this,1);
					}
					this.Dispose();
					break;
				case 1:
					this.mSelectedIndex=CommentDegree.RedDegree;
					if (CommentDegreeChanged!=null)
						CommentDegreeChanged(this,2);
					this.Dispose();
					break;
				case 2:
					this.mSelectedIndex=CommentDegree.BlueDegree;
					if (CommentDegreeChanged!=null)
						CommentDegreeChanged(this,3);
					this.Dispose();
					break;
				case 3:
					this.mSelectedIndex=CommentDegree.YellowDegree;
					if (CommentDegreeChanged!=null)
						CommentDegreeChanged(this,4);
					this.Dispose();					
					break;									
			}
		}
		protected override void OnMouseUp(MouseEventArgs m)
		{
		}
		
		

		/// <summary>
		/// Same band rule as OnMouseDown; Invalidate followed by Update repaints at once, so the
		/// highlight follows the pointer.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs m)
		{
			int item=this.Height/4;

			int dot=m.Y/item;
			switch (dot) 
			{
				case 0:
					mMoveIndex=CommentDegree.BlackDegree;
					this.Invalidate();
					this.Update();
					break;
				case 1:
					mMoveIndex=CommentDegree.RedDegree;
					this.Invalidate();
					this.Update();
					break;
				case 2:
					mMoveIndex=CommentDegree.BlueDegree;
					this.Invalidate();
					this.Update();
					break;
				case 3:
					mMoveIndex=CommentDegree.YellowDegree;
					this.Invalidate();
					this.Update();
					break;
			}
		}
		
		
		

		protected override void OnMouseLeave(EventArgs e)
		{			
			this.Dispose();
		}
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
