using System;
using System.Collections;
using System.Data;
using System.IO;
using BriveRel.General;

namespace BriveRel.Base
{
	/// <summary>
	/// The store: patients, their readings, comments and transfer log in one XML file, read when
	/// the manager is made and written by SaveDatabase.
	/// </summary>
	public class DataManager
	{
		private string mFile;
		public readonly DataSet Data = new DataSet("BPAData");

		public DataManager(string file)
		{
			mFile = file;
			AddTable("Patient", "ID", typeof(string), "Name", typeof(string), "Birthday", typeof(DateTime),
				"Gender", typeof(string), "Height", typeof(double), "Weight", typeof(double));
			AddTable("Measure", "PatientID", typeof(string), "recDt", typeof(DateTime), "Sys", typeof(int), "Dia", typeof(int),
				"Pulse", typeof(int), "PP", typeof(int), "MAP", typeof(int), "MAM", typeof(int), "Arrhythmia", typeof(int));
			AddTable("Comment", "PatientID", typeof(string), "CommentID", typeof(int), "Degree", typeof(int),
				"beginDay", typeof(DateTime), "endDay", typeof(DateTime), "Comment", typeof(string));
			AddTable("Transfer", "PatientID", typeof(string), "tranDate", typeof(DateTime));
			if (File.Exists(mFile)) Data.ReadXml(mFile, XmlReadMode.IgnoreSchema);
		}

		private void AddTable(string name, params object[] columns)
		{
			DataTable t = Data.Tables.Add(name);
			for (int i = 0; i < columns.Length; i += 2) t.Columns.Add((string)columns[i], (Type)columns[i + 1]);
		}

		public void SaveDatabase()
		{
			Data.WriteXml(mFile);
		}

		/// <summary>The rows of table that belong to the patient, in the order sort names.</summary>
		public DataRow[] Rows(string table, string patientID, string sort)
		{
			DataTable t = Data.Tables[table];
			DataRow[] all = t.Select("", sort);
			ArrayList mine = new ArrayList();
			foreach (DataRow r in all) if ((string)r["PatientID"] == patientID) mine.Add(r);
			return (DataRow[])mine.ToArray(typeof(DataRow));
		}

		/// <summary>The patient's readings by date, as marks for the charts and the table.</summary>
		public ArrayList GetMeasureRecs(string patientID)
		{
			ArrayList list = new ArrayList();
			foreach (DataRow r in Rows("Measure", patientID, "recDt"))
			{
				MeasureRecMark m = new MeasureRecMark();
				m.mrec.recDt = (DateTime)r["recDt"];
				m.mrec.Sys = (int)r["Sys"];
				m.mrec.Dia = (int)r["Dia"];
				m.mrec.Pulse = (int)r["Pulse"];
				m.mrec.PP = (int)r["PP"];
				m.mrec.MAP = (int)r["MAP"];
				m.mrec.MAM = (int)r["MAM"];
				m.mrec.Arrhythmia = (int)r["Arrhythmia"];
				list.Add(m);
			}
			return list;
		}

		/// <summary>Adds a reading unless the patient has one at the same time; true when added.</summary>
		public bool AddMeasureRec(string patientID, MeasureRec m)
		{
			foreach (DataRow r in Rows("Measure", patientID, "recDt"))
			{
				if ((DateTime)r["recDt"] == m.recDt) return false;
			}
			Data.Tables["Measure"].Rows.Add(patientID, m.recDt, m.Sys, m.Dia, m.Pulse, m.PP, m.MAP, m.MAM, m.Arrhythmia);
			return true;
		}

		public ArrayList GetDataTransferLog(string patientID)
		{
			ArrayList list = new ArrayList();
			foreach (DataRow r in Rows("Transfer", patientID, "tranDate"))
			{
				DataTransferRec t = new DataTransferRec();
				t.tranDate = (DateTime)r["tranDate"];
				list.Add(t);
			}
			return list;
		}

		public void AddDataTransferRec(string patientID, DataTransferRec t)
		{
			Data.Tables["Transfer"].Rows.Add(patientID, t.tranDate);
		}
	}
}
