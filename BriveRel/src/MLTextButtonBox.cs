/*
 * Combines a borderless TextBox with a leading Label caption inside a rounded white panel,
 * optionally with a drop-down arrow drawn at the right edge. A mouse press inside the arrow's
 * 16-pixel square raises myclick with the box's right edge and top in parent coordinates, so a
 * caller can place a pop-up such as MLSelectList there. OnResize and the preText setter lay out
 * the label first and put the text box after it. OnPaint recomputes the text box width on every
 * paint to leave room for the label and the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BriveRel.General;

namespace BriveRel
{
	public delegate void PopupSelectEventHandle(object sender,int left,int top);
	public class MLTextButtonBox : System.Windows.Forms.UserControl
	{
		public event PopupSelectEventHandle myclick;
		public event KeyEventHandler KeyUped;
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components = null;
		private bool m_hasButton ;
		private bool mReadOnly;
		private bool mIsDateSelector;
		private bool mDrawBorder;
		private bool m_onRight = true;
		private System.Windows.Forms.ButtonState m_ButtonState ;
		private System.Drawing.Rectangle ButtonRec = new Rectangle(0,0,0,0);
		private string mContent;
		private System.Windows.Forms.Label label1;
		private string mPretext;
		private bool mPressed;
		private DateTime dt=new DateTime(0);
		private HorizontalAlignment mHA;
		public event EventHandler DateChanged;
		public MLTextButtonBox()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			InitializeComponent();
		}
		public bool DrawBorder
		{
			get{return mDrawBorder;}
			set
			{
				if(mDrawBorder!=value)
				{
					mDrawBorder=value;
					this.Invalidate();this.Update();
				}
			}
		}
		public int SelectionStart
		{
			get{return textBox1.SelectionStart;}
			set{textBox1.SelectionStart=value;}
		}
		public bool IsDateSelector
		{
			get{return mIsDateSelector;}
			set{mIsDateSelector=value;}
		}
		public string text
		{
			get{return textBox1.Text;}
			// Resets the selection so the caret sits at the start of the newly set text.
			set{textBox1.Text = value;textBox1.SelectionLength =0;textBox1.SelectionStart=0;}
		}
		public string preText
		{
			get{return mPretext;}
			set
			{
				if(mPretext!=value)
				{
					mPretext = value;
					label1.Text = mPretext;
					// The label only widens, never shrinks. For example, a label 72 wide and text
					// measuring 90 narrows the text box by 18, moves it 18 to the right and makes
					// the label 90 wide.
					int dx;
					using (Graphics g = this.CreateGraphics()) dx =(int)(g.MeasureString(mPretext,label1.Font).Width+5);
					if(dx>label1.Width)
					{
						textBox1.Width =textBox1.Width - (dx-label1.Width);
						textBox1.Left+=(dx-label1.Width) ;
						label1.Width=dx;
					}
					this.Invalidate();this.Update();
				}
			}
		}
		public bool hasButton
		{
			get{return m_hasButton;}
			set{m_hasButton= value;this.Invalidate();this.Update();}
		}
		public bool onRight
		{
			get{return m_onRight;}
			set{m_onRight=value;}
		}
		public HorizontalAlignment TextAlign
		{
			get{return mHA;}
			set{mHA=value;textBox1.TextAlign = mHA;this.Invalidate();this.Update();}
		}
		public bool ReadOnly
		{
			get{return mReadOnly;}
			set
			{
				if(mReadOnly!=value)
				{
					mReadOnly = value;
					// Both branches keep the background white, so a read-only box looks the same
					// as an editable one.
					if(mReadOnly) 
					{
						textBox1.ReadOnly = true;
						textBox1.BackColor = Color.White;
					}
					else
					{
						textBox1.ReadOnly = false;
						textBox1.BackColor = Color.White;
					}
				}
			}
		}
		public DateTime datetime
		{
			get{return dt;}
			set
			{
				if(dt!=value)
				{
					dt=value;
					// A DateTime of year 1, such as the initial new DateTime(0), is stored but
					// raises no DateChanged.
					if(dt.Year!=1)
					{
						if(DateChanged!=null) DateChanged(this,EventArgs.Empty);
					}
				}
			}		
		}
		//设置可输入的最长字符数
		public int MaxLength 
		{
			get{return textBox1.MaxLength;}
			set{ this.textBox1.MaxLength =value;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnMouseDown(MouseEventArgs e) // when the mouse is down
		{						
			if(m_hasButton)
			{
				// A date selector keeps its button active even when read-only. m_ButtonState is
				// only read in this class, so it stays at its default, Normal.
				if( (!mReadOnly) || (IsDateSelector))
				{	if(m_ButtonState ==System.Windows.Forms.ButtonState.Normal)
					{
						Point p = new Point( e.X, e.Y );
						if( IsInButtonRect( p) )
						{
							mPressed =true;this.Invalidate();this.Update();
							if(myclick!=null)
								myclick(this,this.Left+this.Width,this.Top);
						}
					}
				}
			}
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			mPressed=false;this.Invalidate();this.Update();
			base.OnMouseUp(e);
		}
		protected override void OnResize(EventArgs e)
		{
			// Keeps the label 6 pixels shorter than the control and centred vertically. Its width
			// comes from measuring mPretext with the control's font plus 2 pixels.
			label1.Height =this.Height-6;
			label1.Top = (this.Height - label1.Height)/2;
			label1.Left =0;
			using (Graphics g = this.CreateGraphics()) label1.Width = (int)(g.MeasureString(mPretext, this.Font).Width +2);
			textBox1.Top = (this.Height - textBox1.Height)/2;
			textBox1.Left = 3+label1.Width;
			base.OnResize (e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;		
			System.Drawing.Rectangle r =new Rectangle(0,0,this.Width,this.Height);
			if(m_hasButton)
			{
				// Reserves 30 pixels for the arrow plus the label width; at Width 200 and label 40
				// the text box gets 130, against 154 without a button.
				textBox1.Width = this.Width-24-6-label1.Width;
				globalDefinition.DrawRoundCorner(g,Color.White,3,r,true);
				DrawButton(e.Graphics,this.ClientRectangle);
			}
			else
			{
				textBox1.Width = this.Width-label1.Width-6;
				globalDefinition.DrawRoundCorner(g,Color.White,3,r,true);
			}
			if(DrawBorder)
			{
				r.Inflate(-2,-2);
				globalDefinition.DrawRoundCorner(g,Color.Black,1,r,false);
			}
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.Cursor =Cursors.IBeam;
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Shows the default arrow cursor over the button square and the text I-beam elsewhere,
		/// using the same conditions as OnMouseDown.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs me)
		{
			if(m_hasButton)
			{
				if( (!mReadOnly) || (IsDateSelector))
				{	if(m_ButtonState ==System.Windows.Forms.ButtonState.Normal)
					{
						Point p = new Point( me.X, me.Y );
						if( IsInButtonRect(p)==true )
						{
							if(this.Cursor !=Cursors.Default)
								this.Cursor=Cursors.Default;
						}
						else
						{
							if(this.Cursor !=Cursors.IBeam)
								this.Cursor=Cursors.IBeam;
						}
					}
				}
			}
			base.OnMouseMove (me);
		}


		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			textBox1.Focus();
		}
		/// <summary>
		/// Reads and writes go to the inner TextBox. The label gets a regular-style copy, and the
		/// control grows by however much the new font is taller than the text box.
		/// </summary>
		public override Font Font
		{
			get{return textBox1.Font;}
			set
			{
				textBox1.Font=value;label1.Font= new Font(value.FontFamily,value.Size,FontStyle.Regular);
				if(textBox1.Height <value.Height)
				{
					this.Height +=value.Height - textBox1.Height;
					textBox1.Height =value.Height;
				}
			}
		}
		private bool IsInButtonRect( Point p )
		{
			Rectangle rc = this.ClientRectangle;
			// A 16x16 square starting 20 pixels in from the right edge and centred vertically; at
			// height 24 it spans Y 4 to 20.
			Point pt =new Point(rc.Width-20,rc.Height/2-8);
			Rectangle r = new Rectangle(pt.X,pt.Y,16,16);
			return r.Contains(p);
		}
		public void DrawButton(Graphics g,Rectangle rc) 
		{
			SolidBrush solid = new SolidBrush(Color.White );
			// When pressed, the arrow is drawn one pixel right and down to look pushed in.
			if(mPressed)
			{
				g.DrawImage(globalDefinition.ComboBoxArrowDown,new Rectangle(rc.Width-19,this.Height /2-7,16,16));
			}
			else
			{
				g.DrawImage(globalDefinition.ComboBoxArrowDown,new Rectangle(rc.Width-20,this.Height /2-8,16,16));
			}
			solid.Dispose();
		}
		
		private void textBox1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(KeyUped!=null)KeyUped(this,e);
		}
		/// <summary>
		/// Forwards mouse presses on the text box and label to the base handler, so MouseDown still
		/// fires for this control. The button hit test is skipped, and the coordinates stay
		/// relative to the child control.
		/// </summary>
		private void TriggerMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown (e);
		}

		public void TextSelected()
		{
			textBox1.SelectAll();
		}
		public void SetTheFocus()
		{

		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.textBox1.BackColor = System.Drawing.Color.White;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Font = new System.Drawing.Font("Arial", 8.998808F);
			this.textBox1.Location = new System.Drawing.Point(112, 40);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(416, 14);
			this.textBox1.TabIndex = 0;
			this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
			this.textBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TriggerMouseDown);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Font = new System.Drawing.Font("Arial", 8.998808F);
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(40, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 14);
			this.label1.TabIndex = 1;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TriggerMouseDown);
			// 
			// MLTextButtonBox
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.ForeColor = System.Drawing.Color.Transparent;
			this.Name = "MLTextButtonBox";
			this.Size = new System.Drawing.Size(592, 264);
			this.Load += new System.EventHandler(this.MLTextButtonBox_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#region Undo
		public void Undo()
		{
			// Clearing the undo buffer right after Undo stops a second Undo call from swapping the
			// text back.
			textBox1.Undo();textBox1.ClearUndo();
		}
		public void ClearUndo()
		{
			textBox1.ClearUndo();
		}

		#endregion

		private void MLTextButtonBox_Load(object sender, System.EventArgs e)
		{
		}
	}

}
