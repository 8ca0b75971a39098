using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;
using TabPage = BriveRel.General.TabPage;

namespace BPAControl
{
	/// <summary>
	/// Printing the current tab: the profile, what the graph page shows, or the table over as
	/// many pages as it needs followed by its comments.
	/// </summary>
	public partial class MainForm
	{
		public PrintDocument printDocument;
		private bool mPrintingComments;

		private void BuildPrinting()
		{
			printDocument = new PrintDocument();
			printDocument.BeginPrint += new PrintEventHandler(BeginPrint);
			printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
			MenuStrip menu = new MenuStrip();
			menu.BackColor = globalDefinition.SkinBlue;
			menu.Items.Add(globalDefinition.mnu_Print, null, new EventHandler(printItem_Click));
			Controls.Add(menu);
			MainMenuStrip = menu;
		}

		/// <summary>Asks for the printer, then prints the current tab on it; Cancel prints nothing.</summary>
		private void printItem_Click(object sender, EventArgs e)
		{
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = printDocument;
				if (dialog.ShowDialog(this) == DialogResult.OK) printDocument.Print();
			}
		}

		public void BeginPrint(object sender, PrintEventArgs e)
		{
			tableContent.Print_NewSession();
			mPrintingComments = false;
		}

		/// <summary>
		/// Mono places text on a printer's page as if its units were points while it draws shapes in
		/// hundredths of an inch, so each page is drawn on a bitmap and printed whole.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			using (Bitmap page = new Bitmap(e.PageBounds.Width * 2, e.PageBounds.Height * 2))
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				g.ScaleTransform(2, 2);
				PrintPageEventArgs onPage = new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings);
				PrintPage(sender, onPage);
				e.Graphics.DrawImage(page, e.PageBounds);
				e.HasMorePages = onPage.HasMorePages;
			}
		}

		public void PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle m = e.MarginBounds;
			e.HasMorePages = false;
			if (northPanel.TabPageNo == TabPage.PatientTab)
			{
				patientPage.PrintPatientProfile(e, m);
			}
			else if (northPanel.TabPageNo == TabPage.GraphTab)
			{
				PrintGraph(e.Graphics, m);
			}
			else
			{
				PrintTable(e, m);
			}
		}

		/// <summary>Each shown control of the graph page prints into its own part of the page.</summary>
		private void PrintGraph(Graphics g, Rectangle m)
		{
			float sx = (float)m.Width / graphArea.Width, sy = (float)m.Height / graphArea.Height;
			foreach (Control c in graphArea.Controls)
			{
				if (!c.Visible) continue;
				Rectangle area = new Rectangle(m.X + (int)(c.Left * sx), m.Y + (int)(c.Top * sy), (int)(c.Width * sx), (int)(c.Height * sy));
				if (c == commentSelector) { commentSelector.PrintArea = area; commentSelector.PrintGraph(g); }
				else if (c is MLLineChart) { ((MLLineChart)c).PrintArea = area; ((MLLineChart)c).PrintGraph(g); }
				else if (c is MLHorizBarChart) { ((MLHorizBarChart)c).PrintArea = area; ((MLHorizBarChart)c).PrintGraph(g); }
				else { correlationChart.PrintArea = area; correlationChart.PrintGraph(g); }
			}
		}

		/// <summary>
		/// The title and the rows that fit under it on each page; once the rows are done, the
		/// comments follow on pages of their own.
		/// </summary>
		private void PrintTable(PrintPageEventArgs e, Rectangle m)
		{
			if (!mPrintingComments)
			{
				tableTitle.PrintArea = new Rectangle(m.X, m.Y, m.Width, tableTitle.Height * m.Width / tableTitle.Width);
				tableTitle.PrintTableHead(e);
				int top = m.Y + tableTitle.PrintArea.Height;
				int rows = (m.Bottom - top) / tableContent.FieldHeight_Print;
				tableContent.PrintArea = new Rectangle(m.X, top, m.Width, rows * tableContent.FieldHeight_Print);
				tableContent.PrintTableContent(e);
				tableContent.CurrentPageNumber++;
				if (!tableContent.HasMorePage && tableContent.Comments.Count > 0)
				{
					mPrintingComments = true;
					tableContent.Print_NewSession();
					e.HasMorePages = true;
					return;
				}
			}
			else
			{
				tableContent.PrintArea = new Rectangle(m.X, m.Y, m.Width, m.Height);
				tableContent.PrintCommentsContent(e);
				tableContent.CurrentPageNumber++;
			}
			e.HasMorePages = tableContent.HasMorePage;
		}
	}
}
