/*
 * Shows a small pop-up list of strings on a rounded white panel and highlights the row under the
 * mouse. A click reports the choice through the Selected event, or else by writing the chosen
 * string into the MLTextButtonBox it was built for. OnPaint sizes the control from the items and
 * stores the row height in s. OnMouseMove then uses that height to turn the pointer position into
 * the row index kept in mcurrent. Clicking a highlighted row, or leaving the control, disposes it,
 * so each instance serves one choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BriveRel.General;

namespace BriveRel
{
	public delegate void ListSelectEventHandle(object sender,int selectnumber);
	public class MLSelectList : System.Windows.Forms.UserControl
	{
		public event ListSelectEventHandle Selected;
		private System.ComponentModel.Container components = null;
		private int mSelectNumber;
		/// <summary>
		/// Index of the highlighted row; it only matters once mHasSelected is true.
		/// </summary>
		private int mcurrent =-1;
		private bool mHasSelected;
		private int retry;private float interval;
		private string[] Items =new string[]{"1","2"};
		private BriveRel.General.TabPage tab;
		private SizeF s;
		private MLTextButtonBox mlTB;
		public int SelectedNumber  
		{
			get{return mSelectNumber;}
			set{mSelectNumber=value;}
		}
		public string[] ChooseItems
		{
			get{return Items;}
			set{Items = value;this.Invalidate();this.Update();}
		}
		
		/// <summary>
		/// sender is cast to MLTextButtonBox, so a non-null object of any other type throws
		/// InvalidCastException; a null sender leaves no owner to write the choice into.
		/// </summary>
		public MLSelectList(object sender,string[] items)
		{
			mlTB=(MLTextButtonBox)sender;
			Items = items;
			InitializeComponent();			
			this.SetStyle(ControlStyles.UserPaint|
				ControlStyles.Opaque|
				ControlStyles.ResizeRedraw | 
				ControlStyles.SupportsTransparentBackColor,true);			
			this.BackColor = Color.Transparent;
			this.Visible= true;			
		}
		/// <summary>
		/// This constructor keeps Items at its two-entry default and skips InitializeComponent and
		/// the paint styles.
		/// </summary>
		public MLSelectList()
		{}
		private void InitializeComponent()
		{			
			this.Name = "MLSelectList";
			this.Size = new Size(56, 56);
		}		
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g =e.Graphics;
			for(int i = 0;i < Items.Length;i++)
			{
				s = g.MeasureString(Items[i],this.Font);
				// Width only ever grows, to the widest item plus 10 pixels. Height is row height
				// times item count plus 10, so a 13-pixel font with 3 items gives 49.
				if(this.Width < (int)s.Width +10)
				{
					this.Width = (int)s.Width +10;
				}
			}
			s.Height = (float)this.Font.Height;
			this.Height = (int)s.Height*Items.Length+10;

			globalDefinition.DrawRoundCorner(g,Color.White,1,new Rectangle(0,0,this.Width,this.Height),true);
			globalDefinition.DrawRoundCorner(g,Color.Black,1,new Rectangle(0,0,this.Width-1,this.Height-1),false);

			if(mHasSelected)
			{
				globalDefinition.DrawRoundCorner(g,Color.FromArgb(100,0,0,200),1,new Rectangle(5,(int)(s.Height*mcurrent)+5,this.Width-10,(int)s.Height),true);				
			}
			for(int i = 0;i < Items.Length;i++)
			{					
				g.DrawString(Items[i],this.Font,globalDefinition.TextBrush,5.0f,(float)(5+i*(int)s.Height));
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Uses the row height from the last paint: a pointer at Y 35 with 13-pixel rows gives
			// (35-5)/13 = 2.
			int dy =(int)((e.Y-5)/s.Height);
			if(dy != mcurrent && dy < ChooseItems.GetLength(0))
			{
				mHasSelected = true;
				mcurrent = dy;
				this.Invalidate();this.Update();
			}			
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{			
			base.OnMouseDown (e);
			if(mHasSelected){
				// A Selected handler takes precedence; the owning box, when there is one, is written
				// only when nobody listens.
				if(Selected!=null)Selected(this,mcurrent);
				else if(mlTB!=null) mlTB.text =Items[mcurrent];
				base.Dispose();	
			}
		}
		/// <summary>
		/// Leaving the list closes it without a choice.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.Dispose();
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
	}
}
