/*
 * Exercises the comment timeline, the day table, the comment box, the degree picker and the
 * download dialog one control at a time. Tests set public fields, simulate pointer and key input,
 * and check the events raised and the state kept. The page and profile tests reuse Comment.
 * PrintPages drives the table's print session page by page, as the main window's print handler is
 * expected to.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class ControlTests
	{
		/// <summary>
		/// Builds a comment mark whose text is "note " plus its ID, so a stored comment can be
		/// recognised after a reload.
		/// </summary>
		public static CommentMark Comment(int id, DateTime begin, DateTime end, int degree)
		{
			CommentMark m = new CommentMark();
			m.comment.CommentID = id; m.comment.beginDay = begin; m.comment.endDay = end;
			m.comment.Degree = degree; m.comment.Comment = "note " + id;
			return m;
		}

		[Fact]
		public void TimelineSelectsDragsAddsAndDeletesCommentMarks()
		{
			MLCommentSelector s = new MLCommentSelector();
			s.BeginDay = new DateTime(2026, 12, 1);
			s.EndDay = new DateTime(2026, 12, 10);
			// The range covers ten days in a 400-pixel-wide control, and the comment covers the
			// third and fourth day; the pointer positions below are chosen against that layout.
			s.ndatas = 1;
			s.Comments = new ArrayList { Comment(5, new DateTime(2026, 12, 3), new DateTime(2026, 12, 4), 2) };
			int selected = -1;
			CommentRec changed = new CommentRec();
			s.SelectComment += (o, i) => selected = i;
			s.CommentDurationChanged += (o, id, c) => changed = c;
			using (Form f = Ui.Show(s, 400, 30))
			{
				// Painting lays out the marks' rectangles, so each click or drag below is preceded
				// by a paint.
				Ui.Paint(s);
				Ui.Click(s, 110, 5);
				Assert.Equal(0, selected);
				Assert.Equal(5, s.CommentRecOnPanel.CommentID);

				Ui.Paint(s);
				// Dragging the bar's right end to the eighth day raises CommentDurationChanged and
				// also updates the mark held in Comments.
				Ui.Drag(s, 157, 300, 5);
				Assert.Equal(new DateTime(2026, 12, 8), changed.endDay);
				Assert.Equal(new DateTime(2026, 12, 8), ((CommentMark)s.Comments[0]).comment.endDay);

				// an end dragged past the other stops at it, as the bar is drawn
				Ui.Paint(s);
				// The begin is dragged past the end, and then the end back past the begin. Each
				// stops at the other end, leaving a one-day comment on the eighth day.
				Ui.Drag(s, 82, 390, 5);
				Assert.Equal(new DateTime(2026, 12, 8), changed.beginDay);
				Ui.Paint(s);
				Ui.Drag(s, 317, 20, 5);
				Assert.Equal(new DateTime(2026, 12, 8), changed.endDay);
				Assert.Equal(new DateTime(2026, 12, 8), ((CommentMark)s.Comments[0]).comment.beginDay);

				// The added comment takes ID 6, one past the existing 5, and degree 1. Its begin
				// is the given time's day with the hour dropped.
				s.AddCommentMark(new DateTime(2026, 12, 9, 15, 0, 0));
				Assert.Equal(2, s.Comments.Count);
				Assert.Equal(6, s.CommentRecOnPanel.CommentID);
				Assert.Equal(1, s.CommentRecOnPanel.Degree);
				Assert.Equal(new DateTime(2026, 12, 9), s.CommentRecOnPanel.beginDay);
				// Deleting removes the comment now on the panel, which is the one just added.
				s.DeleteCommentMark();
				Assert.Single(s.Comments);
				Assert.Equal(5, ((CommentMark)s.Comments[0]).comment.CommentID);
			}
		}

		/// <summary>
		/// Paints once so the table reports its largest scroll offset through SendMaxYoffset, and
		/// passes that value out.
		/// </summary>
		private static BLBPTableContent Table(ArrayList readings, ArrayList comments, out int maxOffset)
		{
			BLBPTableContent t = new BLBPTableContent();
			t.HasPAD = true;
			t.Measures = readings;
			t.Comments = comments;
			t.BeginDay = new DateTime(2026, 12, 1);
			t.EndDay = new DateTime(2026, 12, 4);
			int reported = int.MinValue;
			t.SendMaxYoffset += (o, y) => reported = y;
			Ui.Paint(t);
			maxOffset = reported;
			return t;
		}

		[Fact]
		public void TableListsDaysWithCommentedEmptyDaysAndSelectsACommentByItsMarker()
		{
			ArrayList comments = new ArrayList { Comment(7, new DateTime(2026, 12, 3), new DateTime(2026, 12, 3), 3) };
			int maxOffset;
			BLBPTableContent t = Table(ChartTests.Readings(), comments, out maxOffset);
			// three readings and the commented 3rd without one, 20 pixels a row
			Assert.Equal(4 * 20 - t.Height, maxOffset);
			// The commented third day is the third row, so its marker starts 2 pixels below y = 40
			// and is 4 pixels shorter than a 20-pixel row.
			CommentMark m = (CommentMark)t.Comments[0];
			Assert.Equal(40 + 2, m.leftRC.Y);
			Assert.Equal(20 - 4, m.leftRC.Height);
			int selected = -1;
			t.SelectComment += (o, i) => selected = i;
			// Pressing on the marker selects the comment by its index in Comments and records its
			// ID.
			Ui.Mouse(t, "OnMouseDown", m.leftRC.X + 3, m.leftRC.Y + 3);
			Assert.Equal(0, selected);
			Assert.Equal(7, t.CurrentSelectedCommentID);

			// scrolled by 10, a comment over the first two days keeps their two rows
			t.Comments.Add(Comment(8, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2), 1));
			// With two rows covered and a scroll of 10, the marker begins at 2 - 10 = -8 and is 40
			// - 4 = 36 pixels high.
			t.Offset = 10;
			Ui.Paint(t);
			m = (CommentMark)t.Comments[1];
			Assert.Equal(2 - 10, m.leftRC.Y);
			Assert.Equal(40 - 4, m.leftRC.Height);
		}

		[Fact]
		public void TableHighlightsTransferDays()
		{
			int maxOffset;
			BLBPTableContent t = Table(ChartTests.Readings(), new ArrayList(), out maxOffset);
			Func<Color, bool> yellow = c => c.R > 240 && c.G > 240 && c.B < 235;
			// Yellow must be absent before the log is set, so the later check proves the transfer
			// caused it.
			Assert.Equal(0, Ui.Count(Ui.Paint(t), yellow));
			DataTransferRec r = new DataTransferRec();
			r.tranDate = new DateTime(2026, 12, 2, 10, 0, 0);
			t.DownloadLog = new ArrayList { r };
			Bitmap bmp = Ui.Paint(t);
			// Rows are 20 pixels high, so y 30 is in the second row and y 10 in the first.
			Assert.True(yellow(bmp.GetPixel(300, 30)), "the 2nd's row");
			Assert.False(yellow(bmp.GetPixel(300, 10)));
		}

		/// <summary>Prints the table page by page as the print handler does; returns the page count.</summary>
		public static int PrintPages(BLBPTableContent t, int rowsPerPage)
		{
			// The same graphics and page bounds serve every page; the rows per page are set
			// through PrintArea's height.
			PrintPageEventArgs e = new PrintPageEventArgs(Graphics.FromImage(new Bitmap(800, 1000)),
				new Rectangle(0, 0, 800, 1000), new Rectangle(0, 0, 800, 1000), new PageSettings());
			// Print_NewSession is called before each run, so the test below expects repeated calls
			// on one table to give independent counts.
			t.Print_NewSession();
			int pages = 0;
			do
			{
				t.PrintArea = new Rectangle(50, 100, 700, rowsPerPage * t.FieldHeight_Print);
				t.PrintTableContent(e);
				// The caller advances CurrentPageNumber itself. The cap of 50 ends the loop if
				// HasMorePage never clears.
				t.CurrentPageNumber++;
				pages++;
			} while (t.HasMorePage && pages < 50);
			return pages;
		}

		[Fact]
		public void TablePrintsOverAsManyPagesAsItsRowsNeed()
		{
			ArrayList readings = new ArrayList();
			for (int i = 0; i < 30; i++) readings.Add(ChartTests.Rec(new DateTime(2026, 11, 1).AddDays(i), 120 + i, 80, 70));
			int maxOffset;
			BLBPTableContent t = Table(readings, new ArrayList(), out maxOffset);
			t.BeginDay = new DateTime(2026, 11, 1);
			t.EndDay = new DateTime(2026, 11, 30);
			// Thirty rows take 3 pages at 10 per page, 4 pages at 9 per page (9 + 9 + 9 + 3), and
			// 1 page at 30 per page.
			Assert.Equal(3, PrintPages(t, 10));
			Assert.False(t.HasMorePage);
			Assert.Equal(4, PrintPages(t, 9));
			Assert.Equal(1, PrintPages(t, 30));
		}

		[Fact]
		public void CommentBoxGrowsWithItsTextAndReportsTheTextOnLeaving()
		{
			MLCommentBox v = new MLCommentBox();
			using (Form f = Ui.Show(v, 100, 40))
			{
				bool rangeChanged = false, textChanged = false;
				v.ScrollRangeChange += (o, e) => rangeChanged = true;
				v.CommentTextChanged += (o, e) => textChanged = true;
				// Five lines in a form 40 pixels high make the box report a positive
				// SizeDifferential and raise ScrollRangeChange.
				v.CommentText = "one\r\ntwo\r\nthree\r\nfour\r\nfive";
				Assert.True(rangeChanged);
				int five = v.SizeDifferential;
				Assert.True(five > 0);
				((TextBox)v.Controls[0]).SelectedText = "\r\nsix\r\nseven";
				Assert.True(v.SizeDifferential > five);
				v.Notes = "one\r\ntwo";
				Assert.True(v.SizeDifferential < five);
				// Typing one character into a two-line text keeps the box smaller than with five
				// lines.
				Ui.Call(v.Controls[0], "OnKeyPress", new KeyPressEventArgs('x'));
				Assert.True(v.SizeDifferential < five);
				// The text is reported only when the inner text box loses focus.
				Ui.Call(v.Controls[0], "OnLostFocus", EventArgs.Empty);
				Assert.True(textChanged);
			}
		}

		[Fact]
		public void DegreeSelectorReportsTheBandPicked()
		{
			MLCommentDegreeSelector d = new MLCommentDegreeSelector();
			using (Form f = Ui.Show(d, 24, 96))
			{
				Ui.Paint(d);
				int picked = 0;
				d.CommentDegreeChanged += (o, i) => picked = i;
				// The 96-pixel selector holds four 24-pixel bands. y = 77 falls in the fourth
				// band, and picking closes the selector.
				Ui.Mouse(d, "OnMouseDown", 5, 3 * 24 + 5);
				Assert.Equal(4, picked);
				Assert.True(d.IsDisposed);
			}
		}

		[Fact]
		public void DownloadProgressShowsThePatientAndCountsUpToTheTotal()
		{
			DataDownloading d = new DataDownloading();
			d.PatientName = "Alice";
			d.PatientID = "P001";
			d.TotalRec = 3;
			Assert.Contains("Alice", d.Controls[1].Text);
			Assert.Contains("P001", d.Controls[1].Text);
			d.Show();
			int last = 0;
			DateTime until = DateTime.Now.AddSeconds(10);
			// Pumps messages until the dialog closes itself or ten seconds pass, keeping the last
			// count read; that count must reach TotalRec.
			while (!d.IsDisposed && DateTime.Now < until) { Application.DoEvents(); last = d.RecordDownloaded; }
			Assert.True(d.IsDisposed);
			Assert.Equal(3, last);
		}
	}
}
