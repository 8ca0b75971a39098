/*
 * Checks the patient and data managers without the window, and the patient panel on its own. The
 * tests cover profile comparison and validation, and saving readings, transfers and comments to a
 * store file and reading them back after a fresh start. They also cover showing height and weight
 * in metric and imperial units.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BPAControl;
using BriveRel;
using BriveRel.Base;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class ProfileTests
	{
		private static PatientProfile Alice()
		{
			PatientProfile p = new PatientProfile();
			p.ID = "P001"; p.Name = "Alice"; p.Birthday = new DateTime(1960, 3, 4); p.Gender = "female"; p.Height = 165; p.Weight = 62.5;
			return p;
		}

		[Fact]
		public void ProfilesCompareFieldByFieldAndNeedAnIDAndAName()
		{
			PatientManager m = new PatientManager();
			Assert.True(m.IsSamePatientProfile(Alice(), Alice()));
			PatientProfile b = Alice(); b.Weight = 63;
			Assert.False(m.IsSamePatientProfile(Alice(), b));
			// Comparing with null gives false rather than failing.
			Assert.False(m.IsSamePatientProfile(Alice(), null));
			Assert.True(m.ValidatePatientProfile(Alice()));
			// A name of only spaces counts as missing.
			b.Name = " ";
			Assert.False(m.ValidatePatientProfile(b));
			b = Alice(); b.ID = "";
			Assert.False(m.ValidatePatientProfile(b));
		}

		[Fact]
		public void StoreKeepsPatientsReadingsCommentsAndTransfersThroughItsFile()
		{
			string file = Path.GetTempFileName();
			// The file is deleted so Start begins with no store on disk.
			File.Delete(file);
			try
			{
				AppManager.Start(file);
				AppManager.patientManager.SavePatientProfile(Alice());
				MeasureRec r = ChartTests.Rec(new DateTime(2026, 12, 1, 8, 0, 0), 132, 84, 70).mrec;
				Assert.True(AppManager.dataManager.AddMeasureRec("P001", r));
				// The same reading added twice is accepted only once.
				Assert.False(AppManager.dataManager.AddMeasureRec("P001", r));
				DataTransferRec t = new DataTransferRec(); t.tranDate = new DateTime(2026, 12, 2);
				AppManager.dataManager.AddDataTransferRec("P001", t);
				AppManager.commentManager.CurrentPatientID = "P001";
				AppManager.commentManager.SaveComment(ControlTests.Comment(1, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2), 3).comment);
				// SaveDatabase writes the store, and the second Start below reads it back from the
				// file.
				AppManager.dataManager.SaveDatabase();

				AppManager.Start(file);
				AppManager.patientManager.setCurrentPatientByID("P001");
				Assert.True(AppManager.patientManager.IsSamePatientProfile(Alice(), AppManager.patientManager.CurrentPatient));
				Assert.Equal(r, ((MeasureRecMark)AppManager.dataManager.GetMeasureRecs("P001")[0]).mrec);
				// An unknown patient gives an empty list.
				Assert.Empty(AppManager.dataManager.GetMeasureRecs("P002"));
				Assert.Equal(t, AppManager.dataManager.GetDataTransferLog("P001")[0]);
				AppManager.commentManager.CurrentPatientID = "P001";
				CommentRec c = ((CommentMark)AppManager.commentManager.GetComments()[0]).comment;
				Assert.Equal("note 1", c.Comment);
				c.Comment = "changed";
				// Saving a comment with an existing ID replaces it instead of adding another.
				AppManager.commentManager.SaveComment(c);
				Assert.Single(AppManager.commentManager.GetComments());
				AppManager.commentManager.DeleteComment(1);
				Assert.Empty(AppManager.commentManager.GetComments());
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void HeightAndWeightShowInTheChosenUnitAndReadBackUnchanged()
		{
			PatientPanel panel = new PatientPanel();
			panel.ShowPatientProfile(Alice());
			panel.metricFormat = MetricFormat.IMPERIAL;
			MLTextButtonBox height = (MLTextButtonBox)panel.Controls[4], weight = (MLTextButtonBox)panel.Controls[5];
			// 165 cm / 2.54 = 64.96 in and 62.5 kg / 0.45359237 = 137.79 lb, both shown to two
			// places.
			Assert.Equal("64.96", height.text);
			Assert.Equal("137.79", weight.text);
			Assert.Contains("(in)", height.preText);
			// Reading back gives the stored 165, not a value from the rounded display.
			Assert.Equal(165, panel.GetPatientProfile().Height);
			weight.text = "100";
			// 100 lb is 45.359237 kg, which shows as 45.36 once the panel is back in metric.
			Assert.Equal(45.359237, panel.GetPatientProfile().Weight, 6);
			panel.metricFormat = MetricFormat.METRIC;
			Assert.Equal("45.36", weight.text);
		}

		[Fact]
		public void BirthdayArrowPicksADayAndGenderArrowPicksARow()
		{
			PatientPanel panel = new PatientPanel();
			panel.LockAll = false;
			using (Form f = Ui.Show(panel, 440, 360))
			{
				panel.ShowPatientProfile(Alice());
				MLTextButtonBox birthday = (MLTextButtonBox)panel.Controls[2];
				bool changed = false;
				birthday.DateChanged += (o, e) => changed = true;
				// Clicking near the field's right end opens the date selector.
				Ui.Click(birthday, birthday.Width - 12, birthday.Height / 2);
				MLDateSelector selector = Program_.Find<MLDateSelector>(panel);
				// This button moves to the following month, which the day selector shows with 30
				// days; the click below picks its first day.
				Control more = selector.Controls[1].Controls[4];
				((MLRoundButton)more).PerformClick();
				Ui.Paint(selector);
				MLNumberSelector days = Program_.Find<MLNumberSelector>(selector);
				Assert.Equal(30, days.MaxVal);
				Ui.Click(days, 3, 3);
				Assert.True(changed);
				Assert.Equal("1960/04/01", birthday.text);
				Assert.Equal(new DateTime(1960, 4, 1), panel.GetPatientProfile().Birthday);

				MLTextButtonBox gender = (MLTextButtonBox)panel.Controls[3];
				Ui.Click(gender, gender.Width - 12, gender.Height / 2);
				MLSelectList list = Program_.Find<MLSelectList>(panel);
				Ui.Paint(list);
				// The pointer is on the list's second row, and hovering then pressing picks that
				// row.
				Ui.Mouse(list, "OnMouseMove", 10, 5 + list.Font.Height + 2);
				Ui.Mouse(list, "OnMouseDown", 10, 5 + list.Font.Height + 2);
				Assert.Equal("female", gender.text);
			}
		}
	}
}
