/*
 * A scatter chart control that plots each measurement record at its Sys value on the x axis and
 * its Dia value on the y axis. It draws two threshold lines at SysStandard and DiaStandard and
 * puts a label in each of the four corners. On screen, OnPaint calls DrawGraph. PrintGraph maps
 * the same chart coordinates through OnToGraphics, scales them by PrintXScale and PrintYScale and
 * offsets them by PrintArea, so those three must be set before it is called. Axis settings are
 * kept in local copies and pushed to the base chart on every change, and both passes store each
 * point's hit rectangle back into the measure list.
 */
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class MLCorrelationChart : MLChart
	{
		#region private variable and object declare
		private int mSysStandard = 0;
		private int mDiaStandard = 0;
		private string mGraphTitle;
		private MLChart graph = new MLChart();
		/// <summary>
		/// Local axis settings; every setter below changes these and then assigns the whole value
		/// back to the base chart, which is the only way the base sees the change.
		/// </summary>
		private AxisData mxd;
		private AxisData myd;
		/// <summary>
		/// Holds MeasureRecMark items; DrawPoint and PrintPoint cast every element, so an item of
		/// any other type throws InvalidCastException while drawing.
		/// </summary>
		private System.Collections.ArrayList mMeasures = new System.Collections.ArrayList();
		private bool mHasData = false;
		#endregion

		#region constructor and deconstructor
		/// <summary>
		/// SupportsTransparentBackColor must be enabled before BackColor is set to Transparent,
		/// because WinForms rejects a transparent back color otherwise. The default axes (x 0 to 50
		/// step 10, y 0 to 260 step 20) reach the base chart only when OnLayout runs.
		/// </summary>
		public MLCorrelationChart()
		{
			this.SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor = Color.Transparent;
			this.charttype = ChartType.OneLine;

			this.axis = Axis.Both;
			mxd.Max = 50;
			mxd.Min = 0;
			mxd.Interval = 10;
			mxd.Title = "";
			myd.Max = 260;
			myd.Min = 0;
			myd.Interval = 20;
			myd.Title = "";
		}
		#endregion

		#region Override function
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawGraph(e.Graphics);
		}
		/// <summary>
		/// Pushes both axis copies before base layout so the base lays out with the current ranges.
		/// </summary>
		protected override void  OnLayout(LayoutEventArgs levent)
		{
			this.XAxisData = mxd;
			this.YAxisData = myd;
			base.OnLayout(levent);
		}
		#endregion

		#region User define function
		/// <summary>
		/// Corner labels are drawn first so the title, points and threshold lines sit on top of
		/// them. With no records, a red prompt is centred in the area right of the y axis: with
		/// Width 400, YAxisWidth 40 and a text width of 80, x = (400 + 40 - 80) / 2 = 180.
		/// </summary>
		public void DrawGraph(Graphics g)
		{
			DrawBackground(g);
			if (this.mMeasures.Count > 0)
			{
				DrawWorkArea(g);
				DrawPoint(g);
				DrawStandardLine(g);
			}
			else
			{
				string s = globalDefinition.gph_noDataPrompt;
				using (SolidBrush promptBrush = new SolidBrush(Color.Red))
					g.DrawString(s,globalDefinition.Arial9N,promptBrush,(Width + YAxisWidth - g.MeasureString(s,globalDefinition.Arial9N).Width) / 2,(Height-globalDefinition.Arial9N.Height) / 2);
			}
			
		}
		public void DrawWorkArea(Graphics g)
		{
			g.DrawString(mGraphTitle,globalDefinition.Arial8N,globalDefinition.TextBrush,GetWorkingArea.Left + 2, GetWorkingArea.Top + 2);
		}
		/// <summary>
		/// Only the Y of pt1 and the X of pt2 are used, so the zero in each PointF has no effect.
		/// The horizontal line runs from the y-axis edge to the right edge, and the vertical line
		/// runs from the top to Height - 13. Alpha 100 keeps both lines translucent over the
		/// points.
		/// </summary>
		public void DrawStandardLine(Graphics g)
		{
			Pen p = new Pen(Color.FromArgb(100,150,10,10),2);
			Point pt1 = new Point();
			Point pt2 = new Point();
			pt1 = globalDefinition.FromPointFToPoint(this.OnToGraphics(new PointF(0,this.DiaStandard)));
			pt2 = globalDefinition.FromPointFToPoint(this.OnToGraphics(new PointF(this.SysStandard,0)));
			g.DrawLine(p,YAxisWidth,pt1.Y,Width,pt1.Y);
			g.DrawLine(p,pt2.X,0,pt2.X,Height - 13);
			p.Dispose();
		}
		/// <summary>
		/// Each item is read, its RC3 is set to the hit rectangle around the screen point, and it
		/// is written back to the same index.
		/// </summary>
		public void DrawPoint(Graphics g)
		{
			MeasureRecMark meamark = new MeasureRecMark();
			Point pt = new Point(0,0);
			for (int i=0;i<this.mMeasures.Count;i++)
			{
				meamark = (MeasureRecMark)this.mMeasures[i];
				pt = globalDefinition.FromPointFToPoint(this.OnToGraphics(new PointF(meamark.mrec.Sys, meamark.mrec.Dia)));
				globalDefinition.DrawPoint(g,Color.Black,pt);
				meamark.RC3 = globalDefinition.GetPointRect(pt);
				this.mMeasures[i] = meamark;
				
			}
		}

		/// <summary>
		/// Labels sit 5 px from the edges; the left ones get 30 px more inset, the bottom ones
		/// start 35 px above the bottom, and the right ones are right-aligned by subtracting their
		/// measured width.
		/// </summary>
		public void DrawBackground(Graphics g)
		{
			int border = 5;
			Font font = globalDefinition.Arial8N;
			Brush brush = new SolidBrush (Color.Black);
			g.DrawString(globalDefinition.CorrelationUpLeft, font, brush, border + 30, border);
			g.DrawString(globalDefinition.CorrelationDownLeft, font, brush, border + 30, Height - 30 - border);
			g.DrawString(globalDefinition.CorrelationDownRight, font, brush, Width - border - g.MeasureString(globalDefinition.CorrelationDownRight,font).Width,Height - 30 - border);
			g.DrawString(globalDefinition.CorrelationUpRight, font,brush, Width - border - g.MeasureString(globalDefinition.CorrelationUpRight,font).Width, border);
			brush.Dispose();
		}

		/// <summary>
		/// Axis and grid are drawn here because printing does not go through the base paint. The
		/// final Invalidate triggers a screen repaint that resets RC3 to screen coordinates.
		/// </summary>
		public void PrintGraph(Graphics g)
		{
			PrintAxis(g);
			PrintGrid(g);
			PrintBackground(g);
			if (this.mMeasures.Count > 0)
			{
				PrintWorkArea(g);
				PrintPoint(g);
				PrintStandardLine(g);
			}
			else
			{
				string s = globalDefinition.gph_noDataPrompt;
				using (SolidBrush promptBrush = new SolidBrush(Color.Red))
					g.DrawString(s,globalDefinition.Arial9N,promptBrush,this.PrintArea.X + (this.PrintArea.Width + YAxisWidth - g.MeasureString(s,globalDefinition.Arial9N).Width) / 2,this.PrintArea.Y + (this.PrintArea.Height-globalDefinition.Arial9N.Height) / 2);
			}
			this.Invalidate();
		}
		
		public void PrintWorkArea(Graphics g)
		{
			// The screen offset of the title is scaled into print space and added to the PrintArea
			// origin; the font itself is not scaled.
			g.DrawString(mGraphTitle,globalDefinition.Arial8N,globalDefinition.TextBrush,PrintArea.X + (int)((GetWorkingArea.Left + 2)* PrintXScale), PrintArea.Y + (int)((GetWorkingArea.Top + 2) * PrintYScale));
		}
		/// <summary>
		/// Same geometry as DrawStandardLine, but in opaque black, with every screen coordinate
		/// scaled and offset by PrintArea.
		/// </summary>
		public void PrintStandardLine(Graphics g)
		{
			Pen p = new Pen(Color.Black,2);
			Point pt1 = new Point();
			Point pt2 = new Point();
			pt1 = globalDefinition.FromPointFToPoint(this.OnToGraphics(new PointF(0,mDiaStandard)));
			pt2 = globalDefinition.FromPointFToPoint(this.OnToGraphics(new PointF(mSysStandard,0)));
			g.DrawLine(p,PrintArea.X + (int) (YAxisWidth * PrintXScale),PrintArea.Y + (int)(pt1.Y * PrintYScale),PrintArea.X + (int)(Width * PrintXScale),PrintArea.Y + (int)(pt1.Y * PrintYScale));
			g.DrawLine(p,PrintArea.X + (int)(pt2.X * PrintXScale),PrintArea.Y,PrintArea.X + (int)(pt2.X * PrintXScale),PrintArea.Y + (int)((Height - 13) * PrintYScale));
			p.Dispose();
		}
		public void PrintPoint(Graphics g)
		{
			MeasureRecMark meamark = new MeasureRecMark();
			Point pt = new Point(0,0);
			PointF pt1 = new PointF(0,0);
			for (int i=0;i<this.mMeasures.Count;i++)
			{
				meamark = (MeasureRecMark)this.mMeasures[i];
				pt1 = this.OnToGraphics(new PointF(meamark.mrec.Sys, meamark.mrec.Dia));
				// Screen-space point from OnToGraphics, scaled per axis and shifted to the
				// PrintArea origin.
				pt = new Point(PrintArea.X + (int) (pt1.X * PrintXScale),PrintArea.Y + (int)(pt1.Y * PrintYScale));
				globalDefinition.DrawPoint(g,Color.Black,pt);
				// The hit rectangle is overwritten with printed coordinates, so after printing it
				// no longer matches the on-screen point until the next repaint, which PrintGraph
				// asks for.
				meamark.RC3 = globalDefinition.GetPointRect(pt);
				this.mMeasures[i] = meamark;
			}
		}
		/// <summary>
		/// Positions are scaled but text size is not, so right-aligned labels subtract the unscaled
		/// measured width after scaling.
		/// </summary>
		public void PrintBackground(Graphics g)
		{
			int border = 5;
			Font font = globalDefinition.Arial8N;
			Brush brush = new SolidBrush (Color.Black);
			g.DrawString(globalDefinition.CorrelationUpLeft, font, brush, this.PrintArea.X + (border + 30) * PrintXScale, this.PrintArea.Y + border * PrintYScale);
			g.DrawString(globalDefinition.CorrelationDownLeft, font, brush, PrintArea.X + (border + 30) * PrintXScale, this.PrintArea.Y + (Height - 30 - border) * PrintYScale);
			g.DrawString(globalDefinition.CorrelationDownRight, font, brush, this.PrintArea.X + (Width - border) * PrintXScale - g.MeasureString(globalDefinition.CorrelationDownRight,font).Width,this.PrintArea.Y + (Height - 30 - border) * PrintYScale);
			g.DrawString(globalDefinition.CorrelationUpRight, font,brush, this.PrintArea.X + (this.Width - border) * PrintXScale - g.MeasureString(globalDefinition.CorrelationUpRight,font).Width,this.PrintArea.Y + border * PrintYScale);		
			brush.Dispose();
		}

		/// <summary>
		/// Hides the base method and goes through the XAxisData property so the local copy and the
		/// base stay in step.
		/// </summary>
		public new void SetXAxis(AxisData xad)
		{
			this.XAxisData = xad;
		}
		public new void SetYAxis(AxisData yad)
		{
			this.YAxisData = yad;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Invalidate followed by Update forces an immediate, synchronous repaint after each
		/// assignment.
		/// </summary>
		public AxisData XAxisData
		{
			get 
			{
				return this.mxd;
			}
			set 
			{
				this.mxd = value;
				base.XAxisData = this.mxd;
				this.Invalidate();
				this.Update();
			}
		}
		public AxisData YAxisData
		{
			get 
			{
				return this.myd;
			}
			set 
			{
				this.myd = value;
				base.YAxisData = this.myd;
				this.Invalidate();
				this.Update();
			}
		}
		public string GraphTitle
		{
			get 
			{
				return this.mGraphTitle;
			}
			set 
			{
				// A repaint happens only when the title actually changes.
				if (this.mGraphTitle != value)
				{
					this.mGraphTitle = value;
					this.Invalidate();
					this.Update();
				}
			}
		}
		/// <summary>
		/// Changes one member of the local copy, then reassigns the whole copy to the base and
		/// repaints.
		/// </summary>
		public new int XLabelMax
		{
			get 
			{
				return this.mxd.Max;
			}
			set 
			{
				mxd.Max = value;
				base.XAxisData = this.mxd;
				this.Invalidate();
				this.Update();
			}
		}
		public new int XLabelMin
		{
			get 
			{
				return this.mxd.Min;
			}
			set 
			{
				this.mxd.Min = value;
				base.XAxisData = this.mxd;
				this.Invalidate();
				this.Update();
			}
		}
		public new int XInterval
		{
			get 
			{
				return this.mxd.Interval;
			}
			set 
			{
				this.mxd.Interval = value;
				base.XAxisData = this.mxd;
				this.Invalidate();
				this.Update();
			}
		}
		public new int YLabelMax
		{
			get 
			{
				return this.myd.Max;
			}
			set 
			{
				this.myd.Max = value;
				base.YAxisData = this.myd;
				this.Invalidate();
				this.Update();
			}
		}
		public new int YLabelMin
		{
			get 
			{
				return this.myd.Min;
			}
			set 
			{
				this.myd.Min = value;
				base.YAxisData = this.myd;
				this.Invalidate();
				this.Update();
			}
		}
		
		public new string XAxisTitle
		{
			get
			{
				return this.mxd.Title;
			}
			set
			{
				this.mxd.Title = value;
				base.XAxisData = this.mxd;
				this.Invalidate();
				this.Update();
			}
		}
		public new string YAxisTitle
		{
			get 
			{
				return this.myd.Title;
			}
			set 
			{
				this.myd.Title = value;
				base.YAxisData = this.myd;
				this.Invalidate();
				this.Update();
			}
		}
		public new int YInterval
		{
			get
			{
				return this.myd.Interval;
			}
			set
			{
				this.myd.Interval = value;
				base.YAxisData = this.myd;
				this.Invalidate();
				this.Update();
			}
		}
		/// <summary>
		/// The getter returns the live list, so items added through it are shown only at the next
		/// paint. Assigning null makes the next DrawGraph or PrintGraph throw when Count is read.
		/// </summary>
		public System.Collections.ArrayList MeasureRecs 
		{
			get
			{
				return this.mMeasures;
			}
			set 
			{
				this.mMeasures = value;
				this.Invalidate();
				this.Update();
			}
		}
		/// <summary>
		/// Chart-unit position of the vertical threshold line; it repaints only when the value
		/// changes.
		/// </summary>
		public int SysStandard
		{
			get
			{
				return this.mSysStandard;
			}
			set
			{
				if (this.mSysStandard != value)
				{
					this.mSysStandard = value;
					this.Invalidate();
					this.Update();
				}
			}
		}
		/// <summary>
		/// Chart-unit position of the horizontal threshold line; it repaints only when the value
		/// changes.
		/// </summary>
		public int DiaStandard
		{
			get
			{
				return this.mDiaStandard;
			}
			set
			{
				if (this.mDiaStandard != value)
				{
					this.mDiaStandard = value;
					this.Invalidate();
					this.Update();
				}
			}
		}	
		/// <summary>
		/// Hides the base property and forwards to it; these scales multiply every screen
		/// coordinate in the Print methods.
		/// </summary>
		public new float PrintXScale
		{
			get 
			{
				return base.PrintXScale;
			}
			set 
			{
				if (base.PrintXScale != value)
				{
					base.PrintXScale = value;
				}
			}
		}
		public new float PrintYScale
		{
			get
			{
				return base.PrintYScale;
			}
			set
			{
				if (this.PrintYScale != value)
				{
					base.PrintYScale = value;
				}
			}
		}
		/// <summary>
		/// Its X and Y are added to every printed coordinate, so it places the chart on the page.
		/// </summary>
		public new Rectangle PrintArea
		{
			get
			{
				return base.PrintArea;
			}
			set
			{
				base.PrintArea = value;
			}
		}
		#endregion
	}
}
