/*
 * Drives the line, histogram and correlation charts directly, without the main window. Each test
 * builds a chart, hosts it in a form and paints it. It then reads back the hit rectangles that
 * painting stores on each MeasureRecMark, the tooltip held as the chart's first child control, or
 * pixel colours. Rec and Readings are also used by the other test classes, so changing their
 * values shifts expectations there too.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BriveRel;
using BriveRel.General;
using Xunit;

namespace BPA.Tests
{
	public class ChartTests
	{
		/// <summary>
		/// Builds one reading whose pulse pressure and mean arterial pressure are derived with
		/// integer arithmetic: for example, 132/84 gives PP 48 and MAP 84 + 48/3 = 100.
		/// </summary>
		public static MeasureRecMark Rec(DateTime dt, int sys, int dia, int pulse)
		{
			MeasureRecMark m = new MeasureRecMark();
			m.mrec.recDt = dt; m.mrec.Sys = sys; m.mrec.Dia = dia; m.mrec.Pulse = pulse;
			m.mrec.PP = sys - dia; m.mrec.MAP = dia + (sys - dia) / 3;
			return m;
		}

		/// <summary>
		/// Three readings on the first, second and fourth day of the range that LineChart sets,
		/// leaving the third day empty. The second reading is the highest in systolic, diastolic
		/// and pulse.
		/// </summary>
		public static ArrayList Readings()
		{
			return new ArrayList { Rec(new DateTime(2026, 12, 1, 8, 0, 0), 132, 84, 70), Rec(new DateTime(2026, 12, 2, 8, 0, 0), 150, 95, 80),
				Rec(new DateTime(2026, 12, 4, 8, 0, 0), 128, 80, 66) };
		}

		/// <summary>
		/// The date range spans exactly the days of Readings, and the limits 135/85 match the ones
		/// the main window is expected to use.
		/// </summary>
		private static MLLineChart LineChart(ChartType type, ArrayList recs)
		{
			MLLineChart c = new MLLineChart();
			c.charttype = type;
			c.MeasureRecs = recs;
			c.BeginDate = new DateTime(2026, 12, 1);
			c.EndDate = new DateTime(2026, 12, 4);
			c.SysStandard = 135;
			c.DiaStandard = 85;
			return c;
		}

		/// <summary>
		/// Matches the pale yellow used to mark transfer days; ControlTests uses the same colour
		/// test.
		/// </summary>
		private static bool Yellowish(Color c) { return c.R > 240 && c.G > 240 && c.B < 235; }

		[Fact]
		public void LineChartShowsTheTooltipOfThePointUnderThePointer()
		{
			MLLineChart c = LineChart(ChartType.Filled, Readings());
			using (Form f = Ui.Show(c, 400, 200))
			{
				Ui.Paint(c);
				// The rectangles exist only after painting, so the paint above must come first.
				MeasureRecMark second = (MeasureRecMark)c.MeasureRecs[1];
				Assert.True(second.RC.Top < second.RC2.Top, "systolic above diastolic");
				// Points at the diastolic point of the second reading; its tooltip still lists the
				// day and both pressures.
				Ui.Mouse(c, "OnMouseMove", second.RC2.X + 4, second.RC2.Y + 4);
				MLTooltip tip = (MLTooltip)c.Controls[0];
				Assert.True(tip.Visible);
				Assert.Contains("2026/12/02", tip.tipText);
				Assert.Contains("Sys: 150", tip.tipText);
				Assert.Contains("Dia: 95", tip.tipText);
				// A point far from every reading hides the tooltip again.
				Ui.Mouse(c, "OnMouseMove", 1, 1);
				Assert.False(tip.Visible);
			}
		}

		[Fact]
		public void PulseChartPlacesPointsByDayAndValueAndMarksTransferDays()
		{
			MLLineChart c = LineChart(ChartType.OneLine, Readings());
			using (Form f = Ui.Show(c, 400, 200))
			{
				// Without a transfer log no column is marked, so any yellow found later comes from
				// the transfer.
				Assert.Equal(0, Ui.Count(Ui.Paint(c), Yellowish));
				DataTransferRec t = new DataTransferRec();
				t.tranDate = new DateTime(2026, 12, 2, 9, 0, 0);
				c.DataTransferLog = new ArrayList { t };
				Bitmap bmp = Ui.Paint(c);
				Rectangle a = ((MeasureRecMark)c.MeasureRecs[0]).RC3, b = ((MeasureRecMark)c.MeasureRecs[1]).RC3;
				Assert.True(b.X > a.X && b.Y < a.Y, "a later, higher pulse is right of and above the first");
				// y 150 lies inside the plot of the 200-pixel-high chart, 12 pixels right of the
				// left edge of the second reading's pulse point.
				Assert.True(Yellowish(bmp.GetPixel(b.X + 12, 150)), "the transfer day's column is marked");
				Ui.Mouse(c, "OnMouseMove", b.X + 4, b.Y + 4);
				Assert.Contains("Pulse: 80", ((MLTooltip)c.Controls[0]).tipText);
			}
		}

		private static Bitmap PrintChart(MLLineChart c, Rectangle area)
		{
			// The page extends 100 pixels past the print area on the right and bottom, so drawing
			// that overruns the area still lands on the bitmap.
			Bitmap page = new Bitmap(area.Right + 100, area.Bottom + 100);
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				// PrintArea must be set before PrintGraph, which draws into it.
				c.PrintArea = area;
				c.PrintGraph(g);
			}
			return page;
		}

		[Fact]
		public void PrintedChartsClipAReadingPastTheLastDayAtThePlotsPrintedEdge()
		{
			foreach (ChartType type in new ChartType[] { ChartType.OneLine, ChartType.Filled })
			{
				ArrayList readings = Readings();
				MLLineChart c = LineChart(type, readings);
				using (Form f = Ui.Show(c, 400, 200))
				{
					Ui.Paint(c);
					Rectangle area = new Rectangle(100, 100, 800, 400);
					// The same chart is printed twice: once as is, and once after a fourth
					// reading, two days past EndDate, is added to the list passed in. Any pixel
					// difference therefore comes from that reading.
					Bitmap within = PrintChart(c, area);
					readings.Add(Rec(new DateTime(2026, 12, 6, 8, 0, 0), 140, 90, 90));
					Bitmap past = PrintChart(c, area);
					// the last printed working-area column, scaled by 2
					int edge = area.X + (int)(c.GetWorkingArea.X * 2f) + (int)(c.GetWorkingArea.Width * 2f);
					int differ = 0;
					// The print area is 800 pixels wide for a chart shown 400 wide, hence the
					// factor 2 in the edge. The loop scans the strip between the edge less one
					// working-area left margin and the edge itself.
					for (int x = edge - c.GetWorkingArea.X + 2; x < edge - 1; x++)
						for (int y = area.Top; y < area.Bottom; y++)
							if (within.GetPixel(x, y) != past.GetPixel(x, y)) differ++;
					Assert.True(differ > 0, type.ToString());
				}
			}
		}

		[Fact]
		public void ChartsWithoutReadingsShowTheNoDataPrompt()
		{
			// Each kind of chart, with no readings or no data, must paint more than 20 strongly
			// red pixels, which the test takes as the prompt.
			foreach (MLChart c in new MLChart[] { LineChart(ChartType.Filled, new ArrayList()), new MLHorizBarChart(), new MLCorrelationChart() })
			{
				using (Form f = Ui.Show(c, 300, 200))
				{
					Assert.True(Ui.Count(Ui.Paint(c), p => p.R > 200 && p.G < 80 && p.B < 80) > 20, c.GetType().Name);
				}
			}
		}

		[Fact]
		public void HistogramDrawsBandsAndScalesItsAxisToTheLargestShare()
		{
			MLHorizBarChart c = new MLHorizBarChart();
			using (Form f = Ui.Show(c, 300, 300))
			{
				int[] bands = new int[30];
				// Three of four readings in one band make a largest share of 75%, for which the
				// axis is expected to end at 90.
				bands[12] = 3; bands[13] = 1;
				c.Population = 4;
				c.StatData = bands;
				c.HasData = true;
				Assert.Equal(90, c.XLabelMax);
				Assert.True(Ui.Count(Ui.Paint(c), p => p.B - p.R > 50) > 50);
				bands = new int[30];
				// Five bands of one reading each give a largest share of 20% and an axis end of
				// 30.
				bands[8] = 1; bands[9] = 1; bands[10] = 1; bands[11] = 1; bands[12] = 1;
				c.Population = 5;
				c.StatData = bands;
				Assert.Equal(30, c.XLabelMax);
				// An AxisData set whole through SetYAxis must still hold after the next layout.
				AxisData y = ((MLChart)c).YAxisData;
				y.Max = 200;
				c.SetYAxis(y);
				c.PerformLayout();
				Assert.Equal(200, ((MLChart)c).YAxisData.Max);
			}
		}

		[Fact]
		public void CorrelationPlotsEachReadingAtSystolicAgainstDiastolic()
		{
			MLCorrelationChart c = new MLCorrelationChart();
			c.XLabelMax = 220; c.XLabelMin = 60; c.XInterval = 20;
			c.YLabelMax = 140; c.YLabelMin = 40; c.YInterval = 20;
			c.SysStandard = 135; c.DiaStandard = 85;
			c.MeasureRecs = Readings();
			using (Form f = Ui.Show(c, 400, 300))
			{
				Ui.Paint(c);
				for (int i = 0; i < 3; i++)
				{
					MeasureRecMark m = (MeasureRecMark)c.MeasureRecs[i];
					// Each reading's rectangle must equal the one built around its (systolic,
					// diastolic) point mapped to pixels, so painting and this mapping must agree.
					Point p = globalDefinition.FromPointFToPoint(c.OnToGraphics(new PointF(m.mrec.Sys, m.mrec.Dia)));
					Assert.Equal(globalDefinition.GetPointRect(p), m.RC3);
				}
				Rectangle high = ((MeasureRecMark)c.MeasureRecs[1]).RC3, low = ((MeasureRecMark)c.MeasureRecs[2]).RC3;
				// The second reading, 150/95, must lie right of and above the third, 128/80.
				Assert.True(high.X > low.X && high.Y < low.Y);

				// axes set whole stay set through the next layout
				AxisData x = c.XAxisData, y = c.YAxisData;
				x.Max = 200; y.Max = 120;
				c.SetXAxis(x);
				c.SetYAxis(y);
				c.PerformLayout();
				Assert.Equal(200, ((MLChart)c).XAxisData.Max);
				Assert.Equal(120, ((MLChart)c).YAxisData.Max);
			}
		}
	}
}
