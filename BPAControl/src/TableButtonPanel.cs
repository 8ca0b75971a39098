/*
 * A WinForms strip with two toggle-style push buttons (Comments and Statistics) and a rounded
 * data-transfer button, each with a caption label centred under it. The LeftPanel value (0, 1 or
 * 2) decides which of the first two buttons shows as Pushed. Clicks on those buttons work out a
 * new LeftPanel and report it through LeftPanelChange, and the data-transfer click reports through
 * GraphModeChange. The constructor builds the controls and then applies fonts and captions from
 * globalDefinition. OnResize places the buttons by fractions of the width and fits each label to
 * its text, and OnPaint draws the skin-coloured background.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using BriveRel.Base;

namespace BPAControl
{
	public class TableButtonPanel : System.Windows.Forms.UserControl
	{		
		#region " Windows 窗体设计器生成的代码 "
		
		private System.Windows.Forms.Label DataTransferlbl;
		private System.Windows.Forms.Label Commentslbl;
		private System.Windows.Forms.Label Statisticslbl;
		private BriveRel.MLPushButton Commentsbtn;
		private BriveRel.MLPushButton Statisticsbtn;
		private BriveRel.MLRoundCornerButton DataTransferbtn;
		private System.ComponentModel.Container components;
		
		//UserControl 重写 dispose 以清理组件列表。
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		// 注意: 以下过程是 Windows 窗体设计器所必需的
		// 可以使用 Windows 窗体设计器修改它。
		// 不要使用代码编辑器修改它。
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TableButtonPanel));
            this.Commentslbl = new System.Windows.Forms.Label();
            this.Statisticslbl = new System.Windows.Forms.Label();
            this.DataTransferlbl = new System.Windows.Forms.Label();
            this.Commentsbtn = new BriveRel.MLPushButton();
            this.Statisticsbtn = new BriveRel.MLPushButton();
            this.DataTransferbtn = new BriveRel.MLRoundCornerButton();
            this.SuspendLayout();
            // 
            // Commentslbl
            // 
            this.Commentslbl.BackColor = System.Drawing.Color.Transparent;
            this.Commentslbl.Font = new System.Drawing.Font("Arial", 10F);
            this.Commentslbl.Location = new System.Drawing.Point(16, 40);
            this.Commentslbl.Name = "Commentslbl";
            this.Commentslbl.Size = new System.Drawing.Size(88, 14);
            this.Commentslbl.TabIndex = 6;
            this.Commentslbl.Text = "comments";
            // 
            // Statisticslbl
            // 
            this.Statisticslbl.BackColor = System.Drawing.Color.Transparent;
            this.Statisticslbl.Font = new System.Drawing.Font("Arial", 10F);
            this.Statisticslbl.Location = new System.Drawing.Point(100, 40);
            this.Statisticslbl.Name = "Statisticslbl";
            this.Statisticslbl.Size = new System.Drawing.Size(88, 16);
            this.Statisticslbl.TabIndex = 7;
            this.Statisticslbl.Text = "statistics";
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
            // TableButtonPanel
            // 
            this.BackColor = System.Drawing.Color.DodgerBlue;
            this.Controls.Add(this.DataTransferbtn);
            this.Controls.Add(this.Statisticsbtn);
            this.Controls.Add(this.Commentsbtn);
            this.Controls.Add(this.Commentslbl);
            this.Controls.Add(this.Statisticslbl);
            this.Controls.Add(this.DataTransferlbl);
            this.Name = "TableButtonPanel";
            this.Size = new System.Drawing.Size(632, 64);
            this.ResumeLayout(false);

		}
		#endregion
		
        private int mLeftPanel = 0;//0 : nothing; 1 : Comments; 2 : Statistics

        private int mGraphMode = 1;

        /// <summary>
        /// Setting this from outside syncs the two buttons but does not raise LeftPanelChange; only
        /// the click handlers raise it.
        /// </summary>
        public int LeftPanel
        {   
            get { return mLeftPanel; }
            // Only 0, 1 and 2 update the buttons; any other value is stored but leaves both button
            // states as they were.
            set
            {
                mLeftPanel = value;
                if (mLeftPanel == 0)
                {
                    this.Commentsbtn.BtnState = ButtonState.Normal;
                    this.Statisticsbtn.BtnState = ButtonState.Normal;
                  
                }
                else if (mLeftPanel == 1)
                {
                    this.Commentsbtn.BtnState = ButtonState.Pushed;
                    this.Statisticsbtn.BtnState = ButtonState.Normal;
                
                }
                else if (mLeftPanel == 2)
                {
                    this.Commentsbtn.BtnState = ButtonState.Normal;
                    this.Statisticsbtn.BtnState = ButtonState.Pushed;
                
                }
            }
        }

        /// <summary>
        /// Changes the button directly without touching mLeftPanel, so the click handlers, which
        /// read both, may then take a different branch.
        /// </summary>
        public ButtonState CommentButtonState
        {
            get {return this.Commentsbtn.BtnState; }
            set {
                // Assigns only when the state differs, so repeated sets do not touch the button.
                if (Commentsbtn.BtnState != value)
                    this.Commentsbtn.BtnState = value;
            }
        }

        public ButtonState StatisticsButtonState
        {
            get { return this.Statisticsbtn.BtnState; }
            set
            {
                if (Statisticsbtn.BtnState != value)
                    this.Statisticsbtn.BtnState = value;
            }
        }

        /// <summary>
        /// The designer starts this button Inactive; no code here changes that except this setter.
        /// </summary>
        public ButtonState DataTransferButtonState
        {
            get { return this.DataTransferbtn.BtnState; }
            set
            {
                if (DataTransferbtn.BtnState != value)
                    this.DataTransferbtn.BtnState = value;
            }
        }

        /// <summary>
        /// Called with this control and the LeftPanel value as it stands after a Comments or
        /// Statistics click.
        /// </summary>
        public event SelectEventHandle LeftPanelChange;

        /// <summary>
        /// Raised only from the data-transfer click.
        /// </summary>
        public event SelectEventHandle GraphModeChange;

		/// <summary>
		/// InitializeComponent must run first because SetFontSize and UpdateUI write to labels it
		/// creates; the Transparent back colour here replaces the designer's DodgerBlue.
		/// </summary>
		public TableButtonPanel()
		{
			//该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();
			
            // Set styles to make the control transparent
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);

            //Set background to transparent
            this.BackColor = System.Drawing.Color.Transparent;
			
            //Font Size
            SetFontSize();
            //UpdateUI
            UpdateUI();
		}

		/// <summary>
		/// A new pen and brush are made on every paint and disposed at the end, so nothing is held
		/// between paints.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{

            Graphics g = e.Graphics;

            Pen p = new Pen(System.Drawing.Color.White, 2);

            Brush brush = new SolidBrush(BriveRel.General.globalDefinition.SkinBlue);

            // The base paint runs first so the fill and line below are drawn over it.
            base.OnPaint(e);

            g.FillRectangle(brush, 0, 0, this.Width, this.Height);

            // A 2-pixel white line along the bottom edge, drawn at Height - 2 so its full width
            // stays inside the control.
            g.DrawLine(p, new Point(0, this.Height - 2), new Point(this.Width, this.Height - 2));
			
            p.Dispose();

            brush.Dispose();

		}

		/// <summary>
		/// Worked example at the designer width of 632: Comments goes to x = (int)12.64 + 20 = 32,
		/// Statistics to (int)88.48 + 20 = 108, and DataTransfer to (int)568.8 = 568, all at y = 8.
		/// A label whose text measures 70 gets width 75 and sits at button X + x - 37, at y = 40.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
            Graphics g = this.CreateGraphics();
            // Half of the Comments inactive image width is used as the centre offset for all three
            // buttons, so this assumes they share that image width.
            int x = Commentsbtn.InactiveImg.Width / 2;
            int textLength = 0;
			//Resize Event Check
            this.Commentsbtn.Location = new Point((int)(this.Width * 0.02f) + 20, 8);
            // Each label is sized to its measured text plus 5 pixels, then centred under its
            // button; caption or font changes only take effect here on the next resize.
            textLength = (int)(g.MeasureString(this.Commentslbl.Text, this.Commentslbl.Font)).Width;
            this.Commentslbl.Width = textLength + 5;
            //centre the label on the button
            this.Commentslbl.Location = new Point(Commentsbtn.Location.X + x - this.Commentslbl.Width / 2, 40);

            this.Statisticsbtn.Location = new Point((int)(this.Width * 0.14f) + 20, 8);
            textLength = (int)(g.MeasureString(this.Statisticslbl.Text, this.Statisticslbl.Font)).Width;
            this.Statisticslbl.Width = textLength + 5;
            //centre the label on the button
            this.Statisticslbl.Location = new Point(Statisticsbtn.Location.X + x - this.Statisticslbl.Width / 2, 40);

            this.DataTransferbtn.Location = new Point((int)(this.Width * 0.9f) , 8);
            textLength = (int)(g.MeasureString(this.DataTransferlbl.Text, this.DataTransferlbl.Font)).Width;
            this.DataTransferlbl.Width = textLength + 5;
            //centre the label on the button
            this.DataTransferlbl.Location = new Point(DataTransferbtn.Location.X + x - this.DataTransferlbl.Width / 2, 40);
            g.Dispose();
            base.OnResize(e);
		}

        /// <summary>
        /// Worked example: with LeftPanel 2, a Comments click falls to the last branch and sets 1,
        /// and the LeftPanel setter then sets Statistics back to Normal. With LeftPanel 1 and
        /// Comments no longer Pushed, the panel closes to 0.
        /// </summary>
        private void Commentsbtn_Click(object sender, System.EventArgs e) 
        {
            // Outcome depends on the current panel and the button's state at click time: Comments
            // pushed while panel 1 keeps 1, otherwise panel 1 closes to 0; panel 0 with the button
            // Normal stays 0; every other case opens panel 1.
            if ((this.LeftPanel == 1) && (this.Commentsbtn.BtnState == ButtonState.Pushed))
            {
                this.LeftPanel = 1;
            }
            else if (this.LeftPanel == 1)
            {
                this.LeftPanel = 0;
            }
            else if (this.LeftPanel == 0 && this.Commentsbtn.BtnState == ButtonState.Normal)
            {
                this.LeftPanel = 0;
            }
            else
            {
                this.LeftPanel = 1;
            }


            // Raised on every click, even when LeftPanel did not change.
            if (LeftPanelChange != null)
            {
                LeftPanelChange(this, this.LeftPanel);
            }
            
        }
        
		/// <summary>
		/// With LeftPanel 1, a Statistics click reaches the last branch and sets 2, which also
		/// releases the Comments button.
		/// </summary>
		private void Statisticsbtn_Click(object sender, System.EventArgs e) 
        {
            // Same rule as Comments, with panel 2 for statistics.
            if ((this.LeftPanel == 2) && (this.Statisticsbtn.BtnState == ButtonState.Pushed))
            {
                this.LeftPanel = 2;

            }
            else if (this.LeftPanel == 2)
            {
                this.LeftPanel = 0;
            }
            else if (this.LeftPanel == 0 && this.Statisticsbtn.BtnState == ButtonState.Normal)
            {
                this.LeftPanel = 0;
            }
            else
            {
                this.LeftPanel = 2;
            }
            // Raised on every click, even when LeftPanel did not change.
            if (LeftPanelChange != null)
            {
                LeftPanelChange(this, this.LeftPanel);
            }
		}
		
		private void DataTransferbtn_Click(object sender, System.EventArgs e)
		{
			if (GraphModeChange != null)
			{
                // The host receives the fixed value 4 here; no state in this control changes.
                GraphModeChange(this, 4);
			}
		}

        /// <summary>
        /// Replaces the Arial 10 fonts created in InitializeComponent. The check is an exact string
        /// comparison against the Language value.
        /// </summary>
        private void SetFontSize()
        {
            // Traditional Chinese captions use the 9-point font; every other language uses 10
            // point.
            if (BriveRel.General.globalDefinition.Language == "TradChinese")
            {
                this.Commentslbl.Font = BriveRel.General.globalDefinition.Arial9N;
                this.Statisticslbl.Font = BriveRel.General.globalDefinition.Arial9N;
                this.DataTransferlbl.Font = BriveRel.General.globalDefinition.Arial9N;
            }
            else
            {
                this.Commentslbl.Font = BriveRel.General.globalDefinition.Arial10N;
                this.Statisticslbl.Font = BriveRel.General.globalDefinition.Arial10N;
                this.DataTransferlbl.Font = BriveRel.General.globalDefinition.Arial10N;
            }
        }
        /// <summary>
        /// Called only from the constructor, so the captions reflect the globalDefinition strings
        /// at construction time. Their new widths are measured on the next resize.
        /// </summary>
        private void UpdateUI()
        {
            this.Commentslbl.Text = BriveRel.General.globalDefinition.gph_btnComments;
            this.Statisticslbl.Text = BriveRel.General.globalDefinition.gph_btnStatistics;
            this.DataTransferlbl.Text = BriveRel.General.globalDefinition.gph_btnDataTransfer;
        }
	}
}
