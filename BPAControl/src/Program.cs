using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using BriveRel;

namespace BPAControl
{
	public class Program
	{
		/// <summary>A setting of App.config; a relative path is taken from the program's folder.</summary>
		public static string SettingPath(string key)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key]);
		}

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			AppManager.Start(SettingPath("DataFile"));
			Application.Run(new MainForm());
		}
	}
}
