// STAND-IN: the blood-pressure monitor is a device that is not on these machines. This plain
// stand-in hands the program the readings "stored in the monitor" from a text file (the
// MonitorFile setting of App.config), one reading a line:
//     yyyy-MM-dd HH:mm, systolic, diastolic, pulse, MAM flag, arrhythmia code
// Blank lines and lines starting with # are passed over; an absent file holds no readings.
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace BPAControl.Stubs
{
	public struct MonitorReading
	{
		public DateTime Time;
		public int Sys;
		public int Dia;
		public int Pulse;
		public int MAM;
		public int Arrhythmia;
	}

	public class BPMonitor
	{
		private readonly string mFile;

		public BPMonitor(string file)
		{
			mFile = file;
		}

		/// <summary>The readings stored in the monitor, as MonitorReading.</summary>
		public ArrayList ReadStoredReadings()
		{
			ArrayList readings = new ArrayList();
			if (!File.Exists(mFile)) return readings;
			foreach (string line in File.ReadAllLines(mFile))
			{
				string text = line.Trim();
				if (text == "" || text.StartsWith("#")) continue;
				string[] f = text.Split(',');
				MonitorReading r = new MonitorReading();
				r.Time = DateTime.ParseExact(f[0].Trim(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				r.Sys = int.Parse(f[1]);
				r.Dia = int.Parse(f[2]);
				r.Pulse = int.Parse(f[3]);
				r.MAM = int.Parse(f[4]);
				r.Arrhythmia = int.Parse(f[5]);
				readings.Add(r);
			}
			return readings;
		}
	}
}
