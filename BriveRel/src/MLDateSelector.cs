/*
 * A calendar drop-down: the year and month step buttons change mYear and mMonth and rewrite the
 * three labels, and every paint recomputes the month's length and caps the day selector at it. The
 * control is tied to the MLTextButtonBox passed as sender. When the day selector is disposed, the
 * picked day is combined with mYear and mMonth into a DateTime. That DateTime is written back to
 * the box, with the box's text formatted by mdateFormat. The date is built only at that commit, so
 * year and month can be stepped any number of times before it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// MLDateSelector 的摘要描述。
	/// </summary>
	public class MLDateSelector : System.Windows.Forms.UserControl
	{
		private MLNumberSelector mlNumberSelector1;

		private int mYear = 0;

		private int mMonth = 0;

		private int mDay = 0;

		private MLTextButtonBox mlTB;
		private System.Windows.Forms.Panel YearPnl;
		private MLRoundButton Morebtn;
		private MLRoundButton Lessbtn;
		private MLRoundButton mlRoundButton1;
		private MLRoundButton mlRoundButton2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Yearlbl;
		private Rectangle mLess = new Rectangle(0,0,0,0);
		private Rectangle mMore = new Rectangle(0,0,0,0);
		/// <summary>
		/// Length of the shown month, kept equal to the day selector's MaxVal; for 2004/2 it is 29,
		/// for 2005/2 it is 28.
		/// </summary>
		private int mMaxDays = 0;
		/// <summary>
		/// Stays yyyymmdd unless the four-argument constructor supplies another format; it only
		/// shapes the text written back to the box.
		/// </summary>
		private BriveRel.General.DateFormat mdateFormat = General.DateFormat.yyyymmdd;

		/// <summary> 
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts on today's year and month and keeps the default date format.
		/// </summary>
		public MLDateSelector(object sender)
		{
			this.SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor,true);
			// 此為 Windows.Forms 設計工具的支援所需的呼叫。
			InitializeComponent();
			// Starts on the current month; the day list is sized to that month's length.
			this.mYear = DateTime.Today.Year;
			this.mMonth = DateTime.Today.Month;
			mMaxDays = System.DateTime.DaysInMonth(mYear,mMonth);
			// Setting MaxVal here bounds the day selector before the first paint, replacing the 31
			// set in InitializeComponent.
			mlNumberSelector1.MaxVal = mMaxDays;
			// sender must be an MLTextButtonBox or the cast throws; the chosen date is written
			// back to it.
			this.mlTB = (MLTextButtonBox)sender;
			// Yearlbl shows year and month together, such as "2003/2"; label1 and label2 show the
			// two parts separately.
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
		}
		public MLDateSelector(object sender, int year, int month,BriveRel.General.DateFormat df)
		{
			this.SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor,true);
			// 此為 Windows.Forms 設計工具的支援所需的呼叫。
			InitializeComponent();
			this.mYear = year;
			this.mMonth = month;
			// DaysInMonth throws if month is outside 1 to 12 or year is outside 1 to 9999.
			mMaxDays = System.DateTime.DaysInMonth(mYear,mMonth);
			mlNumberSelector1.MaxVal = mMaxDays;
			this.mlTB = (MLTextButtonBox)sender;
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
			this.mdateFormat = df;
		}

		/// <summary> 
		/// 清除任何使用中的資源。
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

		#region 元件設計工具產生的程式碼
		/// <summary> 
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLDateSelector));
			this.YearPnl = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.mlNumberSelector1 = new BriveRel.MLNumberSelector();
			this.mlRoundButton1 = new BriveRel.MLRoundButton();
			this.mlRoundButton2 = new BriveRel.MLRoundButton();
			this.Morebtn = new BriveRel.MLRoundButton();
			this.Lessbtn = new BriveRel.MLRoundButton();
			this.Yearlbl = new System.Windows.Forms.Label();
			this.YearPnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// YearPnl
			// 
			this.YearPnl.BackColor = System.Drawing.Color.White;
			this.YearPnl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.YearPnl.Controls.Add(this.label2);
			this.YearPnl.Controls.Add(this.label1);
			this.YearPnl.Controls.Add(this.mlRoundButton1);
			this.YearPnl.Controls.Add(this.mlRoundButton2);
			this.YearPnl.Controls.Add(this.Morebtn);
			this.YearPnl.Controls.Add(this.Lessbtn);
			this.YearPnl.Controls.Add(this.Yearlbl);
			this.YearPnl.Location = new System.Drawing.Point(1, 3);
			this.YearPnl.Name = "YearPnl";
			this.YearPnl.Size = new System.Drawing.Size(154, 60);
			this.YearPnl.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(67, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 15);
			this.label2.TabIndex = 6;
			this.label2.Text = "label2";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(59, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 15);
			this.label1.TabIndex = 5;
			this.label1.Text = "label1";
			// 
			// mlNumberSelector1
			// 
			this.mlNumberSelector1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mlNumberSelector1.Location = new System.Drawing.Point(1, 69);
			this.mlNumberSelector1.MaxVal = 31;
			this.mlNumberSelector1.MouseLeaveGone = false;
			this.mlNumberSelector1.Name = "mlNumberSelector1";
			this.mlNumberSelector1.SelectedNumber = 0;
			this.mlNumberSelector1.Size = new System.Drawing.Size(154, 110);
			this.mlNumberSelector1.TabIndex = 2;
			this.mlNumberSelector1.Disposed += new System.EventHandler(this.mlNumberSelector1_Dispose);
			// 
			// mlRoundButton1
			// 
			this.mlRoundButton1.ActiveImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton1.ActiveImg")));
			this.mlRoundButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mlRoundButton1.BackColor = System.Drawing.Color.Transparent;
			this.mlRoundButton1.DialogResult = System.Windows.Forms.DialogResult.None;
			this.mlRoundButton1.FeedBackImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton1.FeedBackImg")));
			this.mlRoundButton1.InactiveImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton1.InactiveImg")));
			this.mlRoundButton1.Location = new System.Drawing.Point(132, 17);
			this.mlRoundButton1.Name = "mlRoundButton1";
			this.mlRoundButton1.Size = new System.Drawing.Size(17, 17);
			this.mlRoundButton1.TabIndex = 4;
			this.mlRoundButton1.Text = "mlRoundButton2";
			this.mlRoundButton1.myClick += new System.EventHandler(this.YMorebtn_Click);
			// 
			// mlRoundButton2
			// 
			this.mlRoundButton2.ActiveImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton2.ActiveImg")));
			this.mlRoundButton2.BackColor = System.Drawing.Color.Transparent;
			this.mlRoundButton2.DialogResult = System.Windows.Forms.DialogResult.None;
			this.mlRoundButton2.FeedBackImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton2.FeedBackImg")));
			this.mlRoundButton2.InactiveImg = ((System.Drawing.Image)(resources.GetObject("mlRoundButton2.InactiveImg")));
			this.mlRoundButton2.Location = new System.Drawing.Point(3, 17);
			this.mlRoundButton2.Name = "mlRoundButton2";
			this.mlRoundButton2.Size = new System.Drawing.Size(17, 17);
			this.mlRoundButton2.TabIndex = 3;
			this.mlRoundButton2.Text = "mlRoundButton1";
			this.mlRoundButton2.myClick += new System.EventHandler(this.YLessbtn_Click);
			// 
			// Morebtn
			// 
			this.Morebtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Morebtn.ActiveImg")));
			this.Morebtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Morebtn.BackColor = System.Drawing.Color.Transparent;
			this.Morebtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Morebtn.FeedBackImg = ((System.Drawing.Image)(resources.GetObject("Morebtn.FeedBackImg")));
			this.Morebtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Morebtn.InactiveImg")));
			this.Morebtn.Location = new System.Drawing.Point(132, 36);
			this.Morebtn.Name = "Morebtn";
			this.Morebtn.Size = new System.Drawing.Size(17, 17);
			this.Morebtn.TabIndex = 2;
			this.Morebtn.Text = "mlRoundButton2";
			this.Morebtn.myClick += new System.EventHandler(this.Morebtn_Click);
			this.Morebtn.Click += new System.EventHandler(this.Morebtn_Click_1);
			// 
			// Lessbtn
			// 
			this.Lessbtn.ActiveImg = ((System.Drawing.Image)(resources.GetObject("Lessbtn.ActiveImg")));
			this.Lessbtn.BackColor = System.Drawing.Color.Transparent;
			this.Lessbtn.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Lessbtn.FeedBackImg = ((System.Drawing.Image)(resources.GetObject("Lessbtn.FeedBackImg")));
			this.Lessbtn.InactiveImg = ((System.Drawing.Image)(resources.GetObject("Lessbtn.InactiveImg")));
			this.Lessbtn.Location = new System.Drawing.Point(3, 36);
			this.Lessbtn.Name = "Lessbtn";
			this.Lessbtn.Size = new System.Drawing.Size(17, 17);
			this.Lessbtn.TabIndex = 1;
			this.Lessbtn.Text = "mlRoundButton1";
			this.Lessbtn.myClick += new System.EventHandler(this.Lessbtn_Click);
			// 
			// Yearlbl
			// 
			this.Yearlbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Yearlbl.BackColor = System.Drawing.SystemColors.Window;
			this.Yearlbl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Yearlbl.Location = new System.Drawing.Point(25, -1);
			this.Yearlbl.Name = "Yearlbl";
			this.Yearlbl.Size = new System.Drawing.Size(98, 19);
			this.Yearlbl.TabIndex = 1;
			this.Yearlbl.Text = "2003/2";
			this.Yearlbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MLDateSelector
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.mlNumberSelector1);
			this.Controls.Add(this.YearPnl);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "MLDateSelector";
			this.Size = new System.Drawing.Size(155, 184);
			this.YearPnl.ResumeLayout(false);
			this.YearPnl.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 當控制項重繪時
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The day count is refreshed on every paint, so month and year changes only update the
			// day list through the Invalidate/Update in the click handlers.
			this.mMaxDays = System.DateTime.DaysInMonth(this.mYear,this.mMonth);
			this.mlNumberSelector1.MaxVal = this.mMaxDays;
		}

		private void Morebtn_Click(object sender,EventArgs e)
		{
			// Stepping past December moves to January of the next year, and stepping before
			// January moves to December of the previous year.
			if (this.mMonth == 12)
			{
				// December 2003 steps to January 2004. From December 9999 the year becomes 10000
				// and the next paint throws inside DaysInMonth.
				this.mYear ++;
				this.mMonth = 1;
			}
			else
			{
				this.mMonth ++;
			}
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
			this.Invalidate();
			this.Update();
		}

		private void Lessbtn_Click(object sender,EventArgs e)
		{
			if (this.mMonth == 1)
			{
				// Year 1 has no year before it, so its January stays.
				if (this.mYear == DateTime.MinValue.Year) return;
				this.mYear --;
				this.mMonth = 12;
			}
			else
			{
				// March 2003 steps back to February 2003, and the next paint lowers the day limit
				// from 31 to 28.
				this.mMonth --;				
			}
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
			this.Invalidate();
			this.Update();
		}

		private void YMorebtn_Click(object sender,EventArgs e)
		{
			// No upper limit is checked: past year 9999 the next paint throws inside DaysInMonth.
			this.mYear ++;
			// The month is kept, so the day limit follows the new year at the next paint: 2004/2
			// allows 29 days, 2005/2 allows 28.
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
			this.Invalidate();
			this.Update();
		}

		private void YLessbtn_Click(object sender,EventArgs e)
		{
			// DateTime.MinValue.Year is 1, so the year stays at 1 instead of reaching 0.
			if (this.mYear == DateTime.MinValue.Year)
			{
				this.mYear = 1;
			}
			else
			{
				this.mYear --;
			}
			this.Yearlbl.Text = this.mYear.ToString() + "/" + this.mMonth.ToString();
			this.label1.Text = this.mYear.ToString();
			this.label2.Text = this.mMonth.ToString();
			this.Invalidate();
			this.Update();
		}



		/// <summary>
		/// The pick is committed when the day selector is disposed. A SelectedNumber of 0 means no
		/// day was picked and the text box keeps its old value.
		/// </summary>
		private void mlNumberSelector1_Dispose(object sender, System.EventArgs e)
		{
			// The control hides itself whether or not a day was picked.
			this.Visible = false;
			if (this.mlNumberSelector1.SelectedNumber > 0)
			{
				// SelectedNumber is limited by MaxVal, which is kept at the current month's
				// length, so the DateTime constructor gets a valid day.
				this.mlTB.datetime = new DateTime(this.mYear,this.mMonth,this.mlNumberSelector1.SelectedNumber);
				// datetime is set first because the text is formatted from it.
				this.mlTB.text = BriveRel.General.globalDefinition.GetDateString(this.mlTB.datetime,this.mdateFormat);
			}
		}

		private void Morebtn_Click_1(object sender, System.EventArgs e)
		{
		
		}
	}
}
