/*
 * Draws a header strip with a two-tone background and a divider line, and places a logo above
 * three buttons that act as mutually exclusive tabs, each with a caption below it. A click handler
 * for a tab that is not yet selected does four things in order: it stores the new TabPageNo,
 * resets the other two buttons to Normal, bolds that tab's caption and raises TabPageChange.
 * Clicking the tab that is already selected only re-asserts its Pushed state. Press_Graph and
 * Press_Patient select tabs from code. GraphBtnEnable and TableBtnEnable switch those buttons
 * between Inactive and usable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;
using TabPage = BriveRel.General.TabPage;

namespace BPAControl
{
	/// <summary>
	/// This is the header strip with a two-tone background, a logo and three mutually exclusive tab
	/// buttons. The selected tab is held in TabPageNo.
	/// </summary>
	public class NorthPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing field for TabPageNo. The click handlers write it through the property.
		/// </summary>
		private TabPage mTabPage;
		private System.Windows.Forms.PictureBox pictureBox1;
		private BriveRel.MLPushButton patientBtn;
		private BriveRel.MLPushButton graphBtn;
		private BriveRel.MLPushButton tableBtn;
		private System.Windows.Forms.Label patientlbl;
		private System.Windows.Forms.Label graphlbl;
		private System.Windows.Forms.Label tablelbl;

		private System.ComponentModel.Container components = null;

		public NorthPanel()
		{
			// UserPaint with double buffering lets OnPaint draw the whole background without
			// flicker. SupportsTransparentBackColor must be set here, or the Transparent BackColor
			// assigned at the end of the constructor throws.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			// The designer sets fonts and texts first. SetFontSize and UpdateUI then overwrite
			// them, so they must come after this call.
			InitializeComponent();

			// This replaces the designer's bold patient caption with regular weight, so no caption
			// is bold until a tab is clicked.
			SetFontSize();

			UpdateUI();

			this.BackColor = System.Drawing.Color.Transparent;
		}

		/// <summary>
		/// Raised after TabPageNo, the button states and the caption fonts have all been updated,
		/// so a handler that reads TabPageNo sees the new tab.
		/// </summary>
		public event EventHandler TabPageChange;

		#region Component Designer generated code
		/// <summary>
		/// Images are looked up in the resources by these exact key strings. The patient button
		/// starts Pushed and the other two start Inactive, which the Enable getters report as false
		/// until a caller enables them.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NorthPanel));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.patientlbl = new System.Windows.Forms.Label();
			this.graphlbl = new System.Windows.Forms.Label();
			this.patientBtn = new BriveRel.MLPushButton();
			this.graphBtn = new BriveRel.MLPushButton();
			this.tableBtn = new BriveRel.MLPushButton();
			this.tablelbl = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Location = new System.Drawing.Point(40, 32);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(136, 32);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// patientlbl
			// 
			this.patientlbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.patientlbl.BackColor = System.Drawing.Color.Transparent;
            this.patientlbl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.patientlbl.Location = new System.Drawing.Point(439, 79);
			this.patientlbl.Name = "patientlbl";
			this.patientlbl.Size = new System.Drawing.Size(65, 24);
			this.patientlbl.TabIndex = 4;
			this.patientlbl.Text = "patient";
			this.patientlbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// graphlbl
			// 
            this.graphlbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.graphlbl.BackColor = System.Drawing.Color.Transparent;
            this.graphlbl.Font = new System.Drawing.Font("Arial", 10F);
			this.graphlbl.Location = new System.Drawing.Point(497, 80);
			this.graphlbl.Name = "graphlbl";
			this.graphlbl.Size = new System.Drawing.Size(75, 20);
			this.graphlbl.TabIndex = 6;
			this.graphlbl.Text = "graph";
			this.graphlbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// patientBtn
			// 
			
			this.patientBtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("patientBtn.ActiveImg")));
			this.patientBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.patientBtn.BackColor = System.Drawing.Color.Transparent;
			this.patientBtn.BtnState = System.Windows.Forms.ButtonState.Pushed;
			this.patientBtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.patientBtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("patientBtn.InactiveImg")));
			this.patientBtn.Location = new System.Drawing.Point(437, 21);
			this.patientBtn.Name = "patientBtn";
			this.patientBtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("patientBtn.PressedImg")));
			this.patientBtn.Size = new System.Drawing.Size(65, 55);
			this.patientBtn.TabIndex = 8;
			this.patientBtn.Text = "mlPushButton1";
			this.patientBtn.Click += new System.EventHandler(this.patientBtn_Click);
			// 
			// graphBtn
			// 
			
			this.graphBtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("graphBtn.ActiveImg")));
			this.graphBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.graphBtn.BackColor = System.Drawing.Color.Transparent;
			this.graphBtn.BtnState = System.Windows.Forms.ButtonState.Inactive;
			this.graphBtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.graphBtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("graphBtn.InactiveImg")));
			this.graphBtn.Location = new System.Drawing.Point(502, 21);
			this.graphBtn.Name = "graphBtn";
			this.graphBtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("graphBtn.PressedImg")));
			this.graphBtn.Size = new System.Drawing.Size(65, 55);
			this.graphBtn.TabIndex = 9;
			this.graphBtn.Text = "mlPushButton2";
			this.graphBtn.Click += new System.EventHandler(this.graphBtn_Click);
			// 
			// tableBtn
			// 
			
			this.tableBtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("tableBtn.ActiveImg")));
			this.tableBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tableBtn.BackColor = System.Drawing.Color.Transparent;
			this.tableBtn.BtnState = System.Windows.Forms.ButtonState.Inactive;
			this.tableBtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.tableBtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("tableBtn.InactiveImg")));
			this.tableBtn.Location = new System.Drawing.Point(566, 21);
			this.tableBtn.Name = "tableBtn";
			this.tableBtn.PressedImg = ((System.Drawing.Image)(resources.GetObject("tableBtn.PressedImg")));
			this.tableBtn.Size = new System.Drawing.Size(65, 55);
			this.tableBtn.TabIndex = 10;
			this.tableBtn.Text = "mlPushButton2";
			this.tableBtn.Click += new System.EventHandler(this.tableBtn_Click);
			// 
			// tablelbl
			// 
            this.tablelbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tablelbl.BackColor = System.Drawing.Color.Transparent;
            this.tablelbl.Font = new System.Drawing.Font("Arial", 10F);
			this.tablelbl.Location = new System.Drawing.Point(568, 80);
			this.tablelbl.Name = "tablelbl";
			this.tablelbl.Size = new System.Drawing.Size(65, 20);
			this.tablelbl.TabIndex = 11;
			this.tablelbl.Text = "table";
			this.tablelbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// NorthPanel
			// 
			this.Controls.Add(this.tablelbl);
			this.Controls.Add(this.graphlbl);
			this.Controls.Add(this.patientlbl);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.patientBtn);
			this.Controls.Add(this.graphBtn);
			this.Controls.Add(this.tableBtn);
			this.Name = "NorthPanel";
			this.Size = new System.Drawing.Size(704, 104);
			this.ResumeLayout(false);

		}
		#endregion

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

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);

			Graphics g = pe.Graphics;

            // Colors come from the shared globalDefinition, so every panel that uses these fields
            // paints the same shades.
            Brush deepBlue = new SolidBrush(globalDefinition.DeepBlue);
            Brush skinBlue = new SolidBrush(globalDefinition.SkinBlue);
            Pen dividerPen = new Pen(System.Drawing.Color.White, 2);

            // Integer division on the default 104 px height: the deep band covers rows 0 to 67,
            // the divider is centred on row 69, and the lower band starts at row 71 with height
            // 32.
            g.FillRectangle(deepBlue, 0, 0, this.Width, this.Height * 2 / 3 - 1);
            g.FillRectangle(skinBlue, 0, this.Height * 2 / 3 + 2, this.Width, this.Height / 3 - 2);

			g.DrawLine(dividerPen, new Point(0, this.Height * 2/3),
				new Point(this.Width, this.Height * 2/3));

			// The brushes and pen are created on every paint and must be disposed each time to
			// avoid leaking GDI handles.
			deepBlue.Dispose();
			skinBlue.Dispose();
			dividerPen.Dispose();
		}

		#region Event function

		/*----------------------------------------------------------------------------------------------------------------*/
		private void patientBtn_Click(object sender, System.EventArgs e)
		{
			// TabPageChange is raised only when the selection actually changes.
			if (TabPageNo != TabPage.PatientTab)
			{
				this.TabPageNo = TabPage.PatientTab;
				// Only the two other buttons are reset here. The clicked button's own pushed look
				// is left to the button itself.
				graphBtn.BtnState = ButtonState.Normal;
                tableBtn.BtnState = ButtonState.Normal;

                // The click handlers use 9 pt captions for every language, unlike the 10 pt
                // captions that SetFontSize picks for languages other than TradChinese.
                patientlbl.Font = globalDefinition.Arial9B;
                graphlbl.Font = globalDefinition.Arial9N;
                tablelbl.Font = globalDefinition.Arial9N;

                if (TabPageChange != null)
                    TabPageChange(this, new EventArgs());
			}
			else
				patientBtn.BtnState = ButtonState.Pushed;
		}

		/*----------------------------------------------------------------------------------------------------------------*/
		private void graphBtn_Click(object sender, System.EventArgs e)
		{
			if (TabPageNo != TabPage.GraphTab)
			{
				this.TabPageNo = TabPage.GraphTab;
				patientBtn.BtnState = ButtonState.Normal;
                tableBtn.BtnState = ButtonState.Normal;

                patientlbl.Font = globalDefinition.Arial9N;
                graphlbl.Font = globalDefinition.Arial9B;
                tablelbl.Font = globalDefinition.Arial9N;

                if (TabPageChange != null)
                    TabPageChange(this, new EventArgs());
			}
			else
				graphBtn.BtnState = ButtonState.Pushed;
		}

		/*----------------------------------------------------------------------------------------------------------------*/
		private void tableBtn_Click(object sender, System.EventArgs e)
		{
			if (TabPageNo != TabPage.TableTab)
			{
				this.TabPageNo = TabPage.TableTab;
				patientBtn.BtnState = ButtonState.Normal;
				graphBtn.BtnState = ButtonState.Normal;

                patientlbl.Font = globalDefinition.Arial9N;
                graphlbl.Font = globalDefinition.Arial9N;
                tablelbl.Font = globalDefinition.Arial9B;

                if (TabPageChange != null)
                    TabPageChange(this, new EventArgs());
			}
			else
				tableBtn.BtnState = ButtonState.Pushed;
		}
		#endregion

		/*----------------------------------------------------------------------------------------------------------------*/
		#region public function
		public void Press_Graph()
		{
			// Setting Pushed first means that even when the graph tab is already selected, the
			// else branch leaves the button Pushed and raises no event.
			graphBtn.BtnState = ButtonState.Pushed;
			// This calls the handler directly rather than using PerformClick, so the tab switch
			// does not depend on the button accepting a click. The button is set to Pushed here
			// because the handler only resets the other two buttons.
			graphBtn_Click(this, System.EventArgs.Empty);
		}

		public void Press_Patient()
		{
			// This goes through the button's own click path rather than calling the handler
			// directly as Press_Graph does.
			patientBtn.PerformClick();
		}
		#endregion

		/// <summary>
		/// Only the captions' size changes here. Every caption gets a regular-weight font, and bold
		/// weight appears only after a tab click.
		/// </summary>
		private void SetFontSize()
		{
			// This is an exact, case-sensitive string match, and any other language falls back to
			// the 10 pt captions.
			if (globalDefinition.Language == "TradChinese")      // traditional Chinese
			{
				patientlbl.Font = globalDefinition.Arial9N;
				graphlbl.Font = globalDefinition.Arial9N;
				tablelbl.Font = globalDefinition.Arial9N;
			}
			else
			{
				patientlbl.Font = globalDefinition.Arial10N;
				graphlbl.Font = globalDefinition.Arial10N;
				tablelbl.Font = globalDefinition.Arial10N;
			}
		}

        private void UpdateUI()
        {
            // The captions come from shared localized names and replace the designer defaults, so
            // this must run after InitializeComponent.
            patientlbl.Text = globalDefinition.pat_FolderName;
            graphlbl.Text = globalDefinition.gph_FolderName;
            tablelbl.Text = globalDefinition.tbl_FolderName;
        }

		#region public properties
		/*----------------------------------------------------------------------------------------------------------------*/
		public TabPage TabPageNo
		{
			get
			{
				return mTabPage;
			}
			set
			{
				// The setter only stores the value. Button states, caption fonts and TabPageChange
				// are updated only by the click handlers, so setting it from outside changes none
				// of them.
				mTabPage = value;
			}
		}

		public bool GraphBtnEnable
		{
			get
			{
				// Normal and Pushed both count as enabled, and only Inactive counts as disabled.
				if (graphBtn.BtnState != ButtonState.Inactive)
					return true;
				else return false;
			}
			set
			{
				if (value)
				{
					// Enabling only moves Inactive to Normal, so a Pushed button keeps its
					// selected look. The getter counts both Pushed and Normal as enabled.
					if(graphBtn.BtnState == ButtonState.Inactive)
						graphBtn.BtnState = ButtonState.Normal;
				}
				else
				{
					// Disabling also clears a Pushed state, but TabPageNo is left unchanged.
					if(graphBtn.BtnState != ButtonState.Inactive)
						graphBtn.BtnState = ButtonState.Inactive;
				}
			}
		}

		/// <summary>
		/// Follows the same rules as GraphBtnEnable. Enabling moves only Inactive to Normal, and
		/// disabling forces Inactive even from Pushed while leaving TabPageNo unchanged.
		/// </summary>
		public bool TableBtnEnable
		{
			get
			{
				if (tableBtn.BtnState != ButtonState.Inactive)
					return true;
				else return false;
			}
			set
			{
				if (value)
				{
					if(tableBtn.BtnState == ButtonState.Inactive)
						tableBtn.BtnState = ButtonState.Normal;
				}
				else
				{
					if(tableBtn.BtnState != ButtonState.Inactive)
						tableBtn.BtnState = ButtonState.Inactive;
				}
			}
		}
		#endregion
	}
}
