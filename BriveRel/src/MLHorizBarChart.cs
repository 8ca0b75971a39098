/*
 * A bar-chart control built on MLChart that draws one horizontal bar per bucket of StatData,
 * either on screen or scaled for printing. Bucket i covers values i*Space to (i+1)*Space, and its
 * length is that bucket's count as a percentage of Population. OnLayout and the axis property
 * setters copy the local axis values mxd and myd to the base chart. The base chart supplies the
 * working area, the scales and OnToGraphics for positioning. Setting StatData calls CheckScale,
 * which divides by Population, so Population must be assigned before StatData.
 */
using System.Drawing;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class MLHorizBarChart : MLChart
	{
		#region private variables
		MLChart graph = new MLChart();
		private HistoRec mSelectedRec;
		private string mGraphTitle;
		/// <summary>
		/// Local copies of the axis settings; changes to them reach the base chart only when they
		/// are assigned to base.XAxisData or base.YAxisData.
		/// </summary>
		private AxisData mxd;
		private AxisData myd;
		/// <summary>
		/// Counts per bucket; with the default Space of 10, the 30 buckets span values 0 to 300.
		/// </summary>
		private int[] arr = new int[30];
		private int mUpLimit = 300;
		private int mLowLimit;
		private int mSpace = 10;
		private int mPopulation;
		private bool mHasData;
		#endregion

		public MLHorizBarChart()
		{
			SetStyle(ControlStyles.ResizeRedraw|ControlStyles.UserPaint|ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor = Color.Transparent;
				charttype = ChartType.OneLine;
				axis = Axis.Both;
				// The X axis carries percentages (0 to 50 in steps of 10) and the Y axis carries
				// bucket values (0 to 260 in steps of 20).
				mxd.Max = 50;
				mxd.Min = 0;
				mxd.Interval = 10;
				mxd.Title = "";
				myd.Max = 260;
				myd.Min = 0;
				myd.Interval = 20;
				myd.Title = "";
		}


		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint (e);
			this.DrawGraph(e.Graphics);

		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Goes through this class's setters, which also invalidate, so the base lays out with
			// the current local axis settings.
			this.XAxisData = mxd;
			this.YAxisData = myd;
			base.OnLayout(levent);	
		}
		public void DrawGraph(Graphics g)
		{
			string tmptxt;
			// Draw the graph bar
			if (HasData)
			{
				this.DrawBar(g);
				this.DrawWorkArea(g);
			}
			else
			{
				tmptxt = globalDefinition.gph_noDataPrompt;

				using (SolidBrush promptBrush = new SolidBrush(Color.Red))
				g.DrawString(tmptxt,
					globalDefinition.Arial9N,
					promptBrush,
					(this.Width + YAxisWidth - g.MeasureString(tmptxt, globalDefinition.Arial9N).Width) / 2  ,
						(int)(this.Height - globalDefinition.Arial9N.Height) / 2);
			}
		}
        
		/// <summary>
		/// Picks the X axis maximum from the largest bucket percentage, leaving some headroom above
		/// it; for example 45 out of 200 gives 22 percent, which sets the maximum to 50. A maximum
		/// of 0 percent, or one above 100, leaves XLabelMax unchanged.
		/// </summary>
		public void CheckScale()
		{
			int currPercent = 0;
			int maxPercent = 0;
			for (int mRec = 0; mRec < arr.GetLength(0); mRec++)
			{
				currPercent = (int)(100f * arr[mRec] / Population);
				if (currPercent > maxPercent) maxPercent = currPercent;
			}

			if (maxPercent <= 20 && maxPercent > 0)
				XLabelMax = 30;
			else if (maxPercent <= 40 && maxPercent > 20)
				XLabelMax = 50;
			else if (maxPercent <= 60 && maxPercent > 40)
				XLabelMax = 70;
			else if (maxPercent <= 80 && maxPercent > 60)
				XLabelMax = 90;
			else if (maxPercent <= 100 && maxPercent > 80)
				XLabelMax = 100;

		}

		public void DrawWorkArea(Graphics g)
		{
			// The title sits just inside the top-left corner, and the vertical axis starts 30
			// pixels lower so the two do not overlap.
			g.DrawString(mGraphTitle, 
				globalDefinition.Arial8N,
				globalDefinition.TextBrush,
				GetWorkingArea.Left+2,
				GetWorkingArea.Top+2);
			Pen axisPen = new Pen(Color.Black, 2);
			g.DrawLine(axisPen,
				GetWorkingArea.Left,
				GetWorkingArea.Top+30,
				GetWorkingArea.Left,
				GetWorkingArea.Bottom);
			g.DrawLine(axisPen,
				GetWorkingArea.Left,
				GetWorkingArea.Bottom,
				GetWorkingArea.Right,
				GetWorkingArea.Bottom);
			axisPen.Dispose();


		}
		/// <summary>
		/// Maps each bucket's (percentage, lower bound) point to pixels and fills a bar 8*GetYscale
		/// tall whose bottom edge is the mapped Y. The bar's width runs from YAxisWidth to the
		/// mapped X.
		/// </summary>
		public void DrawBar(Graphics g)
		{
			PointF pixp=new PointF(0,0);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			HistoRec tmpRec = new HistoRec();
			for (int i = 0; i < arr.GetLength(0); i++)
			{
				// With Space 10, bucket 3 gives FromValue 30 and ToValue 40.
				tmpRec.FromValue = i * Space;
				tmpRec.ToValue = (i + 1) * Space;
				tmpRec.Percentage = (int)(100f * arr[i] / Population);
				pixp = OnToGraphics(new PointF(tmpRec.Percentage,tmpRec.FromValue));
				g.FillRectangle(globalDefinition.FilledBrush,
						GetWorkingArea.Left,
						pixp.Y - (int)(8 * GetYscale),
						pixp.X - YAxisWidth,
						(int)(8 * GetYscale));
			}
		}

		/// <summary>
		/// Unlike the XAxisData setter, this does not invalidate or repaint the control.
		/// </summary>
		public void SetXAxis(AxisData xad)
		{
			base.XAxisData = mxd = xad;
		}

		public void SetYAxis(AxisData yad)
		{
			base.YAxisData = myd = yad;
		}
		/// <summary>
		/// Print coordinates are the PrintArea origin plus the screen coordinate times the print
		/// scale; for example, PrintArea.X 100, PrintXScale 2 and Left 40 give 180.
		/// </summary>
		public void PrintGraph(Graphics g)
		{
			string tmptxt;
			// Draw the graph bar
			this.PrintAxis(g);
			this.PrintGrid(g);
			if (HasData)
			{
				this.PrintBar(g);
				this.PrintWorkArea(g);
			}
			else
			{
				tmptxt = globalDefinition.gph_noDataPrompt;

				using (SolidBrush promptBrush = new SolidBrush(Color.Red))
				g.DrawString(tmptxt,
					globalDefinition.Arial9N,
					promptBrush,
					PrintArea.X + (int)((this.Width + YAxisWidth - g.MeasureString(tmptxt, globalDefinition.Arial9N).Width) * PrintXScale/ 2f),
					PrintArea.Y + (int)((this.Height - globalDefinition.Arial9N.Height) * PrintYScale) / 2);
			}
		}
		public void PrintWorkArea(Graphics g)
		{
			// The title is offset 20 screen units from the left here, against 2 on screen.
			g.DrawString(mGraphTitle, 
				globalDefinition.Arial8N,
				globalDefinition.TextBrush,
				PrintArea.X + (int)((GetWorkingArea.Left + 20) * PrintXScale),
				PrintArea.Y + (int)((GetWorkingArea.Top + 2) * PrintYScale));
			Pen axisPen = new Pen(Color.Black, 2);
			g.DrawLine(axisPen,
				PrintArea.X + (int)(GetWorkingArea.Left * PrintXScale),
				PrintArea.Y + (int)((GetWorkingArea.Top + 30) * PrintYScale),
				PrintArea.X + (int)(GetWorkingArea.Left * PrintXScale),
				PrintArea.Y + (int)(GetWorkingArea.Bottom * PrintYScale));
			g.DrawLine(axisPen,
				PrintArea.X + (int)(GetWorkingArea.Left * PrintXScale),
				PrintArea.Y + (int)(GetWorkingArea.Bottom * PrintYScale),
				PrintArea.X + (int)(GetWorkingArea.Right * PrintXScale),
				PrintArea.Y + (int)(GetWorkingArea.Bottom * PrintYScale));
			axisPen.Dispose();
		}
		/// <summary>
		/// Repeats DrawBar's geometry, then scales each coordinate into the print area.
		/// </summary>
		public void PrintBar(Graphics g)
		{
			PointF pixp=new PointF(0,0);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			HistoRec tmpRec = new HistoRec();
			for (int i = 0; i < arr.GetLength(0); i++)
			{
				tmpRec.FromValue = i * Space;
				tmpRec.ToValue = (i + 1) * Space;
				tmpRec.Percentage = (int)(100f * arr[i] / Population);
				pixp = OnToGraphics(new PointF(tmpRec.Percentage,tmpRec.FromValue));
				g.FillRectangle(globalDefinition.FilledBrush,
					PrintArea.X + (int)(GetWorkingArea.Left *PrintXScale),
					PrintArea.Y + (int)((pixp.Y - (int)(8 * GetYscale)) * PrintYScale),
					(int)((pixp.X - YAxisWidth) * PrintXScale),
					(int)(8 * GetYscale) * PrintYScale);
			}
		}
		#region Properties
		public bool HasData
		{
			// Only stores the flag; the change is not drawn until the next paint.
			set { if (mHasData != value) {mHasData = value; }}
			get { return mHasData;}
		}
		public AxisData XAxisData
			{ set { mxd = value; base.XAxisData = mxd;Invalidate();Update();}
				get { return mxd;}}
		public AxisData YAxisData
		{ set { myd = value; base.YAxisData = myd;Invalidate();Update();}
			get { return myd;}}
		public string GraphTitle
		{
			set 
			{
				if (mGraphTitle != value)
				{
					mGraphTitle = value;
					Invalidate();Update();
				}
			}
			get {return mGraphTitle; }
		}
		public int XLabelMax
		{
			// Skips the base update and repaint when the value is unchanged, so a repeated
			// CheckScale result does not redraw.
			set { if (mxd.Max != value) { mxd.Max = value; base.XAxisData = mxd;Invalidate();Update();}}
			get { return mxd.Max;}
		}
		public int XLabelMin
			{set {mxd.Min = value; base.XAxisData = mxd;Invalidate();Update();}
				get {return mxd.Min;}
		}
		public int XInterval
			{set {mxd.Interval = value; base.XAxisData = mxd;Invalidate();Update();}
				get {return mxd.Interval;}
		}
		public int YLabelMax
		{set {myd.Max = value; base.YAxisData = myd;Invalidate();Update();}
			get {return myd.Max;}
		}
		public int YLabelMin
		{set {myd.Min = value; base.YAxisData = myd;Invalidate();Update();}
			get {return myd.Min;}
		}
		public string XAxisTitle
			{set {mxd.Title = value; base.XAxisData = mxd;Invalidate();Update();}
				get {return mxd.Title;}
		}
		public string YAxisTitle
		{set {myd.Title = value; base.YAxisData = myd;Invalidate();Update();}
			get {return myd.Title;}
		}
		public int YInterval
		{set {myd.Interval = value; base.YAxisData = myd;Invalidate();Update();}
			get {return myd.Interval;}
		}
		public int[] StatData
			{set {arr = value; CheckScale();}
				get {return arr;}}
		public int UpLimit
		{
			get { return mUpLimit;}
			set { mUpLimit = value;}
		}
		public int LowLimit
		{
			get { return mLowLimit;}
			set { mLowLimit = value;}
		}
		public int Space
		{
			set { mSpace = value;}
			get { return mSpace;}
		}
		public int Population
		{
			set { mPopulation = value;}
			get { return mPopulation;}

		}
		/// <summary>
		/// These pass straight through to the base, so the print methods and the base share one
		/// value.
		/// </summary>
		new public float PrintXScale
		{
			set { if (base.PrintXScale != value) {base.PrintXScale = value; }}
			get { return base.PrintXScale; }
		}
		new public float PrintYScale
		{
			set { if (base.PrintYScale != value) {base.PrintYScale = value; }}
			get { return base.PrintYScale; }
		}
		new public Rectangle PrintArea
		{
			set {base.PrintArea = value;}
			get {return base.PrintArea;}
		}
		#endregion
	}
}
