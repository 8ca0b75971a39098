/*
 * Joins a patient list selector on the left and a profile editing panel on the right into one
 * page. It keeps both in step with the application-wide patient, comment and system managers. When
 * the selector reports a new ID, the handler branches on the patient manager's state. While
 * browsing it loads that patient at once. With a patient selected, or a new one being added, it
 * first compares or validates the panel's edits and asks whether to save before switching. Saves
 * go through the patient manager and then the data manager, after which the list reloads, and two
 * events pass changes and deselection on to the host.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BriveRel.General;
using BriveRel;

namespace BPAControl
{
    public class PatientPage : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Left-hand selector that holds the name list and the selection flags, and raises
        /// PatientIDChange and NoPatientSelected, both handled below.
        /// </summary>
        private PatientSelectorPanel patientSelectorPanel1;
        /// <summary>
        /// Right-hand editor whose GetPatientProfile result is compared against the patient
        /// manager's CurrentPatient to detect unsaved edits.
        /// </summary>
        private PatientPanel patientPanel1; 
		
		private System.ComponentModel.Container components = null;
		#region Public Property
        public ArrayList NameList
        {
			get { return patientSelectorPanel1.Names;}
			set { patientSelectorPanel1.Names = value;}
		}
        /// <summary>
        /// Turning add-new mode on unlocks the whole panel, ID field included, so a new ID can be
        /// typed. Turning it off only relocks the ID field and leaves LockAll as it was.
        /// </summary>
        public bool OnAddNewpatient
        {
            get { return patientSelectorPanel1.OnAddNewpatient; }
            set 
            {
                patientSelectorPanel1.OnAddNewpatient = value;
                if (value)
                {
                    patientPanel1.LockAll = false;
                    patientPanel1.LockIDfield = false;
                }
                else
                {
                    patientPanel1.LockIDfield = true;
                }
            }
        }

        /// <summary>
        /// Clearing the flag also shows the patient manager's empty profile, so the panel stops
        /// showing the previously selected patient.
        /// </summary>
        public bool HasSelectedPatient
        {
            get { return patientSelectorPanel1.hasSelected; }
            set 
            {
                patientSelectorPanel1.hasSelected = value;
                if (!value) patientPanel1.ShowPatientProfile(AppManager.patientManager.EmptyPatient());
            }
        }

        public int SelectPatientIndex
        {
            get { return patientSelectorPanel1.SelectIndex; }
            set { patientSelectorPanel1.SelectIndex = value; }
        }
        #endregion
        /// <summary>
        /// Enables user painting with double buffering before the child panels are built. OnPaint
        /// then fills the clip area with SkinBlue over the SuperSkinBlue back color set here.
        /// </summary>
        public PatientPage()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.BackColor = globalDefinition.SuperSkinBlue;
            InitializeComponent();
           
        }
#region Public Member Variables
        public bool LockIDfield
        {
            get  {return patientPanel1.LockIDfield;   }
            set
            {
                // Writes only when the value differs, so the panel's setter is not rerun for an
                // unchanged value.
                if (patientPanel1.LockIDfield != value)
                {
                   patientPanel1.LockIDfield = value;
             }
            }
        }
        public MetricFormat metricFormat
        {
            get { return patientPanel1.metricFormat; }
            set
            {
                if (patientPanel1.metricFormat != value)
                {
                    patientPanel1.metricFormat = value;
                }
            }
        }  
        public bool saveFlag
        {
            get { return patientPanel1.saveFlag; }
            set { patientPanel1.saveFlag = value; }
        }
        #endregion
        #region Public Event
        /// <summary>
        /// Raised with the newly loaded patient's ID, or with an empty string when the selector
        /// reports an empty ID.
        /// </summary>
        public event PatientChangeEventHandle CurrentPatientChanged;
        /// <summary>
        /// Forwarded from the selector's own event. It is raised before CurrentID is cleared, so
        /// handlers still see the old ID.
        /// </summary>
        public event EventHandler NoPatientSelected;
		#endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.patientSelectorPanel1 = new BriveRel.PatientSelectorPanel();
            this.patientPanel1 = new BPAControl.PatientPanel();
            this.SuspendLayout();
            // 
            // patientSelectorPanel1
            // 
            this.patientSelectorPanel1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this.patientSelectorPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left));
            this.patientSelectorPanel1.hasSelected = false;
            this.patientSelectorPanel1.Location = new System.Drawing.Point(8, 0);
            this.patientSelectorPanel1.Name = "patientSelectorPanel1";
            this.patientSelectorPanel1.OnAddNewpatient = false;
            this.patientSelectorPanel1.Size = new System.Drawing.Size(152, 360);
            this.patientSelectorPanel1.SuspendPatientChange = false;
            this.patientSelectorPanel1.TabIndex = 0;
            this.patientSelectorPanel1.NoPatientSelected += new System.EventHandler(this.patientSelectorPanel1_NoPatientSelected);
            this.patientSelectorPanel1.PatientIDChange += new BriveRel.PatientChangeEventHandle(this.patientSelectorPanel1_PatientIDChange);
            // 
            // patientPanel1
            // 
            this.patientPanel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.patientPanel1.Location = new System.Drawing.Point(160, 0);
            this.patientPanel1.LockAll = true;
            this.patientPanel1.LockIDfield = true;
            this.patientPanel1.metricFormat = BriveRel.General.MetricFormat.METRIC;
            this.patientPanel1.Name = "patientPanel1";
            this.patientPanel1.PrintArea = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.patientPanel1.PrintXScale = ((float)(0));
            this.patientPanel1.PrintYScale = ((float)(0));
            this.patientPanel1.Size = new System.Drawing.Size(440, 360);
            this.patientPanel1.TabIndex = 1;
            this.patientPanel1.Load += new System.EventHandler(this.patientPanel1_Load);
            // 
            // PatientPage
            // 
            this.Controls.Add(this.patientPanel1);
            this.Controls.Add(this.patientSelectorPanel1);
            this.Name = "PatientPage";
            this.Size = new System.Drawing.Size(600, 360);
            this.ResumeLayout(false);

        }
        #endregion

        #region patient page load
        /// <summary>
        /// Once the profile panel loads, the list is filled from the patient manager with nothing
        /// flagged as selected. Invalidate plus Update then repaints the page at once rather than
        /// waiting for the message queue.
        /// </summary>
        private void patientPanel1_Load(object sender, System.EventArgs e)
        {
            RefreshList(false);
            Invalidate();
            this.Update();
           
        }
        #endregion

        #region Check whether patient information has edited
        /// <summary>
        /// Check whether patient information has been modified
        /// </summary>
        /// <returns></returns>
        public bool CheckPatientEdited()
        {
            // Returns false only when the edits differ from the current patient and fail
            // validation, after the missing-field warning. Otherwise it returns true. Yes saves
            // the edits, clears the selector's suspension, saves the database and reloads the list
            // unselected. No only clears the suspension and leaves the edits in the panel. Any
            // other dialog result changes nothing and still returns true.
            PatientProfile pEdit = patientPanel1.GetPatientProfile();
            PatientProfile pCurrent = AppManager.patientManager.CurrentPatient;
            if (!AppManager.patientManager.IsSamePatientProfile(pEdit, pCurrent))
            {
                if (AppManager.patientManager.ValidatePatientProfile(pEdit))
                {
                    DialogResult dBox =MLYesNoDialog.MessageBox( globalDefinition.Dia_SaveChangedPatientTitle,
                        globalDefinition.Dia_SaveChangedPatient, this);
                    if (dBox == DialogResult.Yes)
                    {
                        AppManager.patientManager.UpdatePatientProfile(pEdit);
                        patientSelectorPanel1.SuspendPatientChange = false;
                        AppManager.dataManager.SaveDatabase();
                        this.RefreshList(false);
                    }
                    else if (dBox == DialogResult.No)
                    {
                        patientSelectorPanel1.SuspendPatientChange = false;
                    }
                }
                else
                {
                    MLOkDialog.MessageBox(globalDefinition.Dia_LackNecessaryFieldTitle, globalDefinition.Dia_LackNecessaryField, this);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Patient ID Change
        /// <summary>
        /// Handles a selection from the list. The branch depends on the patient manager's state,
        /// and the lock state is fixed at the end from CurrentID.
        /// </summary>
        private void patientSelectorPanel1_PatientIDChange(object sender, string ID)
        {
            // CurrentID takes the requested ID first. The invalid-edit branches later overwrite
            // it, with the kept patient's ID or with an empty string.
            AppManager.systemManager.CurrentID = ID;
            if (ID == "")
            {
                // An empty ID shows the in-progress OnEditPatient profile rather than a stored
                // patient and notifies listeners with an empty ID.
                patientPanel1.ShowPatientProfile(AppManager.patientManager.OnEditPatient);
                if (CurrentPatientChanged != null) CurrentPatientChanged(this, "");
            }
       
            #region 查询和显示当前选择病人和病人选择状态
            else if (AppManager.patientManager.patientState == PatientManagerState.BROWSING)
            {
                // Browsing has no edits to check, so the patient loads directly. The state then
                // moves to HAS_SELECT so the next switch goes through the compare-and-prompt
                // branch, and the ID field of an existing patient is locked.
                patientSelectorPanel1.SuspendPatientChange = false;
                // The current patient must be set before its ID goes to the comment manager and
                // before the panel reads CurrentPatient.
                AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                AppManager.commentManager.CurrentPatientID = ID;
                patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                AppManager.patientManager.patientState = PatientManagerState.HAS_SELECT;
                patientPanel1.LockAll = false;
                patientPanel1.LockIDfield = true;
            }
            else if (AppManager.patientManager.patientState == PatientManagerState.HAS_SELECT)
            {
                // When the panel still matches the current patient, the switch happens silently
                // with the same load sequence as browsing. The state stays HAS_SELECT.
                PatientProfile pEdit = patientPanel1.GetPatientProfile();
                PatientProfile pCurrent = AppManager.patientManager.CurrentPatient;
                if (AppManager.patientManager.IsSamePatientProfile(pEdit, pCurrent))
                {
                    patientSelectorPanel1.SuspendPatientChange = false;
                    AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                    AppManager.commentManager.CurrentPatientID = ID;
                    patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                    if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                }

                else if (AppManager.patientManager.ValidatePatientProfile(pEdit))
                {
                    // On Yes, the edits are written to the patient the panel was showing before
                    // the new ID is loaded. The list then reloads flagged as selected, the
                    // database is saved and the event is raised. On No, the edits are dropped by
                    // loading the new patient. Any other result runs neither branch, and the panel
                    // keeps its edits.
                    DialogResult dBox =MLYesNoDialog.MessageBox( globalDefinition.Dia_SaveChangedPatientTitle,
                        globalDefinition.Dia_SaveChangedPatient, this);
                    if (dBox == DialogResult.Yes)
                    {
                        AppManager.patientManager.UpdatePatientProfile(pEdit);
                        patientSelectorPanel1.SuspendPatientChange = false;
                        AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                        AppManager.commentManager.CurrentPatientID = ID;
                        patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                        RefreshList(true);
                        AppManager.dataManager.SaveDatabase();
                        if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                    }
                    else if (dBox == DialogResult.No)
                    {
                        patientSelectorPanel1.SuspendPatientChange = false;
                        AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                        AppManager.commentManager.CurrentPatientID = ID;
                        patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                        if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                    }
                }
                else
                {
                    // Incomplete edits are never saved and the current patient stays loaded, with its ID
                    // and its row in the list.
                    AppManager.systemManager.CurrentID = pCurrent.ID;
                    MLOkDialog.MessageBox(globalDefinition.Dia_LackNecessaryFieldTitle, globalDefinition.Dia_LackNecessaryField, this);
                    // The selector is moved back to the kept patient's row, found by its ID,
                    // through this page's own property.
                    SelectPatientIndex = GetListIndexByID(pCurrent.ID);
                }
            }
            else if (AppManager.patientManager.patientState == PatientManagerState.On_Add_New_Info)
            {
                // The panel contents are captured into OnEditPatient first, so validation, the
                // save and a later empty-ID selection all use the same object.
                AppManager.patientManager.OnEditPatient = patientPanel1.GetPatientProfile();
                if (AppManager.patientManager.ValidatePatientProfile(AppManager.patientManager.OnEditPatient))
                {
                    DialogResult dBox =MLYesNoDialog.MessageBox(globalDefinition.Dia_SaveChangedPatientTitle,
                        globalDefinition.Dia_SaveChangedPatient, this);
                    if (dBox == DialogResult.Yes)
                    {
                        // On Yes, SavePatientProfile stores the profile as a new record, and add
                        // mode is ended through this page's property, which relocks the ID field.
                        // The state and the selector index are set again after RefreshList has
                        // replaced the selector's names and the event has run.
                        AppManager.patientManager.SavePatientProfile(AppManager.patientManager.OnEditPatient);
                        patientSelectorPanel1.SuspendPatientChange = false;
                        SetPatientStatus(PatientManagerState.HAS_SELECT);
                        AppManager.patientManager.CurrentPatient = AppManager.patientManager.OnEditPatient;
                        OnAddNewpatient = false;
                        patientSelectorPanel1.hasSelected = true;
                        patientSelectorPanel1.SelectIndex = patientSelectorPanel1.GetListIndexByID(ID);
                        AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                        AppManager.commentManager.CurrentPatientID = ID;
                        patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                        RefreshList(true);
                        AppManager.dataManager.SaveDatabase();
                        if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                        SetPatientStatus(PatientManagerState.HAS_SELECT);
                        patientSelectorPanel1.SelectIndex = patientSelectorPanel1.GetListIndexByID(ID);
                    }
                    else if (dBox == DialogResult.No)
                    {
                        // On No, the unsaved new profile is left in OnEditPatient and add mode
                        // ends. The patient with the requested ID is loaded and selected without
                        // any save.
                        SetPatientStatus(PatientManagerState.HAS_SELECT);
                        OnAddNewpatient = false;
                        AppManager.patientManager.setCurrentPatientByID(ID);//  Load doc
                        AppManager.commentManager.CurrentPatientID = ID;
                        patientPanel1.ShowPatientProfile(AppManager.patientManager.CurrentPatient);
                        patientSelectorPanel1.hasSelected = true;
                        patientSelectorPanel1.SelectIndex = patientSelectorPanel1.GetListIndexByID(ID);
                        if (CurrentPatientChanged != null) CurrentPatientChanged(this, ID);
                    }
                }
                else
                {
                    // An invalid new profile suspends further patient changes in the selector,
                    // clears CurrentID and resets the selection to index 0. The suspension stays
                    // until another branch or CheckPatientEdited sets it back to false.
                    patientSelectorPanel1.SuspendPatientChange = true;
                    AppManager.systemManager.CurrentID = "";
                    MLOkDialog.MessageBox(globalDefinition.Dia_LackNecessaryFieldTitle, globalDefinition.Dia_LackNecessaryField, this);
                    SelectPatientIndex = 0;
                }
            }

            // Whatever branch ran, the panel is fully locked when CurrentID equals this fixed ID
            // and unlocked otherwise. This overrides any LockAll value set above, such as the
            // browsing branch's unlock.
            if (AppManager.systemManager.CurrentID == "A12345678990")
            {
                this.patientPanel1.LockAll = true;
            }
            else
            {
                this.patientPanel1.LockAll = false;
            }
            #endregion
        }
        #endregion

        #region Refresh patient list
        /// <summary>
        /// Refresh patient list
        /// </summary>
        public void RefreshList(bool isSelected)
        {
            // The names are reloaded from GetAllUser. hasSelected is set after Invalidate but
            // before Update, so the synchronous repaint already uses the new flag.
            patientSelectorPanel1.Names = AppManager.patientManager.GetAllUser();
            patientSelectorPanel1.Invalidate();
            patientSelectorPanel1.hasSelected = isSelected;
            patientSelectorPanel1.Update();
        }
        #endregion

        #region Set Patient Page State
        /// <summary>
        /// Set Patient Page State
        /// </summary>
        /// <param name="pms"></param>
        public void SetPatientStatus(PatientManagerState pms)
        {
            // Each listed state is copied into the patient manager. A value not listed falls
            // through and leaves the current state unchanged.
            switch (pms)
            {
                    
                case PatientManagerState.On_Add_New_Info:
                        AppManager.patientManager.patientState = PatientManagerState.On_Add_New_Info;
                    break;

                case PatientManagerState.On_Edit_Info:
                    AppManager.patientManager.patientState = PatientManagerState.On_Edit_Info;
                    break;

                case PatientManagerState.BROWSING:
                    AppManager.patientManager.patientState=PatientManagerState.BROWSING;
                    break;

                case PatientManagerState.HAS_SELECT:
                    AppManager.patientManager.patientState = PatientManagerState.HAS_SELECT;
                    break;

            }
        }
        #endregion 

        #region Get PatientProfile from PatientPanel
        /// <summary>
        /// Get PatientProfile from PatientPanel
        /// </summary>
        /// <returns></returns>
        public  PatientProfile GetPatientProfile()
        {
            return patientPanel1.GetPatientProfile();
        }
        #endregion

        #region Get Index of Patient Selector
        /// <summary>
        /// Get Index of Patient Selector by ID in patient list
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
         public int GetListIndexByID(string ID)
        {
            // Returns whatever index the selector computes for the ID. The handler uses it to move
            // the selection back after a rejected switch.
            return this.patientSelectorPanel1.GetListIndexByID(ID);
        }

        /// <summary>
        /// Get Index of Patient Selector by name in patient list
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public int GetListIndexByName(string Name)
        {
            return this.patientSelectorPanel1.GetListIndexByName(Name);
        }
        #endregion

        #region Public Member Variable
        public bool SuspendPatientChange
        {
            get { return patientSelectorPanel1.SuspendPatientChange; }
            set
            {
                // Writes only when the value differs, like the other forwarding setters on this
                // page.
                if (this.patientSelectorPanel1.SuspendPatientChange != value)
                {
                    this.patientSelectorPanel1.SuspendPatientChange = value;
                }
            }
        }
        #endregion

        #region Override Dispose and Paint
        /// <summary>
        /// Only the designer container is disposed here. The child panels are in Controls and are
        /// left to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
        }

        /// <summary>
        /// The host is told first, and then CurrentID is cleared, so no patient ID remains current
        /// after a deselection.
        /// </summary>
        private void patientSelectorPanel1_NoPatientSelected(object sender, System.EventArgs e)
        {
            if (NoPatientSelected != null)
            {
                NoPatientSelected(this, new EventArgs());
            }
            AppManager.systemManager.CurrentID = "";
        }
        #endregion
        #region Print Method
        public void PrintPatientProfile(PrintPageEventArgs ppe, Rectangle rc)
        {
            // The target rectangle must be stored on the panel before it draws, because
            // PrintPatientProfile receives only the page's Graphics.
            this.patientPanel1.PrintArea =rc;
            this.patientPanel1.PrintPatientProfile(ppe.Graphics);
        }
        #endregion
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The brush is created on each paint and disposed right after filling only the clip
            // rectangle.
            Brush bHeader = new SolidBrush(globalDefinition.SkinBlue);
            pe.Graphics.FillRectangle(bHeader, pe.ClipRectangle);
            bHeader.Dispose();
        }
        
    }
}
