/*
 * Prints through the main window's BeginPrint and PrintPage handlers into bitmaps and judges the
 * pages by counting dark or blue pixels. Each tab is checked for printing something of the right
 * kind, and the table for the page count its rows need.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using BPAControl;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class PrintTests
	{
		/// <summary>Prints the current tab through the main window's handlers; the pages as bitmaps.</summary>
		private static ArrayList Print(MainForm f)
		{
			// BeginPrint runs once, then PrintPage runs for as long as it sets HasMorePages, up to
			// 20 pages.
			ArrayList pages = new ArrayList();
			f.BeginPrint(f, new PrintEventArgs());
			PrintPageEventArgs e;
			do
			{
				Bitmap page = new Bitmap(850, 1100);
				Graphics g = Graphics.FromImage(page);
				g.Clear(Color.White);
				// The margin bounds are 650 by 900 pixels inside an 850 by 1100 page.
				e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), new PageSettings());
				f.PrintPage(f, e);
				pages.Add(page);
			} while (e.HasMorePages && pages.Count < 20);
			return pages;
		}

		/// <summary>
		/// Counts pixels darker than mid-grey in every channel.
		/// </summary>
		private static int Ink(object page)
		{
			return Ui.Count((Bitmap)page, c => c.R < 128 && c.G < 128 && c.B < 128);
		}

		[Fact]
		public void EachTabPrintsWhatItShows()
		{
			using (Program_ p = new Program_(PageTests.Store))
			{
				p.Select(1);
				ArrayList profile = Print(p.Form);
				Assert.Single(profile);
				Assert.True(Ink(profile[0]) > 200);

				((MLPushButton)p.Form.northPanel.Controls[5]).PerformClick();
				ArrayList graph = Print(p.Form);
				Assert.Single(graph);
				Bitmap g = (Bitmap)graph[0];
				// the filled band between systolic and diastolic, and the day numbers of the timeline
				Assert.True(Ui.Count(g, c => c.B - c.R > 50) > 1000);
				Assert.True(Ink(g) > Ink(profile[0]));
				PageTests.Press(p.Form.graphButtonPanel, "Correlationbtn");
				Assert.True(Ink(Print(p.Form)[0]) > 200);
			}
		}

		[Fact]
		public void TablePrintsItsRowsOverPagesThenItsComments()
		{
			StringBuilder store = new StringBuilder("<BPAData><Patient><ID>P1</ID><Name>Long</Name></Patient>");
			for (int i = 0; i < 100; i++)
				store.AppendFormat("<Measure><PatientID>P1</PatientID><recDt>{0:yyyy-MM-dd}T08:00:00</recDt><Sys>130</Sys><Dia>80</Dia><Pulse>70</Pulse><PP>50</PP><MAP>96</MAP><MAM>0</MAM><Arrhythmia>0</Arrhythmia></Measure>",
					new DateTime(2026, 1, 1).AddDays(i));
			store.Append("<Comment><PatientID>P1</PatientID><CommentID>1</CommentID><Degree>1</Degree><beginDay>2026-01-02T00:00:00</beginDay><endDay>2026-01-03T00:00:00</endDay><Comment>first</Comment></Comment></BPAData>");
			using (Program_ p = new Program_(store.ToString()))
			{
				p.Select(1);
				((MLPushButton)p.Form.northPanel.Controls[6]).PerformClick();
				ArrayList pages = Print(p.Form);
				// The title is scaled to the 650-pixel print width, and the rows share the rest of
				// the 900-pixel height.
				int head = p.Form.tableTitle.Height * 650 / p.Form.tableTitle.Width;
				int rowsPerPage = (900 - head) / p.Form.tableContent.FieldHeight_Print;
				// One page per rowsPerPage readings, rounded up, plus one page for the comments;
				// at 40 rows a page that is 3 + 1 = 4.
				Assert.Equal((100 + rowsPerPage - 1) / rowsPerPage + 1, pages.Count);
				foreach (object page in pages) Assert.True(Ink(page) > 100);
			}
		}
	}
}
