/*
 * Hosts a borderless multiline ArrowKeyTextBox that grows to fit its wrapped text instead of
 * scrolling itself. Every key press and text change recounts the wrapped lines and resizes the
 * text box. When its overflow past the control's height changes, it raises ScrollRangeChange; the
 * host scrolls by setting Offset, which slides the text box upward. CommentTextChanged is raised
 * only when the text box loses focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class MLCommentBox : System.Windows.Forms.UserControl
	{
		private ArrowKeyTextBox textBox1;
		private System.ComponentModel.Container components;	

		public delegate void ThumbOnHandler(object sender, bool show);
		
		
		private bool mShowThumb=false;
		private int mOffset=0;
		private int mSizeDifferential=0;
		int Lines=0;
		int margin=4;

		private Graphics thisGraphics;
		public event EventHandler ScrollRangeChange;
		public event EventHandler CommentTextChanged;

		public string CommentText
		{
			get { return this.textBox1.Text; }
			set 
			{ 
				if (textBox1.Text!=value)
				{
					textBox1.Text=value;
					FreshCommentText();
				}
			}
		}
		

		/// <summary>
		/// Scrolls by moving the text box up inside the control; Offset 30 puts its top at -30,
		/// hiding the first 30 px.
		/// </summary>
		public int Offset
		{
			get { return mOffset; }
			set 
			{ 
				if (mOffset!=value)
				{
					mOffset=value;
					textBox1.Top=0-value;
				}
			}
		}
		
		public int SizeDifferential
		{
			get { return mSizeDifferential; }
			set 
			{ 
				if (mSizeDifferential!=value)
				{
					mSizeDifferential=value;					
				}
			}
		}
		
		/// <summary>
		/// WinForms greys a read-only TextBox, so the colour is forced back to white.
		/// </summary>
		public bool ReadOnly
		{
			get { return textBox1.ReadOnly; }
			set { 
				textBox1.ReadOnly=value;
				textBox1.BackColor=Color.White; 
				}
		}
		
		private bool mEditing=false;
		public bool Editing
		{
			get { return mEditing; }
			set { mEditing=value; }
		}
				
		public MLCommentBox()
		{
			this.SetStyle(ControlStyles.UserPaint | 
							ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor ,true);

			this.BackColor=Color.White; 
		

			InitializeComponent();
			// This Graphics is kept for GetTotalLines to measure text and lives as long as the
			// control, which disposes it.
			thisGraphics=this.CreateGraphics();		
			// Moves the text box from the designer's (6,5) to the top-left corner at full control
			// width; Offset then positions it vertically from 0.
			textBox1.Top=0; textBox1.Left=0;
			textBox1.Width=this.Width;

		}
		private void InitializeComponent()
		{
			this.textBox1 = new ArrowKeyTextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBox1.BackColor = System.Drawing.Color.White;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(6, 5);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(91, 24);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_TextChanged);
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextPosted);
			this.textBox1.LostFocus += new System.EventHandler(LostFocused);
			// 
			// MLCommentBox
			// 
			this.Controls.Add(this.textBox1);
			this.Name = "MLCommentBox";
			this.Size = new System.Drawing.Size(104, 112);
			this.ResumeLayout(false);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				thisGraphics.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Wired to KeyPress, so the line count is recomputed from the text before the pressed key
		/// has been applied; textBox1_TextPosted, wired to TextChanged, counts again after it.
		/// </summary>
		private void textBox1_TextChanged(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{			
			Lines=GetTotalLines();
			FreshCommentText();
			Editing=true;
		}
		private void textBox1_TextPosted(object sender, EventArgs e)
		{
			Lines=GetTotalLines();
			FreshCommentText();
			mEditing=true;
		}
		private void LostFocused(object sender, EventArgs e)
		{
			if (CommentTextChanged!=null)
			{
				this.CommentTextChanged(this,EventArgs.Empty);
			}
		}
		/// <summary>
		/// Height is the line count, at least 2, times the box's PreferredHeight, and never less
		/// than the control: with PreferredHeight 20 and 8 lines the box is 160 px, so a 112 px
		/// control gets SizeDifferential 48. ScrollRangeChange fires only when that overflow
		/// changes.
		/// </summary>
		private void FreshCommentText()
		{
			if (Lines<2) 
				Lines=2;
			
			int fonth=textBox1.Font.Height;
			float fonth1=textBox1.Font.GetHeight();

			int fonth2=textBox1.PreferredHeight;

			textBox1.Height=(int)((float)Lines*(float)fonth2*1.0);


			if (textBox1.Height<this.Height) textBox1.Height=this.Height;
			
			if (this.SizeDifferential!=textBox1.Height-this.Height)
			{
				this.SizeDifferential=textBox1.Height-this.Height;

				if (ScrollRangeChange!=null)
				{
					this.ScrollRangeChange(this,EventArgs.Empty);
				}
				if (SizeDifferential<0)
				{
					textBox1.Location=new Point(6,5);
				}

			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			globalDefinition.DrawRoundCorner(pe.Graphics, Color.White, 3, new Rectangle(0,0,this.Width,this.Height), true);
		}
		public string Notes
		{
			get { return this.textBox1.Text; }
			set { this.textBox1.Text=value; this.Invalidate();this.Update();}
		}


		//utility routines
		public int GetTotalLines()
		{
			int i=0;
			int totalcount=0;
			int w=0;
			int h=0;
			i=textBox1.Lines.Length;

			for (int j=0;j<i;j++)
			{
				w=(int)this.thisGraphics.MeasureString(textBox1.Lines[j],textBox1.Font).Width;
				totalcount=totalcount+w/(textBox1.Width)+1;
			}
			if (totalcount==0) totalcount=1;
			return totalcount;
		}

	}
}
