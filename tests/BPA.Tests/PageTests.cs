/*
 * Runs the whole main window over the Store data written to a file. After a patient is selected,
 * the graph and table pages are opened through the north panel and the graph strip buttons. The
 * tests check what the charts, histograms, statistics, comment timeline and table received.
 * Several tests restart over the same file to prove that comment edits were written back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BPAControl;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class PageTests
	{
		/// <summary>
		/// The first patient has four readings, two of them on the first day, a comment over the
		/// second to fourth day, and a transfer on the last reading's day. The second patient has
		/// no readings.
		/// </summary>
		public const string Store = @"<BPAData>
  <Patient><ID>P001</ID><Name>Alice Smith</Name><Birthday>1960-03-04T00:00:00</Birthday><Gender>female</Gender><Height>165</Height><Weight>62</Weight></Patient>
  <Patient><ID>P002</ID><Name>Bob Jones</Name><Birthday>1955-07-21T00:00:00</Birthday><Gender>male</Gender><Height>178</Height><Weight>85</Weight></Patient>
  <Measure><PatientID>P001</PatientID><recDt>2026-12-01T08:00:00</recDt><Sys>132</Sys><Dia>84</Dia><Pulse>70</Pulse><PP>48</PP><MAP>100</MAP><MAM>0</MAM><Arrhythmia>0</Arrhythmia></Measure>
  <Measure><PatientID>P001</PatientID><recDt>2026-12-01T20:00:00</recDt><Sys>140</Sys><Dia>90</Dia><Pulse>75</Pulse><PP>50</PP><MAP>106</MAP><MAM>1</MAM><Arrhythmia>2</Arrhythmia></Measure>
  <Measure><PatientID>P001</PatientID><recDt>2026-12-03T08:00:00</recDt><Sys>128</Sys><Dia>80</Dia><Pulse>68</Pulse><PP>48</PP><MAP>96</MAP><MAM>0</MAM><Arrhythmia>0</Arrhythmia></Measure>
  <Measure><PatientID>P001</PatientID><recDt>2026-12-06T08:00:00</recDt><Sys>151</Sys><Dia>95</Dia><Pulse>81</Pulse><PP>56</PP><MAP>113</MAP><MAM>0</MAM><Arrhythmia>0</Arrhythmia></Measure>
  <Comment><PatientID>P001</PatientID><CommentID>1</CommentID><Degree>2</Degree><beginDay>2026-12-02T00:00:00</beginDay><endDay>2026-12-04T00:00:00</endDay><Comment>New medication</Comment></Comment>
  <Transfer><PatientID>P001</PatientID><tranDate>2026-12-06T09:00:00</tranDate></Transfer>
</BPAData>";

		/// <summary>
		/// Strip buttons are found by control name and may be either of two button kinds. DoEvents
		/// lets the resulting layout run before the test reads state.
		/// </summary>
		public static void Press(Control buttonPanel, string button)
		{
			Control b = buttonPanel.Controls[button];
			if (b is MLPushButton) ((MLPushButton)b).PerformClick();
			else ((MLRoundButton)b).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Row 1 is the first patient in Store and row 2 the second, since row 0 of the list is the
		/// new-entry row.
		/// </summary>
		private static Program_ OnGraph(int patientRow)
		{
			Program_ p = new Program_(Store);
			ToGraph(p, patientRow);
			return p;
		}

		private static void ToGraph(Program_ p, int patientRow)
		{
			// The graph button is enabled only for a selected patient, so selection comes first.
			// As the tests use it, the north panel's sixth control opens the graph, the seventh
			// the table and the fifth the patient tab.
			p.Select(patientRow);
			((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick();
			Application.DoEvents();
		}

		[Fact]
		public void GraphShowsThePatientsDaysWithLimitsAndSwitchesToHistogramAndCorrelation()
		{
			using (Program_ p = OnGraph(1))
			{
				MainForm f = p.Form;
				// The chart range runs from the first to the last reading's day, gap days
				// included.
				Assert.Equal(4, f.bpChart.MeasureRecs.Count);
				Assert.Equal(new DateTime(2026, 12, 1), f.bpChart.BeginDate);
				Assert.Equal(new DateTime(2026, 12, 6), f.pulseChart.EndDate);
				Assert.Equal(135, f.bpChart.SysStandard);
				Assert.Equal(85, f.bpChart.DiaStandard);
				Assert.Single(f.bpChart.DataTransferLog);
				Assert.True(f.bpChart.Visible && f.pulseChart.Visible && f.commentSelector.Visible);
				f.bpChart.Refresh();
				MeasureRecMark last = (MeasureRecMark)f.bpChart.MeasureRecs[3];
				// The fourth reading is 151/95, and pointing at its systolic point shows that
				// reading's tooltip.
				Ui.Mouse(f.bpChart, "OnMouseMove", last.RC.X + 4, last.RC.Y + 4);
				Assert.Contains("Sys: 151", ((MLTooltip)f.bpChart.Controls[0]).tipText);

				Press(f.graphButtonPanel, "Histogrambtn");
				Assert.True(f.sysHistogram.Visible && f.diaHistogram.Visible);
				Assert.False(f.bpChart.Visible);
				Assert.Equal(GraphType.Histogram, AppManager.CurrentGraphType);
				Press(f.graphButtonPanel, "Correlationbtn");
				Assert.True(f.correlationChart.Visible);
				Assert.Equal(4, f.correlationChart.MeasureRecs.Count);
				Assert.False(f.sysHistogram.Visible);
				Press(f.graphButtonPanel, "Graphbtn");
				Assert.True(f.bpChart.Visible);
			}
		}

		[Fact]
		public void HistogramsCountReadingsIn10mmHgBands()
		{
			using (Program_ p = OnGraph(1))
			{
				int[] sys = p.Form.sysHistogram.StatData, dia = p.Form.diaHistogram.StatData;
				// Each value is counted in band value / 10. Systolics 132, 140, 128 and 151 fall
				// in bands 13, 14, 12 and 15; diastolics 84, 90, 80 and 95 fall two each in bands
				// 8 and 9.
				Assert.Equal(new int[] { 1, 1, 1, 1 }, new int[] { sys[12], sys[13], sys[14], sys[15] });
				Assert.Equal(2, dia[8]); Assert.Equal(2, dia[9]);
				Assert.Equal(4, p.Form.sysHistogram.Population);
				// Here the largest diastolic share is 2 of 4 readings, for which the axis is
				// expected to end at 70.
				Assert.Equal(70, p.Form.diaHistogram.XLabelMax);
			}
		}

		[Fact]
		public void StatisticsPanelShowsCountAndAverages()
		{
			using (Program_ p = OnGraph(1))
			{
				Press(p.Form.graphButtonPanel, "Statisticsbtn");
				Assert.True(p.Form.statisticsLabel.Visible && p.Form.leftPanel.Visible);
				Assert.Contains("Readings: 4", p.Form.statisticsLabel.Text);
				// Averages are shown to one place: 551/4 = 137.75, 349/4 = 87.25 and 294/4 = 73.5.
				Assert.Contains("systolic: 137.8", p.Form.statisticsLabel.Text);
				Assert.Contains("diastolic: 87.3", p.Form.statisticsLabel.Text);
				Assert.Contains("pulse: 73.5", p.Form.statisticsLabel.Text);
				// The Statistics button toggles the left panel, so a second press hides it.
				Press(p.Form.graphButtonPanel, "Statisticsbtn");
				Assert.False(p.Form.leftPanel.Visible);
			}
		}

		[Fact]
		public void CommentsAreSelectedEditedDraggedAddedAndDeletedAndKept()
		{
			using (Program_ p = OnGraph(1))
			{
				MainForm f = p.Form;
				MLCommentSelector s = f.commentSelector;
				s.Refresh();
				CommentMark m = (CommentMark)s.Comments[0];
				// Clicking 20 pixels inside the comment's bar selects it and fills the comment
				// panel.
				Ui.Click(s, m.leftRC.X + 20, 5);
				Assert.True(f.commentsPanel.Visible);
				Assert.Equal("New medication", f.commentText.CommentText);

				f.commentText.CommentText = "Dose doubled";
				// The edited text is handed back only on losing focus, so this call is needed for
				// the new text to be kept.
				Ui.Call(f.commentText.Controls[0], "OnLostFocus", EventArgs.Empty);
				f.degreeButton.PerformClick();
				MLCommentDegreeSelector picker = Program_.Find<MLCommentDegreeSelector>(f.commentsPanel);
				Ui.Paint(picker);
				// The third 24-pixel band sets degree 3.
				Ui.Mouse(picker, "OnMouseDown", 5, 2 * 24 + 5);
				s.Refresh();
				m = (CommentMark)s.Comments[0];
				// Dragging the right end to near the control's right edge makes the comment end on
				// the last shown day.
				Ui.Drag(s, m.rightRC.X + 2, s.Width - 5, 5);
				// Restart reloads from the file, so the checks below see only what was saved.
				p.Restart();
				ToGraph(p, 1);
				Press(p.Form.graphButtonPanel, "Commentsbtn");
				CommentRec c = ((CommentMark)p.Form.commentSelector.Comments[0]).comment;
				Assert.Equal("Dose doubled", c.Comment);
				Assert.Equal(3, c.Degree);
				Assert.Equal(new DateTime(2026, 12, 6), c.endDay);

				// Adding goes through the panel button with the add caption. The new comment
				// appears in both the timeline and the table and begins on the last shown day.
				foreach (Control b in p.Form.commentsPanel.Controls) if (b.Text == globalDefinition.cmt_btnAdd) ((Button)b).PerformClick();
				Assert.Equal(2, p.Form.commentSelector.Comments.Count);
				Assert.Equal(2, p.Form.tableContent.Comments.Count);
				Assert.Equal(new DateTime(2026, 12, 6), p.Form.commentSelector.CommentRecOnPanel.beginDay);
				// Selecting index 0 makes the original comment current, so the delete below
				// removes it and leaves the added comment, ID 2.
				p.Form.commentSelector.CurrentCommentIDChanged(0);
				foreach (Control b in p.Form.commentsPanel.Controls) if (b.Text == globalDefinition.cmt_btnDelete) ((Button)b).PerformClick();
				p.Restart();
				p.Select(1);
				Assert.Single(p.Form.commentSelector.Comments);
				Assert.Equal(2, ((CommentMark)p.Form.commentSelector.Comments[0]).comment.CommentID);
			}
		}

		[Fact]
		public void TableListsTheDaysAndItsMarkerSelectsTheComment()
		{
			using (Program_ p = new Program_(Store))
			{
				p.Select(1);
				MainForm f = p.Form;
				((MLPushButton)f.northPanel.Controls[6]).PerformClick();
				Application.DoEvents();
				Assert.Equal(4, f.tableContent.Measures.Count);
				f.tableContent.Refresh();
				// All rows fit at the window's starting size, so scrolling is off until the window
				// is shrunk to leave the table about 50 pixels high.
				Assert.False(f.tableScroll.Enabled);
				CommentMark m = (CommentMark)f.tableContent.Comments[0];
				Ui.Mouse(f.tableContent, "OnMouseDown", m.leftRC.X + 2, m.leftRC.Y + 2);
				Assert.Equal("New medication", f.commentText.CommentText);
				Assert.True(f.commentsPanel.Visible);
				Assert.Equal(1, f.tableButtonPanel.LeftPanel);

				f.ClientSize = new System.Drawing.Size(f.ClientSize.Width, f.ClientSize.Height - f.tableContent.Height + 50);
				f.tableContent.Refresh();
				Assert.True(f.tableScroll.Enabled);
				// In WinForms the largest value a user can scroll to is Maximum - LargeChange + 1;
				// at that value the offset must equal the content height less the visible height.
				f.tableScroll.Value = f.tableScroll.Maximum - f.tableScroll.LargeChange + 1;
				// four readings and the commented 2nd and 4th, 20 pixels a row
				Assert.Equal(6 * 20 - f.tableContent.Height, f.tableContent.Offset);
			}
		}

		[Fact]
		public void APatientWithoutReadingsShowsNoDataAndTodaysDate()
		{
			using (Program_ p = OnGraph(2))
			{
				MainForm f = p.Form;
				Assert.Empty(f.bpChart.MeasureRecs);
				// With no readings, the range falls back to today.
				Assert.Equal(DateTime.Today, f.bpChart.BeginDate);
				Assert.False(f.sysHistogram.HasData);
				Assert.Empty(f.correlationChart.MeasureRecs);
				Assert.Empty(f.tableContent.Measures);
				Assert.Contains("Readings: 0", f.statisticsLabel.Text);
			}
		}
	}
}
