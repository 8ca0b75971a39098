/*
 * Builds the graph page, the table page and the left panel the two pages share, then fills them
 * from the store for one patient. BuildGraphArea, BuildTableArea and BuildLeftPanel create the
 * controls once. LoadPatient must run after them, because it writes the patient's readings,
 * transfer log and comments into those controls. mReadings and mChartMode are the shared state:
 * the histograms and statistics read mReadings, and LayoutGraph shows controls according to
 * mChartMode. Every comment edit goes through SaveComment, which stores the comment, writes the
 * file and reloads the comments.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;

namespace BPAControl
{
	/// <summary>
	/// The graph and table pages of the main window and the left panel they share: the current
	/// patient's readings, transfer log and comments in the first commit's controls.
	/// </summary>
	public partial class MainForm
	{
		/// <summary>
		/// Reference limits in the units of the readings' Sys and Dia. Both the blood pressure
		/// chart (after each load) and the correlation chart (once, when built) get these same
		/// values.
		/// </summary>
		public const int SysStandard = 135;
		public const int DiaStandard = 85;

		public Panel graphArea;
		public MLCommentSelector commentSelector;
		public MLLineChart bpChart;
		public MLLineChart pulseChart;
		public MLHorizBarChart sysHistogram;
		public MLHorizBarChart diaHistogram;
		public MLCorrelationChart correlationChart;
		public MLBPTableTitle tableTitle;
		public BLBPTableContent tableContent;
		public VScrollBar tableScroll;
		public Panel leftPanel;
		public Panel commentsPanel;
		public MLCommentBox commentText;
		public Button degreeButton;
		public Label statisticsLabel;

		/// <summary>
		/// Readings of the patient last loaded, ordered by recDt as GetMeasureRecs returns them.
		/// Charts and the table get their own lists of these marks, while SetHistogram and
		/// Statistics read this one.
		/// </summary>
		private ArrayList mReadings = new ArrayList();
		/// <summary>
		/// Graph mode: 1 is line charts with the comment timeline, 2 is the histograms, 3 is the
		/// correlation chart. Mode 4 (data transfer) is never stored here.
		/// </summary>
		private int mChartMode = 1;

		#region Building
		/// <summary>
		/// Creates every graph-page control and stacks them all in graphArea. LayoutGraph later
		/// decides which ones show from mChartMode, so switching modes only changes visibility.
		/// </summary>
		private Control BuildGraphArea()
		{
			graphArea = new Panel();
			graphArea.BackColor = Color.White;
			commentSelector = new MLCommentSelector();
			// Selecting, resizing and double-clicking on the timeline lead back into the comment
			// handlers below, which keep the table and the comment box in step.
			commentSelector.SelectComment += new ListSelectEventHandle(commentSelector_SelectComment);
			commentSelector.CommentDurationChanged += new CommentChangedHandle(commentSelector_CommentDurationChanged);
			commentSelector.MouseDoubleClick += new MouseEventHandler(commentSelector_MouseDoubleClick);
			bpChart = new MLLineChart();
			bpChart.charttype = ChartType.Filled;
			bpChart.DrawStandLine = true;
			bpChart.GraphTitle = globalDefinition.gph_ttlBloodPressure;
			pulseChart = new MLLineChart();
			pulseChart.charttype = ChartType.OneLine;
			pulseChart.GraphTitle = globalDefinition.gph_ttlPulse;
			pulseChart.YLabelMin = 40;
			pulseChart.YLabelMax = 140;
			pulseChart.YAxisTitle = "1/min";
			sysHistogram = new MLHorizBarChart();
			sysHistogram.GraphTitle = globalDefinition.gph_ttlSysHistogram;
			diaHistogram = new MLHorizBarChart();
			diaHistogram.GraphTitle = globalDefinition.gph_ttlDiaHistogram;
			correlationChart = new MLCorrelationChart();
			correlationChart.GraphTitle = globalDefinition.gph_ttlCorrelation;
			// Fixed axes (x from 40 to 240, y from 20 to 160, both in steps of 20), so the scale
			// does not change from patient to patient.
			correlationChart.XLabelMin = 40; correlationChart.XLabelMax = 240; correlationChart.XInterval = 20;
			correlationChart.YLabelMin = 20; correlationChart.YLabelMax = 160; correlationChart.YInterval = 20;
			correlationChart.SysStandard = SysStandard;
			correlationChart.DiaStandard = DiaStandard;
			graphArea.Controls.AddRange(new Control[] { commentSelector, bpChart, pulseChart, sysHistogram, diaHistogram, correlationChart });
			// Besides a mode change, this is the only caller of LayoutGraph, so the charts get
			// their bounds whenever the area is resized.
			graphArea.Resize += new EventHandler(graphArea_Resize);
			return graphArea;
		}

		private Control BuildTableArea()
		{
			Panel area = new Panel();
			tableTitle = new MLBPTableTitle();
			tableTitle.HasPAD = true;
			tableTitle.Dock = DockStyle.Top;
			// Two lines of the bold heading font plus 14 pixels; for example, a font height of 15
			// gives 44.
			tableTitle.Height = 2 * globalDefinition.Arial9B.Height + 14;
			tableScroll = new VScrollBar();
			tableScroll.Dock = DockStyle.Right;
			tableScroll.ValueChanged += new EventHandler(tableScroll_ValueChanged);
			tableContent = new BLBPTableContent();
			tableContent.HasPAD = true;
			tableContent.Dock = DockStyle.Fill;
			// The content reports how far it can scroll, and tableContent_SendMaxYoffset turns
			// that into the scroll bar's range.
			tableContent.SendMaxYoffset += new ThumbHandler(tableContent_SendMaxYoffset);
			tableContent.SelectComment += new ListSelectEventHandle(tableContent_SelectComment);
			// Order matters for docking: the controls added last are docked first. The title
			// therefore spans the full width, the scroll bar starts beneath it, and the content
			// fills what is left.
			area.Controls.Add(tableContent);
			area.Controls.Add(tableScroll);
			area.Controls.Add(tableTitle);
			return area;
		}

		/// <summary>
		/// Builds the shared left panel once, hidden, without putting it on a page; LeftPanelChange
		/// moves it onto whichever page asks for it.
		/// </summary>
		private void BuildLeftPanel()
		{
			leftPanel = new Panel();
			leftPanel.Dock = DockStyle.Left;
			leftPanel.Width = 180;
			leftPanel.BackColor = globalDefinition.SkinBlue;
			leftPanel.Visible = false;

			commentsPanel = new Panel();
			commentsPanel.Dock = DockStyle.Fill;
			commentText = new MLCommentBox();
			// Fixed pixel layout in the 180-wide panel: 8-pixel margins leave 164 for the box and
			// buttons. The buttons sit at 176, 206 and 236, each 24 high with 6 between them.
			commentText.SetBounds(8, 8, 164, 160);
			// The box stays read-only until a comment is selected, and HasSelectedComment uses
			// this flag as the sign that one is.
			commentText.ReadOnly = true;
			commentText.CommentTextChanged += new EventHandler(commentText_CommentTextChanged);
			// Kept in a field because degreeButton_Click places the degree picker from this
			// button's bounds.
			degreeButton = PanelButton(globalDefinition.cmt_btnDegree, 176, new EventHandler(degreeButton_Click));
			PanelButton(globalDefinition.cmt_btnAdd, 206, new EventHandler(addButton_Click));
			PanelButton(globalDefinition.cmt_btnDelete, 236, new EventHandler(deleteButton_Click));
			commentsPanel.Controls.Add(commentText);

			statisticsLabel = new Label();
			statisticsLabel.Dock = DockStyle.Fill;
			statisticsLabel.Padding = new Padding(8);
			statisticsLabel.Font = globalDefinition.Arial9N;
			// The comments part and the statistics label both fill the panel; LeftPanelChange
			// shows only one of them at a time.
			leftPanel.Controls.Add(commentsPanel);
			leftPanel.Controls.Add(statisticsLabel);
		}

		/// <summary>
		/// Adds the button to commentsPanel, so commentsPanel must already exist when this is
		/// called.
		/// </summary>
		private Button PanelButton(string caption, int top, EventHandler click)
		{
			Button b = new Button();
			b.Text = caption;
			b.SetBounds(8, top, 164, 24);
			b.BackColor = globalDefinition.SuperSkinBlue;
			b.Click += click;
			commentsPanel.Controls.Add(b);
			return b;
		}
		#endregion

		#region Loading the current patient
		/// <summary>
		/// Loads the patient's readings, transfer log and comments into both pages, over the days
		/// from the first reading to the last reading or transfer (today when there is none).
		/// </summary>
		private void LoadPatient(string ID)
		{
			mReadings = AppManager.dataManager.GetMeasureRecs(ID);
			ArrayList log = AppManager.dataManager.GetDataTransferLog(ID);
			// With no readings both ends stay at today. A transfer dated after today still moves
			// end forward in the loop below.
			DateTime begin = DateTime.Today, end = DateTime.Today;
			if (mReadings.Count > 0)
			{
				// Readings come sorted by recDt, so the first and last give the span; for example,
				// readings on the 3rd and the 20th give begin = 3rd and end = 20th.
				begin = ((MeasureRecMark)mReadings[0]).mrec.recDt.Date;
				end = ((MeasureRecMark)mReadings[mReadings.Count - 1]).mrec.recDt.Date;
			}
			// A transfer after the last reading still shows as that day's mark.
			foreach (DataTransferRec t in log) if (t.tranDate.Date > end) end = t.tranDate.Date;
			foreach (MLLineChart chart in new MLLineChart[] { bpChart, pulseChart })
			{
				// Each chart gets a list of its own, so changes to that list do not reach
				// mReadings. The marks inside the list are still shared.
				chart.MeasureRecs = new ArrayList(mReadings);
				chart.DataTransferLog = log;
				chart.BeginDate = begin;
				chart.EndDate = end;
			}
			bpChart.SysStandard = SysStandard;
			bpChart.DiaStandard = DiaStandard;
			correlationChart.MeasureRecs = new ArrayList(mReadings);
			// Thirty bands of 10 units each: a reading r goes to band r/10, and 290 or more all
			// falls in band 29. For example, Sys 135 goes to band 13, Dia 85 to band 8 and Sys 310
			// to band 29.
			int[] sys = new int[30], dia = new int[30];
			foreach (MeasureRecMark m in mReadings)
			{
				sys[Math.Min(m.mrec.Sys / 10, 29)]++;
				dia[Math.Min(m.mrec.Dia / 10, 29)]++;
			}
			SetHistogram(sysHistogram, sys);
			SetHistogram(diaHistogram, dia);
			commentSelector.BeginDay = begin;
			commentSelector.EndDay = end;
			commentSelector.ndatas = mReadings.Count;
			tableContent.BeginDay = begin;
			tableContent.EndDay = end;
			tableContent.DownloadLog = log;
			// Both go back to the top for the new patient; setting Value raises ValueChanged only
			// when the value differs.
			tableContent.Offset = 0;
			tableScroll.Value = 0;
			tableContent.Measures = new ArrayList(mReadings);
			// ID 0 selects a comment only if one has that ID; otherwise the box is cleared and
			// made read-only.
			LoadComments(0);
			statisticsLabel.Text = Statistics(mReadings);
			// Passing true repaints the child charts as well as the area.
			graphArea.Invalidate(true);
		}

		/// <summary>
		/// Space is set to 10, the same width as the bands LoadPatient counts. HasData is false for
		/// a patient with no readings.
		/// </summary>
		private void SetHistogram(MLHorizBarChart chart, int[] bands)
		{
			chart.Space = 10;
			// Reads mReadings, so it has to be called after LoadPatient has replaced that list.
			chart.Population = mReadings.Count;
			chart.StatData = bands;
			chart.HasData = mReadings.Count > 0;
		}

		/// <summary>The number of readings and their average systolic, diastolic and pulse.</summary>
		public static string Statistics(ArrayList readings)
		{
			double sys = 0, dia = 0, pulse = 0;
			foreach (MeasureRecMark m in readings)
			{
				sys += m.mrec.Sys; dia += m.mrec.Dia; pulse += m.mrec.Pulse;
			}
			// Dividing by at least 1 makes an empty list give averages of 0 rather than NaN. For
			// example, readings 120/80 pulse 70 and 140/90 pulse 74 give 130, 85 and 72.
			int n = Math.Max(readings.Count, 1);
			return string.Format(globalDefinition.gph_lblStatistics, readings.Count, sys / n, dia / n, pulse / n);
		}
		#endregion

		#region Graph page
		private void graphButtonPanel_GraphModeChange(object sender, int mode)
		{
			// Mode 4 is data transfer, which DataTransferModeChange handles; it must not change
			// mChartMode.
			if (mode == 4) return;
			mChartMode = mode;
			// Comments belong to the line graph only: the histogram and correlation close them.
			if (mode != 1 && graphButtonPanel.LeftPanel == 1) LeftPanelChange(graphButtonPanel, 0);
			else graphButtonPanel.LeftPanel = graphButtonPanel.LeftPanel;
			LayoutGraph();
		}

		private void graphArea_Resize(object sender, EventArgs e)
		{
			LayoutGraph();
		}

		/// <summary>
		/// Mode 1: the comment timeline over the blood pressure and pulse charts, its days lined
		/// up with theirs; mode 2: the two histograms; mode 3: the correlation chart.
		/// </summary>
		private void LayoutGraph()
		{
			Size s = graphArea.ClientSize;
			// The timeline is two lines of the Arial8B font plus 4 pixels high; a font height of
			// 13 gives 30.
			int top = 2 * globalDefinition.Arial8B.Height + 4;
			// Offset and narrowed by the chart's y-axis width. For example, an area 800 wide with
			// a 50-pixel axis gives x = 50 and width = 750.
			commentSelector.SetBounds(bpChart.YAxisWidth, 0, s.Width - bpChart.YAxisWidth, top);
			// Blood pressure takes 3/5 of the height below the timeline and pulse takes the rest.
			// For example, height 530 with top 30 gives 300 and 200.
			bpChart.SetBounds(0, top, s.Width, (s.Height - top) * 3 / 5);
			pulseChart.SetBounds(0, bpChart.Bottom, s.Width, s.Height - bpChart.Bottom);
			sysHistogram.SetBounds(0, 0, s.Width / 2, s.Height);
			// The right half takes s.Width - s.Width / 2, so an odd width loses no pixel: a width
			// of 801 splits into 400 and 401.
			diaHistogram.SetBounds(s.Width / 2, 0, s.Width - s.Width / 2, s.Height);
			correlationChart.SetBounds(0, 0, s.Width, s.Height);
			commentSelector.Visible = bpChart.Visible = pulseChart.Visible = mChartMode == 1;
			sysHistogram.Visible = diaHistogram.Visible = mChartMode == 2;
			correlationChart.Visible = mChartMode == 3;
		}
		#endregion

		#region Left panel
		/// <summary>0 hides the left panel, 1 shows the comments, 2 the statistics, on the sender's page.</summary>
		private void LeftPanelChange(object sender, int panel)
		{
			// Any sender other than graphButtonPanel is treated as the table strip.
			Panel page = sender == graphButtonPanel ? graphPage : tablePage;
			if (sender == graphButtonPanel) graphButtonPanel.LeftPanel = panel;
			else tableButtonPanel.LeftPanel = panel;
			// The single leftPanel moves to whichever page asks for it; adding it to the new
			// page's Controls takes it off the old one.
			if (leftPanel.Parent != page)
			{
				page.Controls.Add(leftPanel);
				// Docked after the button strip, so it stands below it.
				page.Controls.SetChildIndex(leftPanel, 1);
			}
			// Panel 0 hides both inner parts as well as the panel itself.
			commentsPanel.Visible = panel == 1;
			statisticsLabel.Visible = panel == 2;
			leftPanel.Visible = panel != 0;
		}

		/// <summary>
		/// Shows the comments on the visible page, but not on the graph page outside mode 1.
		/// Nothing changes when the comments are already showing.
		/// </summary>
		private void OpenComments()
		{
			if (graphPage.Visible && graphButtonPanel.LeftPanel != 1 && mChartMode == 1) LeftPanelChange(graphButtonPanel, 1);
			if (tablePage.Visible && tableButtonPanel.LeftPanel != 1) LeftPanelChange(tableButtonPanel, 1);
		}
		#endregion

		#region Comments
		/// <summary>Reloads the patient's comments into the timeline and the table, selecting commentID.</summary>
		private void LoadComments(int commentID)
		{
			// Each control gets its own list from a separate GetComments call, built from the
			// store and ordered by beginDay.
			commentSelector.Comments = AppManager.commentManager.GetComments();
			tableContent.Comments = AppManager.commentManager.GetComments();
			// Selects by position in the timeline's list, not by ID. The first match returns,
			// which skips the clearing below.
			for (int i = 0; i < commentSelector.Comments.Count; i++)
			{
				if (((CommentMark)commentSelector.Comments[i]).comment.CommentID == commentID)
				{
					commentSelector.CurrentCommentIDChanged(i);
					return;
				}
			}
			// No match (such as ID 0 after a delete) clears the selection on both controls and
			// locks the box, so HasSelectedComment becomes false.
			commentSelector.SelectorStatus = CommentSelectorState.NotSelect;
			commentSelector.Invalidate();
			tableContent.CurrentSelectedCommentID = -1;
			tableContent.Invalidate();
			commentText.CommentText = "";
			commentText.ReadOnly = true;
		}

		/// <summary>
		/// True only while the box is writable (set in commentSelector_SelectComment) and the
		/// timeline holds at least one comment.
		/// </summary>
		private bool HasSelectedComment
		{
			get { return !commentText.ReadOnly && commentSelector.Comments.Count > 0; }
		}

		/// <summary>
		/// Every change writes the whole store to its file, then reloads the comments and selects c
		/// again, so the selection survives the reload.
		/// </summary>
		private void SaveComment(CommentRec c)
		{
			AppManager.commentManager.SaveComment(c);
			AppManager.dataManager.SaveDatabase();
			LoadComments(c.CommentID);
		}

		private void commentSelector_SelectComment(object sender, int index)
		{
			// The timeline's selected comment fills the box and unlocks it, and the table
			// highlights the same ID.
			CommentRec c = commentSelector.CommentRecOnPanel;
			commentText.CommentText = c.Comment;
			commentText.ReadOnly = false;
			tableContent.CurrentSelectedCommentID = c.CommentID;
			tableContent.Invalidate();
			OpenComments();
		}

		private void tableContent_SelectComment(object sender, int index)
		{
			// The table's index is passed on unchanged as a position in the timeline's list. Both
			// lists come from GetComments in the same beginDay order.
			commentSelector.CurrentCommentIDChanged(index);
		}

		private void commentSelector_CommentDurationChanged(object sender, int commentID, CommentRec comment)
		{
			SaveComment(comment);
		}

		private void commentText_CommentTextChanged(object sender, EventArgs e)
		{
			// Returns early when nothing is selected or the text matches the stored text. Filling
			// the box from a selection or a reload therefore does not save again.
			if (!HasSelectedComment) return;
			CommentRec c = commentSelector.CommentRecOnPanel;
			if (c.Comment == commentText.CommentText) return;
			c.Comment = commentText.CommentText;
			SaveComment(c);
		}

		private void degreeButton_Click(object sender, EventArgs e)
		{
			if (!HasSelectedComment) return;
			MLCommentDegreeSelector picker = new MLCommentDegreeSelector();
			// The picker's right edge lines up with the degree button: its left is the button's
			// right minus the background image width, at the button's top.
			picker.Location = new Point(degreeButton.Right - globalDefinition.CommentDegreeBackground.Width, degreeButton.Top);
			picker.CommentDegreeChanged += new ListSelectEventHandle(picker_CommentDegreeChanged);
			commentsPanel.Controls.Add(picker);
			picker.BringToFront();
		}

		private void picker_CommentDegreeChanged(object sender, int degree)
		{
			// The degree applies to whichever comment the timeline has selected when it is picked.
			CommentRec c = commentSelector.CommentRecOnPanel;
			c.Degree = degree;
			SaveComment(c);
		}

		/// <summary>Adds a comment on the last day shown.</summary>
		private void addButton_Click(object sender, EventArgs e)
		{
			AddComment(commentSelector.EndDay);
		}

		/// <summary>A double click on the timeline adds a comment on that day.</summary>
		private void commentSelector_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			AddComment(commentSelector.GetDatefromX(e.X));
		}

		private void AddComment(DateTime day)
		{
			if (AppManager.commentManager.CurrentPatientID == "") return;
			commentSelector.AddCommentMark(day);
			// Stores whatever CommentRecOnPanel returns once the mark has been added, and
			// reselects it by its ID.
			SaveComment(commentSelector.CommentRecOnPanel);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			if (!HasSelectedComment) return;
			// The ID is taken before the mark is removed. The row with that ID is then deleted,
			// the file is written and the comments are reloaded with nothing selected.
			int id = commentSelector.CommentRecOnPanel.CommentID;
			commentSelector.DeleteCommentMark();
			AppManager.commentManager.DeleteComment(id);
			AppManager.dataManager.SaveDatabase();
			LoadComments(0);
		}
		#endregion

		#region Table page
		private void tableContent_SendMaxYoffset(object sender, int maxOffset)
		{
			tableScroll.Enabled = maxOffset > 0;
			// Max with 1 keeps LargeChange positive while the content has no height.
			tableScroll.LargeChange = Math.Max(tableContent.Height, 1);
			tableScroll.SmallChange = tableContent.FieldHeight_Screen;
			// A scroll bar's highest reachable Value is Maximum - LargeChange + 1, so this lets
			// Value reach exactly maxOffset. For example, maxOffset 500 with LargeChange 300 gives
			// Maximum 799.
			tableScroll.Maximum = Math.Max(maxOffset, 0) + tableScroll.LargeChange - 1;
		}

		private void tableScroll_ValueChanged(object sender, EventArgs e)
		{
			tableContent.Offset = tableScroll.Value;
			tableContent.Invalidate();
		}
		#endregion
	}
}
