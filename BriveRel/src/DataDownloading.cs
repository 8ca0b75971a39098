using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveRel
{
	public class DataDownloading : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label PatientnameIDlbl;
		private System.Windows.Forms.Label RecordCountlbl;
      private int mPercent = 0;
      private int index = 0;
      private string mPatientName;
      private string mPatientID;
      private int mTotalRec = 0;
      private System.Windows.Forms.Timer timer1;
		private int mRecDownloaded;

		public DataDownloading()
		{
            // This call is required by the Windows Form Designer.
            InitializeComponent();
			this.SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true );


		}

		public string PatientName
		{
			get
			{
				return mPatientName;
			}
			set
			{
				if ( mPatientName != value )
				{
                  mPatientName = value;
					PatientnameIDlbl.Text = String.Format( BriveRel.General.globalDefinition.Dia_DataDownloadNameID, mPatientName,mPatientID);
				}

			}
		}
		
		public string PatientID
		{
			get
			{
				return mPatientID;
			}
			set
			{
				if ( mPatientID != value )
				{
                  mPatientID = value;
					PatientnameIDlbl.Text = String.Format( BriveRel.General.globalDefinition.Dia_DataDownloadNameID, mPatientName,mPatientID);

				}
			} 

		}

		public int TotalRec
		{
			get
			{
				return mTotalRec;
			}
			set
			{
				if ( mTotalRec != value )
				{
                  mTotalRec = value;
					RecordCountlbl.Text = String.Format( BriveRel.General.globalDefinition.Dia_PatientDownloadShowProgress, mRecDownloaded.ToString()+"/"+mTotalRec.ToString());

				}
			}

		}

		public int RecordDownloaded
		{
			get
			{
				return mRecDownloaded;
			}
			set
			{
				if ( mRecDownloaded != value )
				{
                  mRecDownloaded = value;
					RecordCountlbl.Text = String.Format( BriveRel.General.globalDefinition.Dia_PatientDownloadShowProgress, mRecDownloaded.ToString()+"/"+mTotalRec.ToString());

				}
			}
		}
  #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.PatientnameIDlbl = new System.Windows.Forms.Label();
			this.RecordCountlbl = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// PatientnameIDlbl
			// 
			this.PatientnameIDlbl.Location = new System.Drawing.Point(16, 16);
			this.PatientnameIDlbl.Name = "PatientnameIDlbl";
			this.PatientnameIDlbl.Size = new System.Drawing.Size(272, 24);
			this.PatientnameIDlbl.TabIndex = 0;
			// 
			// RecordCountlbl
			// 
			this.RecordCountlbl.Location = new System.Drawing.Point(16, 80);
			this.RecordCountlbl.Name = "RecordCountlbl";
			this.RecordCountlbl.Size = new System.Drawing.Size(272, 24);
			this.RecordCountlbl.TabIndex = 1;
			// 
			// timer1
			// 
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.Timer_Tick);
			// 
			// DataDownloading
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.ClientSize = new System.Drawing.Size(304, 112);
			this.Controls.Add(this.RecordCountlbl);
			this.Controls.Add(this.PatientnameIDlbl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DataDownloading";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "DataDownloading";
			this.ResumeLayout(false);

		}
		#endregion
        

		private void Timer_Tick(object sender, System.EventArgs e)
		{
       index++;
				if(index<=mTotalRec)
				{
                 mPercent =(int)(((float)(index)/(float)mTotalRec)*100);
                 RecordDownloaded = index;
           			this.Invalidate();
					this.Update();
				}
                else
                {
                    timer1.Enabled = false;
                    this.Dispose();
                }

		}	

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
  	protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			Rectangle rect = new Rectangle(2, 2, Width - 4, Height - 4);
			BriveRel.General.globalDefinition.DrawRoundCorner(g,Color.FromArgb(100, 0, 0, 0),2,rect,false);
      Rectangle barOutSide = new Rectangle(new Point(16, 60), new Size(250,12));
      Rectangle barINSide = new Rectangle(new Point(16, 60), new Size(250*mPercent/100,12));
          
			using (Pen barPen = new Pen(Color.Blue, 2f)) g.DrawRectangle(barPen ,barOutSide);
			using (SolidBrush barBrush = new SolidBrush(Color.Blue)) g.FillRectangle(barBrush,barINSide);
		}

		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs le)
		{
        base.OnLayout(le);
        timer1.Enabled = true;
		}

	}

}
