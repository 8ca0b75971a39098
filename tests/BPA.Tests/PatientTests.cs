/*
 * Program_ starts the real main window over a temporary store file and gives tests access to the
 * patient list and profile fields. The patient tests use it to select rows, edit fields and answer
 * the save and missing-field dialogs. They then restart over the same file to see what was kept.
 * Row 0 of the list is the new-entry row, followed by the stored patients.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BPAControl;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	/// <summary>The main window as the program starts it, over a store in a temporary file.</summary>
	public class Program_ : IDisposable
	{
		/// <summary>
		/// Each instance gets its own temporary file, overwritten with the given XML and deleted on
		/// Dispose.
		/// </summary>
		public readonly string File = Path.GetTempFileName();
		public MainForm Form;

		public Program_(string storeXml)
		{
			System.IO.File.WriteAllText(File, storeXml);
			// Restart can be called again later. It disposes the old window and starts AppManager
			// over the file again, so whatever was saved is read back.
			Restart();
		}

		public void Restart()
		{
			if (Form != null) Form.Dispose();
			// The store is started over the file before the new window is created.
			AppManager.Start(File);
			Form = new MainForm();
			Form.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// Depth-first search in Controls order. It returns the first control of type T anywhere
		/// below root, or null when there is none.
		/// </summary>
		public static T Find<T>(Control root) where T : Control
		{
			foreach (Control c in root.Controls)
			{
				if (c is T) return (T)c;
				T inner = Find<T>(c);
				if (inner != null) return inner;
			}
			return null;
		}

		public ListBox PatientList { get { return Find<ListBox>(Find<PatientSelectorPanel>(Form.patientPage)); } }

		/// <summary>
		/// As the tests use them, the field indexes are 0 ID, 1 name, 2 birthday, 3 gender, 4
		/// height and 5 weight.
		/// </summary>
		public MLTextButtonBox Field(int i) { return (MLTextButtonBox)Find<PatientPanel>(Form.patientPage).Controls[i]; }

		/// <summary>
		/// DoEvents lets the selection's handlers run before the caller goes on.
		/// </summary>
		public void Select(int row) { PatientList.SelectedIndex = row; Application.DoEvents(); }

		public void Dispose()
		{
			Form.Dispose();
			System.IO.File.Delete(File);
		}

		/// <summary>
		/// Two patients; the second carries the ID that TheDemoIDOpensLocked expects to open
		/// read-only.
		/// </summary>
		public const string TwoPatients = @"<BPAData>
  <Patient><ID>P001</ID><Name>Alice Smith</Name><Birthday>1960-03-04T00:00:00</Birthday><Gender>female</Gender><Height>165</Height><Weight>62</Weight></Patient>
  <Patient><ID>A12345678990</ID><Name>Demo</Name><Birthday>1955-07-21T00:00:00</Birthday><Gender>male</Gender><Height>178</Height><Weight>85</Weight></Patient>
</BPAData>";
	}

	public class PatientTests
	{
		[Fact]
		public void StartOpensOnThePatientTabAndOpensGraphAndTableOnlyForASelectedPatient()
		{
			using (Program_ p = new Program_(Program_.TwoPatients))
			{
				Assert.True(p.Form.patientPage.Visible);
				Assert.False(p.Form.northPanel.GraphBtnEnable);
				// Two stored patients plus the new-entry row.
				Assert.Equal(3, p.PatientList.Items.Count);
				p.Select(1);
				Assert.Equal("Alice Smith", p.Field(1).text);
				// The birthday shows as year/month/day with slashes.
				Assert.Equal("1960/03/04", p.Field(2).text);
				Assert.True(p.Form.northPanel.GraphBtnEnable);
				Assert.True(p.Form.northPanel.TableBtnEnable);
				Assert.Equal(ButtonState.Normal, p.Form.graphButtonPanel.DataTransferButtonState);
				((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick();
				Assert.True(p.Form.graphPage.Visible);
				Assert.False(p.Form.patientPage.Visible);
				((MLPushButton)p.Form.northPanel.Controls[6]).PerformClick();
				Assert.True(p.Form.tablePage.Visible);
				((MLPushButton)p.Form.northPanel.Controls[4]).PerformClick();
				Assert.True(p.Form.patientPage.Visible);
				// Pressing below the last item clears the selection, which empties the fields and
				// disables the graph button.
				Ui.Mouse(p.PatientList, "OnMouseDown", 5, p.PatientList.Height - 5);
				Assert.Equal(-1, p.PatientList.SelectedIndex);
				Assert.False(p.Form.northPanel.GraphBtnEnable);
				Assert.Equal("", p.Field(1).text);
				p.Select(0);
				// The new-entry row enables neither the graph nor the table.
				Assert.False(p.Form.northPanel.TableBtnEnable);
				foreach (Control strip in new Control[] { p.Form.graphButtonPanel, p.Form.tableButtonPanel })
				{
					bool resized = false;
					strip.Resize += delegate { resized = true; };
					// Both button strips must raise Resize when their width changes.
					strip.Width += 10;
					Assert.True(resized, strip.GetType().Name);
				}
			}
		}

		[Fact]
		public void NewPatientIsSavedOnYesAndSurvivesARestart()
		{
			// the store the program ships: the new-entry row and the demo patient
			string shipped = System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bpadata.xml"));
			using (Program_ p = new Program_(shipped))
			{
				// The shipped store holds the new-entry row and one demo patient.
				Assert.Equal(2, p.PatientList.Items.Count);
				p.Select(0);
				Assert.False(p.Field(0).ReadOnly);
				p.Field(0).text = "P777";
				p.Field(1).text = "Carol King";
				p.Field(4).text = "170";
				// Leaving the new entry with Yes saves it; the list then grows to three rows and
				// shows the selected demo patient.
				Assert.True(Ui.Answer(DialogResult.Yes, () => p.Select(1)));
				Assert.Equal(3, p.PatientList.Items.Count);
				Assert.Equal("A12345678990", p.Field(0).text);
				p.Restart();
				Assert.Equal(3, p.PatientList.Items.Count);
				p.Select(2);
				Assert.Equal("P777", p.Field(0).text);
				Assert.Equal("170", p.Field(4).text);
				// Once the patient is saved, the ID can no longer be edited.
				Assert.True(p.Field(0).ReadOnly);
			}
		}

		[Fact]
		public void NewPatientWithoutANameShowsTheNecessaryFieldDialogAndSavesNothing()
		{
			using (Program_ p = new Program_(Program_.TwoPatients))
			{
				p.Select(0);
				p.Field(0).text = "P778";
				Ui.Answer(DialogResult.OK, () => p.Select(1));
				// Without a name, the missing-field dialog keeps the new-entry row selected. No
				// patient becomes current and nothing is added, but the typed ID is kept.
				Assert.Equal(0, p.PatientList.SelectedIndex);
				Assert.Equal("", AppManager.systemManager.CurrentID);
				Assert.Equal(3, p.PatientList.Items.Count);
				Assert.Equal("P778", p.Field(0).text);
				p.Field(1).text = "Dan Brown";
				Ui.Answer(DialogResult.Yes, () => p.Select(1));
				Assert.Equal(4, p.PatientList.Items.Count);
				Assert.Equal(1, p.PatientList.SelectedIndex);
			}
		}

		[Fact]
		public void EditedProfileIsSavedOnYesAndDroppedOnNo()
		{
			using (Program_ p = new Program_(Program_.TwoPatients))
			{
				p.Select(1);
				p.Field(1).text = "Alice Brown";
				// Answering No drops the edit, so reselecting shows the stored name.
				Ui.Answer(DialogResult.No, () => p.Select(2));
				p.Select(1);
				Assert.Equal("Alice Smith", p.Field(1).text);
				p.Field(1).text = "Alice Brown";
				Ui.Answer(DialogResult.Yes, () => p.Select(2));
				p.Restart();
				p.Select(1);
				Assert.Equal("Alice Brown", p.Field(1).text);
				p.Field(5).text = "64";
				// Leaving through the graph button also asks, and Yes saves the weight before the
				// graph page opens.
				Ui.Answer(DialogResult.Yes, () => ((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick());
				Assert.True(p.Form.graphPage.Visible);
				((MLPushButton)p.Form.northPanel.Controls[4]).PerformClick();
				Assert.False(Ui.Answer(DialogResult.No, () => p.Select(2)));
				p.Restart();
				p.Select(1);
				Assert.Equal("64", p.Field(5).text);
			}
		}

		[Fact]
		public void LeavingThePatientTabOrThePatientWithAnIncompleteEditStaysOnIt()
		{
			using (Program_ p = new Program_(Program_.TwoPatients))
			{
				p.Select(1);
				p.Field(1).text = "";
				// With the name cleared, leaving the tab is refused and the patient tab stays
				// current.
				Ui.Answer(DialogResult.OK, () => ((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick());
				Assert.True(p.Form.patientPage.Visible);
				Assert.Equal(BriveRel.General.TabPage.PatientTab, p.Form.northPanel.TabPageNo);
				// Leaving the patient is refused as well. The same patient stays current and
				// selected, and the empty name stays editable.
				Ui.Answer(DialogResult.OK, () => p.Select(2));
				Assert.Equal("P001", AppManager.systemManager.CurrentID);
				Assert.Equal(1, p.PatientList.SelectedIndex);
				Assert.False(p.Field(1).ReadOnly);
				Assert.Equal("", p.Field(1).text);
			}
		}

		[Fact]
		public void TheDemoIDOpensLocked()
		{
			using (Program_ p = new Program_(Program_.TwoPatients))
			{
				// The demo patient's name is read-only, while an ordinary stored patient has only
				// its ID locked.
				p.Select(2);
				Assert.True(p.Field(1).ReadOnly);
				p.Select(1);
				Assert.False(p.Field(1).ReadOnly);
				Assert.True(p.Field(0).ReadOnly);
			}
		}
	}
}
