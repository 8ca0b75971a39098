using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// The patient list. Row 0 starts a new entry and the other rows are the patients in Names.
	/// Choosing a row raises PatientIDChange with its patient's ID ("" for the new-entry row);
	/// a click below the rows clears the choice and raises NoPatientSelected. While
	/// SuspendPatientChange is set, the choice goes back, once the handlers have run, to the row
	/// it was on or the one they chose through SelectIndex.
	/// </summary>
	public class PatientSelectorPanel : UserControl
	{
		private ListBox listBox1;
		private ArrayList mNames = new ArrayList();
		private bool mOnAddNewpatient;
		private bool mSuspendPatientChange;
		private bool mSilent;
		private int mLastIndex = -1;

		public event PatientChangeEventHandle PatientIDChange;
		public event EventHandler NoPatientSelected;

		public PatientSelectorPanel()
		{
			listBox1 = new ListBox();
			listBox1.Dock = DockStyle.Fill;
			listBox1.BorderStyle = BorderStyle.None;
			listBox1.Font = globalDefinition.Arial9N;
			listBox1.IntegralHeight = false;
			listBox1.SelectedIndexChanged += new EventHandler(listBox1_SelectedIndexChanged);
			listBox1.MouseDown += new MouseEventHandler(listBox1_MouseDown);
			Controls.Add(listBox1);
			FillList();
		}

		/// <summary>The patients shown, as PatientProfile; setting it clears the choice.</summary>
		public ArrayList Names
		{
			get { return mNames; }
			set { mNames = value == null ? new ArrayList() : value; FillList(); }
		}

		public bool OnAddNewpatient
		{
			get { return mOnAddNewpatient; }
			set { mOnAddNewpatient = value; }
		}

		public bool SuspendPatientChange
		{
			get { return mSuspendPatientChange; }
			set { mSuspendPatientChange = value; }
		}

		/// <summary>True while a row is chosen; false clears the choice without an event.</summary>
		public bool hasSelected
		{
			get { return listBox1.SelectedIndex >= 0; }
			set { if (!value) SelectIndex = -1; }
		}

		/// <summary>The chosen row; setting it raises no event.</summary>
		public int SelectIndex
		{
			get { return listBox1.SelectedIndex; }
			set
			{
				mSilent = true;
				listBox1.SelectedIndex = value < listBox1.Items.Count ? value : -1;
				mLastIndex = listBox1.SelectedIndex;
				mSilent = false;
			}
		}

		public int GetListIndexByID(string ID)
		{
			for (int i = 0; i < mNames.Count; i++) if (((PatientProfile)mNames[i]).ID == ID) return i + 1;
			return -1;
		}

		public int GetListIndexByName(string Name)
		{
			for (int i = 0; i < mNames.Count; i++) if (((PatientProfile)mNames[i]).Name == Name) return i + 1;
			return -1;
		}

		private void FillList()
		{
			mSilent = true;
			listBox1.Items.Clear();
			listBox1.Items.Add(globalDefinition.pat_NewPatient);
			foreach (PatientProfile p in mNames) listBox1.Items.Add(p.Name + " (" + p.ID + ")");
			mLastIndex = -1;
			mSilent = false;
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mSilent || listBox1.SelectedIndex < 0) return;
			int index = listBox1.SelectedIndex;
			string ID = index == 0 ? "" : ((PatientProfile)mNames[index - 1]).ID;
			if (PatientIDChange != null) PatientIDChange(this, ID);
			// A handler's own SelectIndex moves mLastIndex, and a suspended change returns there.
			if (mSuspendPatientChange) SelectIndex = mLastIndex;
			else mLastIndex = listBox1.SelectedIndex;
		}

		private void listBox1_MouseDown(object sender, MouseEventArgs e)
		{
			if (listBox1.IndexFromPoint(e.X, e.Y) != ListBox.NoMatches) return;
			SelectIndex = -1;
			if (NoPatientSelected != null) NoPatientSelected(this, EventArgs.Empty);
		}
	}
}
