using System;
using System.Collections;
using System.Data;
using BriveRel.General;

namespace BriveRel.Base
{
	/// <summary>
	/// Keeps the stored patients, the current one, the profile being entered and the patient
	/// page's state. ID and name are the necessary fields of a profile.
	/// </summary>
	public class PatientManager
	{
		public PatientProfile CurrentPatient;
		public PatientProfile OnEditPatient = new PatientProfile();
		public PatientManagerState patientState = PatientManagerState.BROWSING;

		private DataTable Patients
		{
			get { return AppManager.dataManager.Data.Tables["Patient"]; }
		}

		public PatientProfile EmptyPatient()
		{
			return new PatientProfile();
		}

		public ArrayList GetAllUser()
		{
			ArrayList list = new ArrayList();
			foreach (DataRow r in Patients.Rows) list.Add(ToProfile(r));
			return list;
		}

		private static PatientProfile ToProfile(DataRow r)
		{
			PatientProfile p = new PatientProfile();
			p.ID = (string)r["ID"];
			p.Name = (string)r["Name"];
			if (r["Birthday"] != DBNull.Value) p.Birthday = (DateTime)r["Birthday"];
			if (r["Gender"] != DBNull.Value) p.Gender = (string)r["Gender"];
			if (r["Height"] != DBNull.Value) p.Height = (double)r["Height"];
			if (r["Weight"] != DBNull.Value) p.Weight = (double)r["Weight"];
			return p;
		}

		private static void ToRow(PatientProfile p, DataRow r)
		{
			r["ID"] = p.ID;
			r["Name"] = p.Name;
			r["Birthday"] = p.Birthday;
			r["Gender"] = p.Gender;
			r["Height"] = p.Height;
			r["Weight"] = p.Weight;
		}

		private DataRow FindRow(string ID)
		{
			foreach (DataRow r in Patients.Rows) if ((string)r["ID"] == ID) return r;
			return null;
		}

		public bool IsSamePatientProfile(PatientProfile a, PatientProfile b)
		{
			if (a == null || b == null) return a == b;
			return a.ID == b.ID && a.Name == b.Name && a.Birthday.Date == b.Birthday.Date && a.Gender == b.Gender
				&& a.Height == b.Height && a.Weight == b.Weight;
		}

		public bool ValidatePatientProfile(PatientProfile p)
		{
			return p != null && p.ID.Trim() != "" && p.Name.Trim() != "";
		}

		/// <summary>Stores a new patient; the next new entry starts from an empty profile.</summary>
		public void SavePatientProfile(PatientProfile p)
		{
			DataRow r = Patients.NewRow();
			ToRow(p, r);
			Patients.Rows.Add(r);
			OnEditPatient = EmptyPatient();
		}

		/// <summary>Rewrites the stored patient, and the current one when it is that patient.</summary>
		public void UpdatePatientProfile(PatientProfile p)
		{
			DataRow r = FindRow(p.ID);
			if (r == null) return;
			ToRow(p, r);
			if (CurrentPatient != null && CurrentPatient.ID == p.ID) CurrentPatient = ToProfile(r);
		}

		public void setCurrentPatientByID(string ID)
		{
			DataRow r = FindRow(ID);
			CurrentPatient = r == null ? null : ToProfile(r);
		}
	}
}
