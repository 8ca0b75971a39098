/*
 * Tests the data transfer button, which reads readings from the monitor file at the MonitorFile
 * setting path into the selected patient's records and transfer log. Each test writes that file
 * first and deletes it in finally.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using BPAControl;
using BPAControl.Stubs;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class TransferTests
	{
		private static string MonitorFile { get { return Program.SettingPath("MonitorFile"); } }

		[Fact]
		public void DataTransferStoresTheMonitorsNewReadingsWithProgressAndTheDaysLog()
		{
			// Two readings follow a comment line, and the last is dated today, so the chart's end
			// date is checked against today.
			File.WriteAllText(MonitorFile, "# stored\n2026-12-06 08:00, 151, 95, 81, 0, 0\n" + DateTime.Today.ToString("yyyy-MM-dd") + " 07:30, 141, 89, 77, 1, 2\n");
			try
			{
				using (Program_ p = new Program_(PageTests.Store))
				{
					p.Select(1);
					((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick();
					PageTests.Press(p.Form.graphButtonPanel, "DataTransferbtn");
					DataDownloading progress = null;
					foreach (Form f in p.Form.OwnedForms) if (f is DataDownloading) progress = (DataDownloading)f;
					Assert.NotNull(progress);
					Assert.Equal(2, progress.TotalRec);
					Assert.Contains("Alice Smith", progress.Controls[1].Text);
					Assert.Equal(1, p.Form.graphButtonPanel.GraphMode);

					Assert.Equal(5, p.Form.bpChart.MeasureRecs.Count);
					MeasureRec added = ((MeasureRecMark)p.Form.tableContent.Measures[4]).mrec;
					// PP is 141 - 89 = 52, and MAP is 89 + 52 / 3, which integer division makes
					// 106.
					Assert.Equal(52, added.PP);
					Assert.Equal(89 + 52 / 3, added.MAP);
					Assert.Equal(2, added.Arrhythmia);
					Assert.Equal(DateTime.Today, p.Form.bpChart.EndDate);
					Assert.Equal(2, p.Form.tableContent.DownloadLog.Count);

					// A second transfer from the table page must add no records or log entries,
					// and the restart shows all five records were stored.
					PageTests.Press(p.Form.tableButtonPanel, "DataTransferbtn");
					Assert.Equal(5, p.Form.tableContent.Measures.Count);
					Assert.Equal(2, p.Form.tableContent.DownloadLog.Count);
					p.Restart();
					Assert.Equal(5, AppManager.dataManager.GetMeasureRecs("P001").Count);
				}
			}
			finally { File.Delete(MonitorFile); }
		}

		[Fact]
		public void AnEmptyMonitorDownloadsNothing()
		{
			// An empty monitor file gives no readings, so neither records nor a log entry are
			// stored.
			File.WriteAllText(MonitorFile, "");
			try
			{
				using (Program_ p = new Program_(PageTests.Store))
				{
					p.Select(2);
					PageTests.Press(p.Form.tableButtonPanel, "DataTransferbtn");
					Assert.Empty(AppManager.dataManager.GetMeasureRecs("P002"));
					Assert.Empty(AppManager.dataManager.GetDataTransferLog("P002"));
				}
			}
			finally { File.Delete(MonitorFile); }
		}
	}
}
