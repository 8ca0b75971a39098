using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BPAControl.Stubs;
using BriveRel;
using BriveRel.General;

namespace BPAControl
{
	/// <summary>
	/// Data transfer: the readings stored in the monitor go into the current patient.
	/// </summary>
	public partial class MainForm
	{
		/// <summary>Both button strips report data transfer as mode 4.</summary>
		private void DataTransferModeChange(object sender, int mode)
		{
			if (mode != 4) return;
			// The graph strip keeps mode 4 until a chart mode is set again.
			graphButtonPanel.GraphMode = mChartMode;
			graphButtonPanel.LeftPanel = graphButtonPanel.LeftPanel;
			PatientProfile patient = AppManager.patientManager.CurrentPatient;
			if (patient == null) return;
			ArrayList stored = new BPMonitor(Program.SettingPath("MonitorFile")).ReadStoredReadings();
			if (stored.Count == 0) return;

			DataDownloading progress = new DataDownloading();
			progress.PatientName = patient.Name;
			progress.PatientID = patient.ID;
			progress.TotalRec = stored.Count;
			progress.Location = new Point(Left + (Width - progress.Width) / 2, Top + (Height - progress.Height) / 2);
			progress.Show(this);

			DownloadReadings(patient.ID, stored, DateTime.Now);
			AppManager.dataManager.SaveDatabase();
			LoadPatient(patient.ID);
		}

		/// <summary>
		/// Stores the monitor's readings the patient does not have yet, with PP and MAP worked out,
		/// and logs the day of the transfer once; returns how many readings were new.
		/// </summary>
		public static int DownloadReadings(string ID, ArrayList stored, DateTime when)
		{
			int added = 0;
			foreach (MonitorReading r in stored)
			{
				MeasureRec m = new MeasureRec();
				m.recDt = r.Time;
				m.Sys = r.Sys;
				m.Dia = r.Dia;
				m.Pulse = r.Pulse;
				m.PP = r.Sys - r.Dia;
				m.MAP = r.Dia + (r.Sys - r.Dia) / 3;
				m.MAM = r.MAM;
				m.Arrhythmia = r.Arrhythmia;
				if (AppManager.dataManager.AddMeasureRec(ID, m)) added++;
			}
			foreach (DataTransferRec t in AppManager.dataManager.GetDataTransferLog(ID))
			{
				if (t.tranDate.Date == when.Date) return added;
			}
			DataTransferRec today = new DataTransferRec();
			today.tranDate = when;
			AppManager.dataManager.AddDataTransferRec(ID, today);
			return added;
		}
	}
}
