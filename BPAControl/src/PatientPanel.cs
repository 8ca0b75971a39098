/*
 * Shows one patient's profile in six captioned boxes laid out in rows and reads an edited profile
 * back. ShowPatientProfile keeps the shown profile in mShown and fills the boxes, turning cm and
 * kg into inches and pounds when the unit is not metric. GetPatientProfile reverses this, but
 * returns the stored value for any height or weight box left untouched, so a show-then-read round
 * trip does not change them through rounding. Setting metricFormat reads the profile in the old
 * unit before showing it in the new one. PrintPatientProfile draws the fields using the scales
 * PrintArea sets.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;

namespace BPAControl
{
	/// <summary>
	/// The profile of one patient as captioned text boxes. Birthday's arrow opens a date
	/// selector and gender's a list; height and weight are shown in the unit metricFormat names
	/// and kept in cm and kg.
	/// </summary>
	public class PatientPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// A metric value divided by these factors is shown in inches or pounds; for example, 170
		/// cm shows as 66.93.
		/// </summary>
		private const double CmPerInch = 2.54;
		private const double KgPerPound = 0.45359237;

		private MLTextButtonBox IDBox;
		private MLTextButtonBox NameBox;
		private MLTextButtonBox BirthdayBox;
		private MLTextButtonBox GenderBox;
		private MLTextButtonBox HeightBox;
		private MLTextButtonBox WeightBox;
		/// <summary>
		/// The six boxes in row order, walked by PrintPatientProfile.
		/// </summary>
		private MLTextButtonBox[] mFields;
		private MLDateSelector mDateSelector;

		/// <summary>
		/// The profile last shown; UnitValue compares against its height and weight to spot boxes
		/// left untouched.
		/// </summary>
		private PatientProfile mShown = new PatientProfile();
		private MetricFormat mMetricFormat = MetricFormat.METRIC;
		private bool mLockAll;
		private bool mLockIDfield;
		private bool mSaveFlag;
		private Rectangle mPrintArea;
		private float mPrintXScale;
		private float mPrintYScale;

		public PatientPanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			BackColor = globalDefinition.SkinBlue;
			IDBox = AddField(globalDefinition.pat_lblID, 0);
			NameBox = AddField(globalDefinition.pat_lblName, 1);
			BirthdayBox = AddField(globalDefinition.pat_lblBirthday, 2);
			GenderBox = AddField(globalDefinition.pat_lblGender, 3);
			// The captions of these two carry the unit and are set by SetUnitCaptions.
			HeightBox = AddField("", 4);
			WeightBox = AddField("", 5);
			mFields = new MLTextButtonBox[] { IDBox, NameBox, BirthdayBox, GenderBox, HeightBox, WeightBox };
			BirthdayBox.hasButton = true;
			// The box is read-only, so the birthday changes only through the date selector.
			BirthdayBox.ReadOnly = true;
			BirthdayBox.myclick += new PopupSelectEventHandle(BirthdayBox_myclick);
			GenderBox.hasButton = true;
			GenderBox.myclick += new PopupSelectEventHandle(GenderBox_myclick);
			SetUnitCaptions();
		}

		private MLTextButtonBox AddField(string caption, int row)
		{
			MLTextButtonBox box = new MLTextButtonBox();
			box.Font = globalDefinition.Arial9N;
			// Rows are 36 pixels apart from y = 20, so row 5 (weight) sits at y = 200.
			box.SetBounds(20, 20 + row * 36, 320, 26);
			box.preText = caption;
			box.DrawBorder = true;
			Controls.Add(box);
			return box;
		}

		private void SetUnitCaptions()
		{
			bool metric = mMetricFormat == MetricFormat.METRIC;
			HeightBox.preText = globalDefinition.pat_lblHeight + (metric ? " (cm)" : " (in)");
			WeightBox.preText = globalDefinition.pat_lblWeight + (metric ? " (kg)" : " (lb)");
		}

		#region Properties
		/// <summary>Makes every field read-only, the birthday's date selector included.</summary>
		public bool LockAll
		{
			get { return mLockAll; }
			set
			{
				mLockAll = value;
				NameBox.ReadOnly = value;
				GenderBox.ReadOnly = value;
				HeightBox.ReadOnly = value;
				WeightBox.ReadOnly = value;
				// This box is already read-only from the constructor, so locking turns off its
				// date selector instead.
				BirthdayBox.IsDateSelector = !value;
				// ID stays read-only while either lock is set; LockIDfield applies the same rule
				// from its side.
				IDBox.ReadOnly = value || mLockIDfield;
			}
		}

		public bool LockIDfield
		{
			get { return mLockIDfield; }
			set { mLockIDfield = value; IDBox.ReadOnly = value || mLockAll; }
		}

		public bool saveFlag
		{
			get { return mSaveFlag; }
			set { mSaveFlag = value; }
		}

		/// <summary>Changing the unit shows the same height and weight in the new one.</summary>
		public MetricFormat metricFormat
		{
			get { return mMetricFormat; }
			set
			{
				// The profile is read before the unit changes; otherwise the shown numbers would
				// be parsed in the new unit.
				PatientProfile p = GetPatientProfile();
				mMetricFormat = value;
				SetUnitCaptions();
				ShowPatientProfile(p);
			}
		}

		public Rectangle PrintArea
		{
			get { return mPrintArea; }
			set
			{
				mPrintArea = value;
				// Ratios from the panel's on-screen size to the print rectangle, so the panel must
				// have a non-zero width and height when this is set.
				PrintXScale = (float)value.Width / Width;
				PrintYScale = (float)value.Height / Height;
			}
		}

		public float PrintXScale
		{
			get { return mPrintXScale; }
			set { mPrintXScale = value; }
		}

		public float PrintYScale
		{
			get { return mPrintYScale; }
			set { mPrintYScale = value; }
		}
		#endregion

		#region Profile
		public void ShowPatientProfile(PatientProfile p)
		{
			// A null profile shows empty boxes and also becomes mShown.
			if (p == null) p = new PatientProfile();
			mShown = p;
			IDBox.text = p.ID;
			NameBox.text = p.Name;
			BirthdayBox.datetime = p.Birthday;
			// Year 1 is the default DateTime and shows as an empty box; GetPatientProfile turns an
			// empty box back into new DateTime(0).
			BirthdayBox.text = p.Birthday.Year == 1 ? "" : globalDefinition.GetDateString(p.Birthday, DateFormat.yyyymmdd);
			GenderBox.text = p.Gender;
			HeightBox.text = UnitText(p.Height, CmPerInch);
			WeightBox.text = UnitText(p.Weight, KgPerPound);
		}

		public PatientProfile GetPatientProfile()
		{
			PatientProfile p = new PatientProfile();
			p.ID = IDBox.text.Trim();
			p.Name = NameBox.text.Trim();
			p.Birthday = BirthdayBox.text == "" ? new DateTime(0) : BirthdayBox.datetime;
			p.Gender = GenderBox.text.Trim();
			p.Height = UnitValue(HeightBox, mShown.Height, CmPerInch);
			p.Weight = UnitValue(WeightBox, mShown.Weight, KgPerPound);
			return p;
		}

		/// <summary>A metric value as shown: itself, or divided by factor into the other unit.</summary>
		private string UnitText(double value, double factor)
		{
			// Zero shows as blank, so a blank box left untouched reads back as the stored 0.
			if (value == 0) return "";
			if (mMetricFormat != MetricFormat.METRIC) value /= factor;
			// Invariant culture with up to two decimals; for example, 75.5 kg in pound mode shows
			// as 166.45.
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The metric value of a field; an untouched field gives back the value shown in it, so
		/// showing and reading a profile does not change it.
		/// </summary>
		private double UnitValue(MLTextButtonBox box, double shown, double factor)
		{
			// Without this, 166.45 lb would read back as about 75.5004 kg rather than the stored
			// 75.5.
			if (box.text == UnitText(shown, factor)) return shown;
			double v;
			// Text that is not a number reads as 0, the same as a blank box.
			if (!double.TryParse(box.text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return 0;
			return mMetricFormat == MetricFormat.METRIC ? v : v * factor;
		}
		#endregion

		#region Pop-ups
		private void BirthdayBox_myclick(object sender, int left, int top)
		{
			// A click while the selector is open closes it instead of opening another.
			if (mDateSelector != null && !mDateSelector.IsDisposed)
			{
				mDateSelector.Dispose();
				return;
			}
			// With no birthday yet, the selector opens at the current month.
			DateTime start = BirthdayBox.datetime.Year == 1 ? DateTime.Today : BirthdayBox.datetime;
			mDateSelector = new MLDateSelector(sender, start.Year, start.Month, DateFormat.yyyymmdd);
			// Placed to the left of the button's point, just below the box.
			mDateSelector.Location = new Point(left - mDateSelector.Width, top + BirthdayBox.Height);
			// The selector hides itself once a day is picked.
			mDateSelector.VisibleChanged += new EventHandler(DateSelector_VisibleChanged);
			Controls.Add(mDateSelector);
			mDateSelector.BringToFront();
		}

		private void DateSelector_VisibleChanged(object sender, EventArgs e)
		{
			// Disposing the selector when it hides lets the next click open a fresh one.
			if (!((Control)sender).Visible) ((Control)sender).Dispose();
		}

		private void GenderBox_myclick(object sender, int left, int top)
		{
			MLSelectList list = new MLSelectList(sender, globalDefinition.pat_Genders);
			list.Location = new Point(left - 80, top + GenderBox.Height);
			Controls.Add(list);
			list.BringToFront();
		}
		#endregion

		/// <summary>Draws each field's caption and text where it stands, scaled into PrintArea.</summary>
		public void PrintPatientProfile(Graphics g)
		{
			// Positions are each box's on-screen Left and Top times the print scales, so PrintArea
			// must be set first.
			foreach (MLTextButtonBox box in mFields)
			{
				g.DrawString(box.preText + ":  " + box.text, globalDefinition.Arial10N, globalDefinition.TextBrush,
					PrintArea.X + box.Left * PrintXScale, PrintArea.Y + box.Top * PrintYScale);
			}
		}
	}
}
