/*
 * A toolbar control that draws a blue strip with a white underline and holds six image buttons,
 * each with a caption. The comments and statistics buttons toggle an integer left-panel choice (0,
 * 1 or 2). The graph, histogram, correlation and data-transfer buttons set an integer graph mode
 * (1 to 4). Each click updates the LeftPanel or GraphMode property, whose setters push the
 * matching button states, then raises LeftPanelChange or GraphModeChange with the new value.
 * OnResize places buttons at fixed fractions of the width and centres each caption under its
 * button, so the caption text and fonts set by UpdateUI and FixFontSize in the constructor decide
 * the label widths.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using BriveRel;
namespace BPAControl
{
	public class GraphButtonPanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Label DataTransferlbl;
		private System.Windows.Forms.Label Commentslbl;
		private System.Windows.Forms.Label Statisticslbl;
		private System.Windows.Forms.Label Histogramlbl;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label Graphlbl;
		private MLPushButton Commentsbtn;
		private MLPushButton Statisticsbtn;
		private MLPushButton Graphbtn;
		private MLPushButton Histogrambtn;
		private MLRoundCornerButton DataTransferbtn;
		private MLPushButton Correlationbtn;
		private System.Windows.Forms.Label correlationlbl;
		/// <summary>
		/// Raised after every comments or statistics click, even when the value did not change,
		/// with 0 for no panel, 1 for comments and 2 for statistics.
		/// </summary>
		public event SelectEventHandle LeftPanelChange;
		public event SelectEventHandle GraphModeChange;
		private int mLeftPanel;
		/// <summary>
		/// The field starts at 1 without passing through the GraphMode setter, so the graph buttons
		/// keep their designer states until GraphMode is assigned.
		/// </summary>
		private int mGraphMode =1;

		public GraphButtonPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw ,true);//when resize, redraw the whole control
			// Setting BackColor to Transparent on the next line needs SupportsTransparentBackColor
			// enabled first, or WinForms rejects the colour.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor = Color.Transparent;
			// Captions and fonts are set here, before any later resize measures the caption text
			// to size and centre the labels.
			UpdateUI();
			FixFontSize();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g =e.Graphics;
			Pen DefaultPen = new Pen(Color.White,2);
			Brush DefaultBrush = new SolidBrush(BriveRel.General.globalDefinition.SkinBlue);
			base.OnPaint (e);
			// The fill stops 2 pixels short of the bottom, leaving room for the 2-pixel white line
			// drawn at Height-2.
			g.FillRectangle(DefaultBrush,0,0,this.Width ,this.Height-2);
			g.DrawLine(DefaultPen, new Point(0,this.Height-2),new Point(this.Width,this.Height-2));
			DefaultPen.Dispose();
			DefaultBrush.Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			Graphics gfx = this.CreateGraphics();
			// Every caption is centred using this one half-width, taken from the comments button's
			// inactive image, so centring holds only while all button images share that width.
			int halfImgWidth = Commentsbtn.InactiveImg.Width/2;
			int labelWidth = 0;
			//comment
			Commentsbtn.Location = new Point((int)(this.Width*0.02f)+20,8);
			labelWidth = (int)gfx.MeasureString(Commentslbl.Text, Commentslbl.Font).Width;
			Commentslbl.Width = labelWidth+5;
			Commentslbl.Location = new Point(Commentsbtn.Location.X+halfImgWidth-(Commentslbl.Width/2),40);
			//statistics
			Statisticsbtn.Location = new Point((int)(this.Width*0.14f)+20,8);
			labelWidth = (int)gfx.MeasureString(Statisticslbl.Text, Statisticslbl.Font).Width;
			Statisticslbl.Width = labelWidth+5;
			Statisticslbl.Location = new Point(Statisticsbtn.Location.X+halfImgWidth-(Statisticslbl.Width/2),40);

			//graph
			Graphbtn.Location = new Point((int)(this.Width*0.54f),8);
			labelWidth = (int)gfx.MeasureString(Graphlbl.Text, Graphlbl.Font).Width;
			Graphlbl.Width = labelWidth+5;
			Graphlbl.Location = new Point(Graphbtn.Location.X+halfImgWidth-(Graphlbl.Width/2),40);

			//histogram
			Histogrambtn.Location = new Point((int)(this.Width*0.66f),8);
			labelWidth = (int)gfx.MeasureString(Histogramlbl.Text, Histogramlbl.Font).Width;
			Histogramlbl.Width = labelWidth+5;
			Histogramlbl.Location = new Point(Histogrambtn.Location.X+halfImgWidth-(Histogramlbl.Width/2),40);

			//correlation
			Correlationbtn.Location = new Point((int)(this.Width*0.78f),8);
			labelWidth = (int)gfx.MeasureString(correlationlbl.Text, correlationlbl.Font).Width;
			correlationlbl.Width = labelWidth+5;
			correlationlbl.Location = new Point(Correlationbtn.Location.X+halfImgWidth-(correlationlbl.Width/2),40);

			//datatransfer
			DataTransferbtn.Location = new Point((int)(this.Width*0.9f),8);
			labelWidth = (int)gfx.MeasureString(DataTransferlbl.Text, DataTransferlbl.Font).Width;
			DataTransferlbl.Width = labelWidth+5;
			DataTransferlbl.Location = new Point(DataTransferbtn.Location.X+halfImgWidth-(DataTransferlbl.Width/2),40);
			// The Graphics object from CreateGraphics is released here, after all six
			// measurements, before the base resize runs.
			gfx.Dispose();
			base.OnResize(e);
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)	{components.Dispose();}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(GraphButtonPanel));
			this.Commentslbl = new System.Windows.Forms.Label();
			this.Statisticslbl = new System.Windows.Forms.Label();
			this.Histogramlbl = new System.Windows.Forms.Label();
			this.DataTransferlbl = new System.Windows.Forms.Label();
			this.Graphlbl = new System.Windows.Forms.Label();
			this.Commentsbtn = new BriveRel.MLPushButton();
			this.Statisticsbtn = new BriveRel.MLPushButton();
			this.Graphbtn = new BriveRel.MLPushButton();
			this.Histogrambtn = new BriveRel.MLPushButton();
			this.DataTransferbtn = new BriveRel.MLRoundCornerButton();
			this.Correlationbtn = new BriveRel.MLPushButton();
			this.correlationlbl = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Commentslbl
			// 
			this.Commentslbl.BackColor = System.Drawing.Color.Transparent;
			this.Commentslbl.Font = new System.Drawing.Font("Arial", 10F);
			this.Commentslbl.Location = new System.Drawing.Point(16, 40);
			this.Commentslbl.Name = "Commentslbl";
			this.Commentslbl.Size = new System.Drawing.Size(64, 14);
			this.Commentslbl.TabIndex = 6;
			this.Commentslbl.Text = "comments";
			// 
			// Statisticslbl
			// 
			this.Statisticslbl.BackColor = System.Drawing.Color.Transparent;
			this.Statisticslbl.Font = new System.Drawing.Font("Arial", 10F);
			this.Statisticslbl.Location = new System.Drawing.Point(100, 40);
			this.Statisticslbl.Name = "Statisticslbl";
			this.Statisticslbl.Size = new System.Drawing.Size(52, 16);
			this.Statisticslbl.TabIndex = 7;
			this.Statisticslbl.Text = "statistics";
			// 
			// Histogramlbl
			// 
			this.Histogramlbl.BackColor = System.Drawing.Color.Transparent;
			this.Histogramlbl.Font = new System.Drawing.Font("Arial", 10F);
			this.Histogramlbl.Location = new System.Drawing.Point(408, 40);
			this.Histogramlbl.Name = "Histogramlbl";
			this.Histogramlbl.Size = new System.Drawing.Size(72, 24);
			this.Histogramlbl.TabIndex = 8;
			this.Histogramlbl.Text = "histogram";
			// 
			// DataTransferlbl
			// 
			this.DataTransferlbl.BackColor = System.Drawing.Color.Transparent;
			this.DataTransferlbl.Font = new System.Drawing.Font("Arial", 10F);
			this.DataTransferlbl.Location = new System.Drawing.Point(552, 40);
			this.DataTransferlbl.Name = "DataTransferlbl";
			this.DataTransferlbl.Size = new System.Drawing.Size(88, 16);
			this.DataTransferlbl.TabIndex = 9;
			this.DataTransferlbl.Text = "data transfer";
			// 
			// Graphlbl
			// 
			this.Graphlbl.BackColor = System.Drawing.Color.Transparent;
			this.Graphlbl.Font = new System.Drawing.Font("Arial", 10F);
			this.Graphlbl.Location = new System.Drawing.Point(344, 40);
			this.Graphlbl.Name = "Graphlbl";
			this.Graphlbl.Size = new System.Drawing.Size(40, 16);
			this.Graphlbl.TabIndex = 14;
			this.Graphlbl.Text = "graph";
			// 
			// Commentsbtn
			// 
			this.Commentsbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Commentsbtn.ActiveImg")));
			this.Commentsbtn.BackColor = System.Drawing.Color.Transparent;
			this.Commentsbtn.BtnState = System.Windows.Forms.ButtonState.Normal;
			this.Commentsbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Commentsbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Commentsbtn.InactiveImg")));
			this.Commentsbtn.Location = new System.Drawing.Point(28, 8);
			this.Commentsbtn.Name = "Commentsbtn";
			this.Commentsbtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("Commentsbtn.PressedImg")));
			this.Commentsbtn.Size = new System.Drawing.Size(34, 33);
			this.Commentsbtn.TabIndex = 16;
			this.Commentsbtn.Text = "mlPushButton1";
			this.Commentsbtn.Click += new System.EventHandler(this.Commentsbtn_Click);
			// 
			// Statisticsbtn
			// 
			this.Statisticsbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Statisticsbtn.ActiveImg")));
			this.Statisticsbtn.BackColor = System.Drawing.Color.Transparent;
			this.Statisticsbtn.BtnState = System.Windows.Forms.ButtonState.Normal;
			this.Statisticsbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Statisticsbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Statisticsbtn.InactiveImg")));
			this.Statisticsbtn.Location = new System.Drawing.Point(106, 8);
			this.Statisticsbtn.Name = "Statisticsbtn";
			this.Statisticsbtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("Statisticsbtn.PressedImg")));
			this.Statisticsbtn.Size = new System.Drawing.Size(34, 33);
			this.Statisticsbtn.TabIndex = 17;
			this.Statisticsbtn.Text = "mlPushButton2";
			this.Statisticsbtn.Click += new System.EventHandler(this.Statisticsbtn_Click);
			// 
			// Graphbtn
			// 
			this.Graphbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Graphbtn.ActiveImg")));
			this.Graphbtn.BackColor = System.Drawing.Color.Transparent;
			this.Graphbtn.BtnState = System.Windows.Forms.ButtonState.Normal;
			this.Graphbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Graphbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Graphbtn.InactiveImg")));
			this.Graphbtn.Location = new System.Drawing.Point(336, 8);
			this.Graphbtn.Name = "Graphbtn";
			this.Graphbtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("Graphbtn.PressedImg")));
			this.Graphbtn.Size = new System.Drawing.Size(34, 33);
			this.Graphbtn.TabIndex = 18;
			this.Graphbtn.Text = "mlPushButton3";
			this.Graphbtn.Click += new System.EventHandler(this.Graphbtn_Click);
			// 
			// Histogrambtn
			// 
			this.Histogrambtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Histogrambtn.ActiveImg")));
			this.Histogrambtn.BackColor = System.Drawing.Color.Transparent;
			this.Histogrambtn.BtnState = System.Windows.Forms.ButtonState.Normal;
			this.Histogrambtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Histogrambtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Histogrambtn.InactiveImg")));
			this.Histogrambtn.Location = new System.Drawing.Point(416, 8);
			this.Histogrambtn.Name = "Histogrambtn";
			this.Histogrambtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("Histogrambtn.PressedImg")));
			this.Histogrambtn.Size = new System.Drawing.Size(34, 33);
			this.Histogrambtn.TabIndex = 19;
			this.Histogrambtn.Text = "mlPushButton4";
			this.Histogrambtn.Click += new System.EventHandler(this.Histogrambtn_Click);
			// 
			// DataTransferbtn
			// 
			this.DataTransferbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("DataTransferbtn.ActiveImg")));
			this.DataTransferbtn.BackColor = System.Drawing.Color.Transparent;
			this.DataTransferbtn.BtnState = System.Windows.Forms.ButtonState.Inactive;
			this.DataTransferbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.DataTransferbtn.FeedBackImg = ((System.Drawing.Image)(resources.GetObject("DataTransferbtn.FeedBackImg")));
			this.DataTransferbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("DataTransferbtn.InactiveImg")));
			this.DataTransferbtn.Location = new System.Drawing.Point(560, 8);
			this.DataTransferbtn.Name = "DataTransferbtn";
			this.DataTransferbtn.Size = new System.Drawing.Size(34, 33);
			this.DataTransferbtn.TabIndex = 21;
			this.DataTransferbtn.Text = "mlRoundCornerButton1";
			this.DataTransferbtn.myClick += new System.EventHandler(this.DataTransferbtn_Click);
			// 
			// Correlationbtn
			// 
			this.Correlationbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Correlationbtn.ActiveImg")));
			this.Correlationbtn.BackColor = System.Drawing.Color.Transparent;
			this.Correlationbtn.BtnState = System.Windows.Forms.ButtonState.Normal;
			this.Correlationbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Correlationbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Correlationbtn.InactiveImg")));
			this.Correlationbtn.Location = new System.Drawing.Point(488, 8);
			this.Correlationbtn.Name = "Correlationbtn";
			this.Correlationbtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("Correlationbtn.PressedImg")));
			this.Correlationbtn.Size = new System.Drawing.Size(34, 33);
			this.Correlationbtn.TabIndex = 22;
			this.Correlationbtn.Text = "mlPushButton3";
			this.Correlationbtn.Click += new System.EventHandler(this.Correlationbtn_Click);
			// 
			// correlationlbl
			// 
			this.correlationlbl.BackColor = System.Drawing.Color.Transparent;
			this.correlationlbl.Font = new System.Drawing.Font("Arial", 10F);
			this.correlationlbl.Location = new System.Drawing.Point(475, 40);
			this.correlationlbl.Name = "correlationlbl";
			this.correlationlbl.Size = new System.Drawing.Size(72, 16);
			this.correlationlbl.TabIndex = 23;
			this.correlationlbl.Text = "correlation";
			// 
			// GraphButtonPanel
			// 
			this.BackColor = System.Drawing.Color.DodgerBlue;
			this.Controls.Add(this.correlationlbl);
			this.Controls.Add(this.Correlationbtn);
			this.Controls.Add(this.DataTransferbtn);
			this.Controls.Add(this.Histogrambtn);
			this.Controls.Add(this.Graphbtn);
			this.Controls.Add(this.Statisticsbtn);
			this.Controls.Add(this.Commentsbtn);
			this.Controls.Add(this.Graphlbl);
			this.Controls.Add(this.Commentslbl);
			this.Controls.Add(this.Statisticslbl);
			this.Controls.Add(this.Histogramlbl);
			this.Controls.Add(this.DataTransferlbl);
			this.Name = "GraphButtonPanel";
			this.Size = new System.Drawing.Size(632, 64);
			this.ResumeLayout(false);

		}
		#endregion
		public int LeftPanel
		{
			get
			{
				return mLeftPanel;
			}
			set
			{
				mLeftPanel = value;
				// Button states depend on both values. In mode 1, LeftPanel 0 releases both
				// buttons, and 1 or 2 pushes only the matching one.
				if(GraphMode == 1)
				{
					if(mLeftPanel ==0)
					{
						Commentsbtn.BtnState = ButtonState.Normal;
						Statisticsbtn.BtnState = ButtonState.Normal;
					}
					else if(mLeftPanel ==1)
					{
						Commentsbtn.BtnState = ButtonState.Pushed;
						Statisticsbtn.BtnState = ButtonState.Normal;
					}
					else if(mLeftPanel ==2)
					{
						Commentsbtn.BtnState = ButtonState.Normal;
						Statisticsbtn.BtnState = ButtonState.Pushed;
					}
				}
				else if(GraphMode ==2 || GraphMode == 3)
				{
					// In modes 2 and 3 the comments button is always made inactive, and values 0
					// and 1 give the same result. In mode 4, or for a LeftPanel outside 0 to 2,
					// the value is stored but no button state changes.
					if(mLeftPanel ==0)
					{
						Commentsbtn.BtnState = ButtonState.Inactive;
						Statisticsbtn.BtnState = ButtonState.Normal;
					}
					else if(mLeftPanel ==1)
					{
						Commentsbtn.BtnState = ButtonState.Inactive;
						Statisticsbtn.BtnState = ButtonState.Normal;
					}
					else if(mLeftPanel ==2)
					{
						Commentsbtn.BtnState = ButtonState.Inactive;
						Statisticsbtn.BtnState = ButtonState.Pushed;
					}
				}
			}
		}

		public int GraphMode
		{
			get
			{
				return mGraphMode;
			}
			set
			{
				mGraphMode = value;
				// Only the three graph-type buttons are touched here. A new mode does not re-run
				// the LeftPanel logic, so the comments button keeps its state until LeftPanel is
				// assigned again. Mode 4 stores the value and leaves all three buttons unchanged.
				if(mGraphMode == 1)
				{
					Graphbtn.BtnState = ButtonState.Pushed;
					Histogrambtn.BtnState = ButtonState.Normal;
					Correlationbtn.BtnState = ButtonState.Normal;
				}
				else if(mGraphMode == 2)
				{
					Graphbtn.BtnState = ButtonState.Normal;
					Histogrambtn.BtnState = ButtonState.Pushed;
					Correlationbtn.BtnState = ButtonState.Normal;
				}
				else if(mGraphMode == 3)
				{
					Graphbtn.BtnState = ButtonState.Normal;
					Histogrambtn.BtnState = ButtonState.Normal;
					Correlationbtn.BtnState = ButtonState.Pushed;
				}
			}
		}

		public ButtonState CommentButtonState
		{
			get{return Commentsbtn.BtnState;}
			set
			{
				// The state is written only when it differs, so reassigning the same state does
				// nothing.
				if(Commentsbtn.BtnState != value){Commentsbtn.BtnState = value;}
			}
		}

		public ButtonState StatisticsButtonState
		{
			get{return Statisticsbtn.BtnState;}
			set
			{
				if(Statisticsbtn.BtnState != value){Statisticsbtn.BtnState = value;}
			}
		}

		public ButtonState GraphButtonState
		{
			get{return Graphbtn.BtnState;}
			set
			{
				if(Graphbtn.BtnState != value){Graphbtn.BtnState = value;}
			}
		}

		public ButtonState HistogramButtonState
		{
			get{return Histogrambtn.BtnState;}
			set
			{
				if(Histogrambtn.BtnState != value){Histogrambtn.BtnState = value;}
			}
		}
		public ButtonState DataTransferButtonState
		{
			get{return DataTransferbtn.BtnState;}
			set
			{
				if(DataTransferbtn.BtnState != value){DataTransferbtn.BtnState = value;}
			}
		}
		private void Commentsbtn_Click(object sender, System.EventArgs e)
		{
			// The decision reads the button's state at click time. If the panel is 1 and the
			// button is still pushed, it stays 1. If the panel is 1 and the button is not pushed,
			// it goes to 0. If the panel is 0 and the button is normal, it stays 0. Any other
			// case, for example coming from 2, selects 1. The setter then reapplies both button
			// states.
			if(LeftPanel == 1 && Commentsbtn.BtnState == ButtonState.Pushed)
				LeftPanel =1;
			else if(LeftPanel == 1)
				LeftPanel = 0;
			else if(LeftPanel == 0 && Commentsbtn.BtnState == ButtonState.Normal)
				LeftPanel = 0;
			else
				LeftPanel = 1;
			if(LeftPanelChange != null)
				LeftPanelChange(this,LeftPanel);
		}

		private void Statisticsbtn_Click(object sender, System.EventArgs e)
		{
			// Same rules as the comments handler, using 2 as this button's value. Choosing it from
			// panel 1 sets 2, which releases the comments button in mode 1.
			if(LeftPanel == 2 && Statisticsbtn.BtnState == ButtonState.Pushed)
				LeftPanel =2;
			else if(LeftPanel == 2)
				LeftPanel = 0;
			else if(LeftPanel == 0 && Statisticsbtn.BtnState == ButtonState.Normal)
				LeftPanel = 0;
			else
				LeftPanel = 2;
			if(LeftPanelChange != null)
				LeftPanelChange(this,LeftPanel);	
		}

		private void Graphbtn_Click(object sender, System.EventArgs e)
		{
			GraphMode = 1;
			// The shared graph type is set before the event is raised, so handlers already see the
			// new type.
			AppManager.CurrentGraphType = BriveRel.General.GraphType.Graph;
			if(GraphModeChange != null)
				GraphModeChange(this,mGraphMode);
		}

		private void Histogrambtn_Click(object sender, System.EventArgs e)
		{
			GraphMode = 2;
			AppManager.CurrentGraphType = BriveRel.General.GraphType.Histogram;
			if(GraphModeChange != null)
				GraphModeChange(this,mGraphMode);
		}
		private void Correlationbtn_Click(object sender, System.EventArgs e)
		{
			GraphMode = 3;
			AppManager.CurrentGraphType = BriveRel.General.GraphType.Correlation;
			if(GraphModeChange != null)
				GraphModeChange(this,mGraphMode);
		}

		private void DataTransferbtn_Click(object sender, System.EventArgs e)
		{
			// The data-transfer mode does not change AppManager.CurrentGraphType, so it keeps the
			// type set by the last graph, histogram or correlation click.
			GraphMode = 4;
			if(GraphModeChange != null)
				GraphModeChange(this,mGraphMode);
		}
		/// <summary>
		/// Caption texts come from globalDefinition strings and replace the designer's placeholder
		/// texts.
		/// </summary>
		private void UpdateUI()
		{
			Commentslbl.Text = BriveRel.General.globalDefinition.gph_btnComments;
			Statisticslbl.Text = BriveRel.General.globalDefinition.gph_btnStatistics;
			Graphlbl.Text = BriveRel.General.globalDefinition.gph_btnGraph;
			Histogramlbl.Text = BriveRel.General.globalDefinition.gph_btnHistogram;
			DataTransferlbl.Text = BriveRel.General.globalDefinition.gph_btnDataTransfer;
			correlationlbl.Text = BriveRel.General.globalDefinition.ptn_Correlation;
		}
		void FixFontSize()
		{
			// When Language equals "TradChinese", all six captions get the Arial9N font; otherwise
			// they get Arial10N. Both fonts are shared instances taken from globalDefinition.
			if(BriveRel.General.globalDefinition.Language == "TradChinese")
			{
				Commentslbl.Font = BriveRel.General.globalDefinition.Arial9N;
				Statisticslbl.Font = BriveRel.General.globalDefinition.Arial9N;
				Graphlbl.Font= BriveRel.General.globalDefinition.Arial9N;
				Histogramlbl.Font = BriveRel.General.globalDefinition.Arial9N;
				DataTransferlbl.Font = BriveRel.General.globalDefinition.Arial9N;
				correlationlbl.Font = BriveRel.General.globalDefinition.Arial9N;
			}
			else
			{
				Commentslbl.Font = BriveRel.General.globalDefinition.Arial10N;
				Statisticslbl.Font = BriveRel.General.globalDefinition.Arial10N;
				Graphlbl.Font= BriveRel.General.globalDefinition.Arial10N;
				Histogramlbl.Font = BriveRel.General.globalDefinition.Arial10N;
				DataTransferlbl.Font = BriveRel.General.globalDefinition.Arial10N;
				correlationlbl.Font = BriveRel.General.globalDefinition.Arial10N;
			}
		}
	}
}
