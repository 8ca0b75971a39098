/*
 * Builds the main window from three pages that fill the same area under the header tabs: the
 * patient page, and two panels that each put a button strip over their content. Only the page
 * matching the header's TabPageNo is visible. The graph and table tabs and both data-transfer
 * buttons are enabled only while a patient is current. Both button strips share LeftPanelChange
 * and DataTransferModeChange, and printing is set up last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;
using TabPage = BriveRel.General.TabPage;

namespace BPAControl
{
	/// <summary>
	/// The main window: the header tabs over the patient, graph and table pages.
	/// </summary>
	public partial class MainForm : Form
	{
		public NorthPanel northPanel;
		public PatientPage patientPage;
		public Panel graphPage;
		public Panel tablePage;
		public GraphButtonPanel graphButtonPanel;
		public TableButtonPanel tableButtonPanel;

		public MainForm()
		{
			Text = "Blood pressure review";
			ClientSize = new Size(880, 620);
			BackColor = globalDefinition.SuperSkinBlue;

			graphButtonPanel = new GraphButtonPanel();
			graphButtonPanel.Dock = DockStyle.Top;
			graphButtonPanel.GraphMode = 1;
			graphButtonPanel.LeftPanelChange += new SelectEventHandle(LeftPanelChange);
			graphButtonPanel.GraphModeChange += new SelectEventHandle(graphButtonPanel_GraphModeChange);
			// Both handlers run on every mode change, and DataTransferModeChange ignores every
			// mode except 4.
			graphButtonPanel.GraphModeChange += new SelectEventHandle(DataTransferModeChange);
			graphPage = NewPage(graphButtonPanel, BuildGraphArea());

			tableButtonPanel = new TableButtonPanel();
			tableButtonPanel.Dock = DockStyle.Top;
			tableButtonPanel.LeftPanelChange += new SelectEventHandle(LeftPanelChange);
			tableButtonPanel.GraphModeChange += new SelectEventHandle(DataTransferModeChange);
			tablePage = NewPage(tableButtonPanel, BuildTableArea());
			BuildLeftPanel();

			patientPage = new PatientPage();
			patientPage.Dock = DockStyle.Fill;
			patientPage.CurrentPatientChanged += new PatientChangeEventHandle(patientPage_CurrentPatientChanged);
			patientPage.NoPatientSelected += new EventHandler(patientPage_NoPatientSelected);
			Controls.Add(patientPage);

			// The header is added last, so WinForms docks it first and it takes the top edge, and
			// the pages then fill the space below it.
			northPanel = new NorthPanel();
			northPanel.Dock = DockStyle.Top;
			northPanel.TabPageChange += new EventHandler(northPanel_TabPageChange);
			Controls.Add(northPanel);
			BuildPrinting();
		}

		/// <summary>A page: its button strip on top over its content; the left panel joins when shown.</summary>
		private Panel NewPage(Control buttonPanel, Control content)
		{
			Panel page = new Panel();
			page.Dock = DockStyle.Fill;
			page.Visible = false;
			content.Dock = DockStyle.Fill;
			page.Controls.Add(content);
			// The strip is added after the content, so it docks to the top first and the Fill
			// content takes what is left under it.
			page.Controls.Add(buttonPanel);
			Controls.Add(page);
			return page;
		}

		/// <summary>
		/// Graph and table open only while a patient is current; the new-entry row starts a new
		/// profile.
		/// </summary>
		private void patientPage_CurrentPatientChanged(object sender, string ID)
		{
			// An empty ID means no patient is current, so the graph and table tabs close.
			EnablePatientPages(ID != "");
			if (ID != "") LoadPatient(ID);
			// The page switches to new entry only when it is not already adding, so repeated empty
			// IDs keep the profile already being entered.
			if (ID == "" && AppManager.patientManager.patientState != PatientManagerState.On_Add_New_Info)
			{
				patientPage.SetPatientStatus(PatientManagerState.On_Add_New_Info);
				patientPage.OnAddNewpatient = true;
			}
		}

		private void patientPage_NoPatientSelected(object sender, EventArgs e)
		{
			patientPage.SetPatientStatus(PatientManagerState.BROWSING);
			patientPage.HasSelectedPatient = false;
			EnablePatientPages(false);
		}

		private void EnablePatientPages(bool enable)
		{
			northPanel.GraphBtnEnable = enable;
			northPanel.TableBtnEnable = enable;
			graphButtonPanel.DataTransferButtonState = enable ? ButtonState.Normal : ButtonState.Inactive;
			tableButtonPanel.DataTransferButtonState = enable ? ButtonState.Normal : ButtonState.Inactive;
		}

		/// <summary>
		/// Shows the page of TabPageNo. Leaving the patient page asks to save an edited profile;
		/// an incomplete one keeps the patient page.
		/// </summary>
		private void northPanel_TabPageChange(object sender, EventArgs e)
		{
			// If CheckPatientEdited rejects the edited profile, the header goes back to the
			// patient tab before any page is hidden.
			if (northPanel.TabPageNo != TabPage.PatientTab && patientPage.Visible && !patientPage.CheckPatientEdited())
			{
				northPanel.Press_Patient();
				return;
			}
			patientPage.Visible = northPanel.TabPageNo == TabPage.PatientTab;
			graphPage.Visible = northPanel.TabPageNo == TabPage.GraphTab;
			tablePage.Visible = northPanel.TabPageNo == TabPage.TableTab;
			// The strip's own left-panel choice is applied again, so the left panel moves onto the
			// page just shown.
			if (graphPage.Visible) LeftPanelChange(graphButtonPanel, graphButtonPanel.LeftPanel);
			if (tablePage.Visible) LeftPanelChange(tableButtonPanel, tableButtonPanel.LeftPanel);
		}
	}
}
