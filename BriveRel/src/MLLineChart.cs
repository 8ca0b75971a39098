/*
 * Draws blood pressure readings in a WinForms chart control, either as one pulse line or as a
 * filled band between systolic and diastolic values, with shaded day columns for data transfers, a
 * hover tooltip and a matching print path. Each reading's x value is its time in days since
 * BeginDate, mapped to pixels through the base class's OnToGraphics. The paint pass stores a small
 * hit rectangle per reading back into the MeasureRecs list, and the mouse handler tests the
 * pointer against those rectangles to pick the record the tooltip shows. The Print methods repeat
 * the drawing, scaling screen coordinates by PrintXScale and PrintYScale and offsetting them by
 * PrintArea, and they overwrite the same hit rectangles. Axis settings live in two AxisData fields
 * that each setter edits and then pushes to the base class; BeginDate must be set before EndDate,
 * because EndDate measures the axis maximum from it.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Drawing2D;
using BriveRel.General;
using BriveRel;

namespace BriveRel {
    /// <summary>
    /// The chart type selects the paint, print and hit-test path; only OneLine and Filled draw
    /// data, and any other type leaves just the title on screen and no tooltip.
    /// </summary>
    public class MLLineChart : MLChart
    {
        private int mCurrentIndex = 0;

        private MeasureRecMark mSelectedRec = new MeasureRecMark();
        private bool mInRegion = false;
        private MLChart graph = new MLChart();
        /// <summary>
        /// Holds MeasureRecMark values, cast on every read; paint and print fill in each element's
        /// hit rectangles RC, RC2 or RC3 and write the element back into the list.
        /// </summary>
        private ArrayList mMeasures = new ArrayList();
        /// <summary>
        /// Entries are cast to DataTransferRec; each one shades its day on the chart.
        /// </summary>
        private ArrayList mDataTransferLog = new ArrayList();
        /// <summary>
        /// Day that maps to x 0; DateTime(0) falls in year 1, which the transfer mark methods treat
        /// as no start set.
        /// </summary>
        private  DateTime mStartDay = new DateTime(0);
        private  DateTime mEndDay = new DateTime(0);

        /// <summary>
        /// The constructor only fills these fields; MLChart receives them when a setter runs or
        /// when OnLayout pushes them through the setters.
        /// </summary>
        private AxisData mxd;
        private AxisData myd;

        /// <summary>
        /// Values for the two horizontal reference lines in filled mode, drawn only when
        /// mDrawStandLine is set.
        /// </summary>
        private int mSysStandard = 0;
        private int mDiaStandard = 0;

        private bool mDrawStandLine = false;

        private MLTooltip mGraphTip  = new MLTooltip();

        /// <summary>
        /// Index into mMeasures of the last hit found by CheckOneLine or CheckFilled; a test that
        /// finds nothing leaves the old value.
        /// </summary>
        private int mToolTipID = 0;

        private DateFormat mdateFormat = DateFormat.yyyymmdd;

        private string mGraphTitle = "";

        public MLLineChart()
        {
            // Double buffering with all painting in WM_PAINT keeps the frequent Invalidate and
            // Update calls from the setters from flickering; ResizeRedraw repaints on every
            // resize.
            SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.BackColor = Color.Transparent;
            charttype = ChartType.OneLine;
            axis = BriveRel.General.Axis.Yonly;

            mxd.Max = 19;
            mxd.Min = 0;
            mxd.Interval = 1;
            mxd.Title = "Day";

            myd.Max = 220;
            myd.Min = 40;
            myd.Interval = 20;
            myd.Title = "mmHg";

            // The tooltip is a hidden child control that OnMouseMove places, fills and shows.
            mGraphTip.Size = new Size(100,55);
            mGraphTip.Visible = false;
            this.Controls.Add(mGraphTip);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
            // Drawn after the base paint, so the title and data sit over whatever MLChart paints.
            DrawGraph(e.Graphics);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Going through the setters pushes both fields into MLChart before its layout runs;
            // each setter also invalidates and updates.
            XAxisData = mxd;
            YAxisData = myd;
            base.OnLayout (levent);
        }

        /// <summary>
        /// mInRegion makes the tooltip build once on entering a mark and hide once on leaving all
        /// marks; moving from one mark straight onto another keeps the first text, since the flag
        /// never clears in between.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            if (this.charttype == ChartType.OneLine)
            {
                if (CheckOneLine(e.X, e.Y))
                {
                    if (!mInRegion)
                    {
                        mInRegion = true;
                        // The tooltip is first put at the pointer, then its rectangle and the
                        // control bounds go to DetectRCConflict by reference, and the resulting
                        // trc gives the final location.
                        mGraphTip.Location = new Point( e.X,e.Y );
                        Rectangle irc = new Rectangle(0,0,this.Width, this.Height);
                        Rectangle trc = new Rectangle(mGraphTip.Left,mGraphTip.Top,mGraphTip.Width,mGraphTip.Height);
                        globalDefinition.DetectRCConflict(ref irc, ref trc);
                        mGraphTip.Location = new Point(trc.Left,trc.Top);
                        // mToolTipID was just set by the hit test above, so it names the record
                        // under the pointer.
                        MeasureRecMark msr = (MeasureRecMark) mMeasures[mToolTipID];
                        // Four lines: date in mdateFormat, systolic, diastolic and pulse, each
                        // ended by CarryReturn; both chart modes use this text, so the pulse point
                        // also shows the pressures.
                        mGraphTip.tipText =
                            globalDefinition.gph_lblDate + " " + globalDefinition.GetDateString(msr.mrec.recDt,mdateFormat)  + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblShortSys + " "+ msr.mrec.Sys.ToString() + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblShortDia + " "+ msr.mrec.Dia.ToString()  + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblPulse + " "+ msr.mrec.Pulse.ToString() + globalDefinition.CarryReturn ;
                        mGraphTip.Visible = true;
                        mGraphTip.BringToFront();
                    }

                }
                else
                {
                    // Leaving every mark hides the tooltip once; later moves outside do nothing.
                    if (mInRegion)
                    {
                        mInRegion = false;
                        mGraphTip.Visible = false;
                    }

                }
            }
            else if (this.charttype == ChartType.Filled)
            {
                if (CheckFilled(e.X, e.Y))   
                {
                    if (!mInRegion)
                    {
                        mInRegion = true;
                        Rectangle irc = new Rectangle(0,0,this.Width, this.Height);
                        // Same placement as the one-line branch, but the rectangle starts straight
                        // at the pointer.
                        Rectangle trc = new Rectangle(e.X,e.Y,mGraphTip.Width,mGraphTip.Height);
                        globalDefinition.DetectRCConflict(ref irc, ref trc);
                        mGraphTip.Location = new Point(trc.Left,trc.Top);
                        MeasureRecMark msr = (MeasureRecMark) mMeasures[mToolTipID];
                        mGraphTip.tipText =
                            globalDefinition.gph_lblDate + " " + globalDefinition.GetDateString(msr.mrec.recDt,mdateFormat)  + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblShortSys + " " + msr.mrec.Sys.ToString() + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblShortDia + " " + msr.mrec.Dia.ToString()  + globalDefinition.CarryReturn +
                            globalDefinition.gph_lblPulse + " " + msr.mrec.Pulse.ToString() + globalDefinition.CarryReturn ;
                        mGraphTip.Visible = true;
                        mGraphTip.BringToFront();
                    }

                }
                else
                {
                    if (mInRegion)
                    {
                        mInRegion = false;
                        mGraphTip.Visible = false;
                    }
                }

            }
            
        }

        public void DrawGraph(Graphics g)
        {
            
            // The title sits 3 pixels right of the y axis area and 3 pixels below the top.
            g.DrawString(GraphTitle, globalDefinition.Arial8N, globalDefinition.TextBrush, 3 + YAxisWidth, 3);

            if (mMeasures.Count > 0)
            {
                if (charttype == ChartType.Filled)
                {
                    // Transfer marks go first so the readings paint over the shaded columns.
                    DrawDataTransferMark(g);
                    DrawFilled(g);
                }
                else if (charttype == ChartType.OneLine)
                {
                    DrawDataTransferMark(g);
                    DrawOneLine(g);
                }
            }
            else
            {
                string str = globalDefinition.gph_noDataPrompt;

                // Centres the prompt in the part right of the y axis: with Width 400, YAxisWidth
                // 40 and a 100 pixel string, x is (400 + 40 - 100) / 2 = 170, so the text spans
                // 170 to 270 around 220, the middle of 40 to 400.
                g.DrawString(str,globalDefinition.Arial9N, new SolidBrush(Color.Red), (this.Width + YAxisWidth -g.MeasureString(str,globalDefinition.Arial9N).Width)/2 , (this.Height - globalDefinition.Arial9N.Height)/2);
            }
        }
 
        /// <summary>
        /// Plots pulse against fractional days since BeginDate, joins neighbours whose gap is at
        /// most seven whole days, and clips segments that cross the left or right edge of the
        /// working area.
        /// </summary>
        public void DrawOneLine(Graphics g)
        {
            MeasureRecMark msr = new MeasureRecMark();
            TimeSpan interv;
            DateTime tpt = new DateTime(0);
            TimeSpan duration;
            Point p1 = new Point(0,0);
            Point p2 = new Point(0,0);

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // A y value inside the working area, so each Contains call below only tests whether an
            // x lies between the left and right edges.
            int midY = GetWorkingArea.Top + GetWorkingArea.Height / 2;
            for (int i =0; i< mMeasures.Count;i++)
            {
                msr= ((MeasureRecMark)mMeasures[i]);
                // TotalDays keeps the time of day, so with BeginDate at midnight a reading at noon
                // on the third day plots at x 2.5.
                interv = msr.mrec.recDt.Subtract(mStartDay );
                // The previous point, which may have been moved to the right edge in the last
                // pass, becomes the segment start.
                p1 = p2;

                // Gap since the previous reading; on the first record tpt is DateTime(0), but no
                // line is drawn when i is 0.
                duration = msr.mrec.recDt.Subtract(tpt);
                tpt = msr.mrec.recDt;
                p2 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Pulse)));
                // The hit rectangle is taken before any clipping moves p2, so it marks the
                // reading's true position for CheckOneLine.
                msr.RC3 = globalDefinition.GetPointRect(p2);
                mMeasures[i] = msr;

                // When both ends are outside the area, no branch matches and neither line nor dot
                // is drawn.
                if (i!= 0)
                {
                    // Previous point outside, current inside: p1 slides along the segment to the
                    // left edge. With p1 (10,100), p2 (60,50) and Left 30, y becomes 100 - 50 *
                    // (-20 / -50) = 80. As containment here depends only on x, the two x values
                    // differ and the divisor is never zero.
                    if (!GetWorkingArea.Contains( p1.X,midY)&& (GetWorkingArea.Contains(p2.X,midY)))
                    {
                        p1.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - GetWorkingArea.Left ) / (p1.X - p2.X))); 
                        p1.X = GetWorkingArea.Left;
                        globalDefinition.DrawPoint(g,Color.Black,p2);
                        // duration.Days truncates, so a gap of seven days and some hours still
                        // gets a line; longer gaps leave the points unjoined.
                        if (duration.Days<= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
                    }
                    else if ((GetWorkingArea.Contains(p1.X,midY)) && (!GetWorkingArea.Contains(p2.X,midY)))
                    {
                        // Current point beyond the right edge: p2 moves to the right edge by the
                        // same interpolation, and no dot is drawn for it. Left + Width itself
                        // counts as outside for Contains.
                        p2.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - (GetWorkingArea.Left + GetWorkingArea.Width)) / (p1.X - p2.X))); 
                        p2.X = GetWorkingArea.Left + GetWorkingArea.Width;
                        if (duration.Days<= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
                    }
                    else if ((GetWorkingArea.Contains(p1.X,midY)) && (GetWorkingArea.Contains(p2.X,midY)))
                    {
                        globalDefinition.DrawPoint(g,Color.Black,p2);
                        if (duration.Days<= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
                    }                    
                }
                else
                {
                    // The first reading gets only a dot, and only when it is not left of the area;
                    // its right side is not checked.
                    if (p2.X >= GetWorkingArea.Left) globalDefinition.DrawPoint(g,Color.Black,p2);
                }
            }

        }

        /// <summary>
        /// Returns whether the point lies in any reading's RC3 rectangle, stopping at the first
        /// match in list order and saving its index in mToolTipID.
        /// </summary>
        public bool CheckOneLine(int X,int Y )
        {
            MeasureRecMark msr = new MeasureRecMark();

            bool re = false;

            if (mMeasures.Count >0)
            {
                msr= ((MeasureRecMark)mMeasures[0]); 
                // An empty RC on the first record is taken to mean no paint has stored rectangles
                // yet, so Refresh forces a paint at once before the test.
                if (msr.RC.Width == 0 && msr.RC.Height == 0) Refresh();
            }
            
            for (int i =0; i< mMeasures.Count;i++)
            {
                msr = ((MeasureRecMark)mMeasures[i]); 
                if (msr.RC3.Contains(X,Y ))
                {
                    mToolTipID = i;
                    re = true;break;
                }
            }

            return re;
        }

        /// <summary>
        /// Same as CheckOneLine, except a hit is either the systolic rectangle RC or the diastolic
        /// rectangle RC2.
        /// </summary>
        public bool CheckFilled(int X,int Y )
        {
            bool re = false;

            MeasureRecMark msr = new MeasureRecMark();

            if (mMeasures.Count >0)
            {
                msr= ((MeasureRecMark)mMeasures[0]); 
                if (msr.RC.Width == 0 && msr.RC.Height == 0) Refresh();
            }
            

            for (int i =0; i< mMeasures.Count;i++)
            {
                msr = ((MeasureRecMark)mMeasures[i]); 
                if (msr.RC.Contains(X,Y ) || msr.RC2.Contains(X,Y ))
                {
                    mToolTipID = i;
                    re = true;
                    break;
                }
            }

            return re;
        }

        /// <summary>
        /// Draws systolic and diastolic as two lines with the band between them filled, one
        /// quadrilateral per pair of neighbouring readings, using the same gap and edge rules as
        /// DrawOneLine.
        /// </summary>
        public void DrawFilled(Graphics g)
        {
            MeasureRecMark msr = new MeasureRecMark();

            DateTime tpt = new DateTime(0);

            TimeSpan interv,duration;

            Point p1 = new Point(0,0); Point p2 = new Point(0,0);
            Point p3 = new Point(0,0); Point p4 = new Point(0,0);
            Point p5 = new Point(0,0); Point p6 = new Point(0,0);

            g.SmoothingMode = SmoothingMode.AntiAlias;

            int midY = GetWorkingArea.Top + GetWorkingArea.Height / 2;

            // Horizontal reference lines at the systolic and diastolic standard values, spanning
            // the whole x label range, when DrawStandLine is set. They are drawn before the
            // readings, so the band paints over them.
            Pen standardPen = new Pen(Color.FromArgb(100,150,10,10),2 );
            p5 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(XLabelMin,SysStandard)));
            p6 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(XLabelMax,SysStandard)));
            if (DrawStandLine) g.DrawLine(standardPen,p5,p6);

            p5 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(XLabelMin,DiaStandard)));
            p6 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(XLabelMax,DiaStandard)));
            if (DrawStandLine) g.DrawLine(standardPen,p5,p6);
            standardPen.Dispose();

            for (int i =0; i< mMeasures.Count;i++)
            {
                msr= ((MeasureRecMark)mMeasures[i]);
                interv = msr.mrec.recDt.Subtract(mStartDay );
                // Systolic and diastolic points come from the same day value; the clip tests look
                // only at p1 and p2 and move both series to the same edge.
                p1 = p2; p3 = p4;
                p2 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Sys )));
                p4 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Dia)));

                duration = msr.mrec.recDt.Subtract(tpt);
                tpt = msr.mrec.recDt;

                // Both hit rectangles are stored before clipping, for CheckFilled.
                msr.RC = globalDefinition.GetPointRect(p2);
                msr.RC2 = globalDefinition.GetPointRect(p4);
                mMeasures[i] = msr;
                if (i != 0)
                {
                    if (!GetWorkingArea.Contains(p1.X, midY)&& (GetWorkingArea.Contains(p2.X, midY)))
                    {
                        p1.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - GetWorkingArea.Left ) / (p1.X - p2.X))); 
                        p1.X = GetWorkingArea.Left;
                        p3.Y = p3.Y - (int)((p3.Y - p4.Y)*((float)(p3.X - GetWorkingArea.Left ) / (p3.X - p4.X))); 
                        p3.X = GetWorkingArea.Left;
                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen,p1,p2);
                            g.DrawLine(globalDefinition.linePen,p3,p4);

                            // Corners in the order current systolic, current diastolic, previous
                            // diastolic, previous systolic walk round the edge of the band
                            // segment.
                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            // The fill is painted after the two lines, and the dots below are
                            // drawn last so they sit on top.
                            g.FillPolygon(globalDefinition.FilledBrush,points);
                        }
                        globalDefinition.DrawPoint(g,Color.Black,p2);
                        globalDefinition.DrawPoint(g,Color.Black,p4);
                    }
                    else if ((GetWorkingArea.Contains(p1.X, midY)) && (!GetWorkingArea.Contains(p2.X, midY)))
                    {
                        // Both series are cut at the right edge with the same interpolation as
                        // DrawOneLine; as there, no dots are drawn for a reading outside the area.
                        p2.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - (GetWorkingArea.Left + GetWorkingArea.Width)) / (p1.X - p2.X))); 
                        p2.X = GetWorkingArea.Left + GetWorkingArea.Width;
                        p4.Y = p3.Y - (int)((p3.Y - p4.Y)*((float)(p3.X - (GetWorkingArea.Left + GetWorkingArea.Width)) / (p3.X - p4.X))); 
                        p4.X =GetWorkingArea.Left + GetWorkingArea.Width;
                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen,p1,p2);
                            g.DrawLine(globalDefinition.linePen,p3,p4);
                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            g.FillPolygon(globalDefinition.FilledBrush,points);
                        }
                    }
                    else if ((GetWorkingArea.Contains(p1.X, midY))&& (GetWorkingArea.Contains(p2.X, midY)))
                    {
                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen,p1,p2);
                            g.DrawLine(globalDefinition.linePen,p3,p4);
                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            g.FillPolygon(globalDefinition.FilledBrush,points);
                        }
                        globalDefinition.DrawPoint(g,Color.Black,p2);
                        globalDefinition.DrawPoint(g,Color.Black,p4);
                    }
                }
                else
                {
                    if (p2.X >= GetWorkingArea.Left)
                    {
                        globalDefinition.DrawPoint(g,Color.Black,p2);
                        globalDefinition.DrawPoint(g,Color.Black,p4);
                    }
                }
            }

        }

        /// <summary>
        /// Shades a full-height column one day wide per transfer date. Only a change of date from
        /// the previous log entry draws, so a run of entries on one day shades once, while the same
        /// day appearing again later in the log shades again.
        /// </summary>
        public void DrawDataTransferMark(Graphics g)
        {
            Point p1 = new Point(0,0);
            Point p2 = new Point(0,0);
            DateTime p3 = new DateTime(1,1,1);
            DateTime p4 = new DateTime(1,1,1);

            TimeSpan ts;
            DataTransferRec dtr = new DataTransferRec();
            for (int i=0; i<mDataTransferLog.Count;i++)
            {
                dtr = (DataTransferRec) mDataTransferLog[i];

                DateTime pp = p3;

                p3 = new DateTime(dtr.tranDate.Year,dtr.tranDate.Month, dtr.tranDate.Day);

                
                if (pp!=p3)
                {
                    ts = p3.Subtract(mStartDay );
                    // With BeginDate unset (its year is 1) or a date before it, nothing is drawn.
                    if (mStartDay.Year != 1 && ts.Days >= 0)
                    {
                        // The column spans x from ts.Days to ts.Days + 1 and y from YLabelMin to
                        // YLabelMax; with BeginDate at midnight, a transfer on the fourth day
                        // shades x 3 to 4, the span where that day's readings plot.
                        p1 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(ts.Days,YLabelMin)));
                        p2 = globalDefinition.FromPointFToPoint(OnToGraphics(new PointF(ts.Days+1,YLabelMax)));
                        // Mostly transparent yellow; the top left corner is taken as (p1.X, p2.Y),
                        // so p2 must be the upper corner for a positive height.
                        using (SolidBrush markBrush = new SolidBrush(Color.FromArgb(50,255,255,0)))
                            g.FillRectangle(markBrush,p1.X,p2.Y,p2.X-p1.X , p1.Y-p2.Y);
                    }
                }
            }
        }


		/// <summary>
		/// Prints onto a page Graphics: base axis and grid first, then title, transfer marks and
		/// series in the same order as DrawGraph, all placed within PrintArea.
		/// </summary>
		public void PrintGraph(Graphics g)
		{
			PrintAxis(g);
			PrintGrid(g);
			
			g.DrawString(GraphTitle, globalDefinition.Arial8N, globalDefinition.TextBrush, PrintArea.X+3+YAxisWidth, PrintArea.Y + 3);

			if (mMeasures.Count > 0)
			{
				if (charttype == ChartType.Filled)
				{
					PrintDataTransferMark(g);
					PrintFilled(g);
				}
				else if (charttype == ChartType.OneLine)
				{
					PrintDataTransferMark(g);
					PrintOneLine(g);
				}
			}
			else
			{
				string str = globalDefinition.gph_noDataPrompt;
				
				// Centres the prompt in the print area.
				using (SolidBrush promptBrush = new SolidBrush(Color.Red))
					g.DrawString(str,globalDefinition.Arial9N, promptBrush, PrintArea.X + (PrintArea.Width + YAxisWidth -g.MeasureString(str,globalDefinition.Arial9N).Width)/2 , PrintArea.Y + (PrintArea.Height - globalDefinition.Arial9N.Height)/2);
			}
			// Printing left the hit rectangles in page coordinates; the next paint restores them.
			this.Invalidate();
		}
		
		/// <summary>
		/// Same drawing as DrawOneLine, but every chart coordinate is scaled by PrintXScale and
		/// PrintYScale and offset by PrintArea.
		/// </summary>
		public void PrintOneLine(Graphics g)
		{
			MeasureRecMark msr = new MeasureRecMark();
			TimeSpan interv;
			DateTime tpt = new DateTime(0);
			TimeSpan duration;
			Point p1 = new Point(0,0);
			Point p2 = new Point(0,0);
			
			g.SmoothingMode = SmoothingMode.AntiAlias;
			
			int midY = PrintArea.Top + PrintArea.Height/2;
            // The screen working area is moved to the page the same way as the points: with
            // PrintArea.X 50, a working area left of 40 and PrintXScale 2, the left edge is 50 +
            // 80 = 130.
            Rectangle printWorkingArea = new Rectangle(PrintArea.X + (int)(GetWorkingArea.X *PrintXScale),PrintArea.Y + (int)(GetWorkingArea.Y *PrintYScale),(int)(GetWorkingArea.Width *PrintXScale),(int)(GetWorkingArea.Height *PrintYScale));
			
			for (int i =0; i< mMeasures.Count;i++)
			{
				msr= ((MeasureRecMark)mMeasures[i]);
				interv = msr.mrec.recDt.Subtract(mStartDay );
				p1 = p2;
				
				duration = msr.mrec.recDt.Subtract(tpt);
				tpt = msr.mrec.recDt;
				PointF pp = OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Pulse));
                // Screen position to page: with PrintArea.X 50, pp.X 120 and PrintXScale 2, x is
                // 50 + 240 = 290; the int cast truncates.
                p2 = new  Point(PrintArea.X + (int)(pp.X * PrintXScale), PrintArea.Y + (int)(pp.Y * PrintYScale));

				msr.RC3 = globalDefinition.GetPointRect(p2);
				mMeasures[i] = msr;
				
				if (i!= 0)
				{
					if (!printWorkingArea.Contains( p1.X,midY)&& (printWorkingArea.Contains(p2.X, midY)))
					{
						p1.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - printWorkingArea.Left ) / (p1.X - p2.X))); 
                        p1.X = printWorkingArea.Left;
						globalDefinition.DrawPoint(g,Color.Black,p2);
						if (duration.Days <= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
					}
					else if ((printWorkingArea.Contains(p1.X, midY)) && (!printWorkingArea.Contains(p2.X, midY)))
					{
						p2.Y = p1.Y - (int)((p1.Y - p2.Y)*((float)(p1.X - (printWorkingArea.Left + printWorkingArea.Width)) / (p1.X - p2.X))); 
                        p2.X = printWorkingArea.Left + printWorkingArea.Width;
						if (duration.Days <= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
					}
					else if ((printWorkingArea.Contains(p1.X, midY)) && (printWorkingArea.Contains(p2.X, midY)))
					{
						globalDefinition.DrawPoint(g,Color.Black,p2);
						if (duration.Days <= 7)  g.DrawLine(globalDefinition.linePen,p1,p2);
					}                    
				}
				else
				{
                    if (p2.X >= printWorkingArea.Left) globalDefinition.DrawPoint(g, Color.Black, p2);
				}
			}
		}

        /// <summary>
        /// Same as DrawFilled in page coordinates; the reference lines go through OnToGraphics and
        /// are then scaled and offset like the readings.
        /// </summary>
        public void PrintFilled(Graphics g)
        {
            MeasureRecMark msr = new MeasureRecMark();

            DateTime tpt = new DateTime(0);

            TimeSpan interv, duration;

            Point p1 = new Point(0, 0); Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0); Point p4 = new Point(0, 0);
            Point p5 = new Point(0, 0); Point p6 = new Point(0, 0);

            int midY = PrintArea.Top + PrintArea.Height/2;
            Rectangle printWorkingArea = new Rectangle(PrintArea.X + (int)(GetWorkingArea.X *PrintXScale),PrintArea.Y + (int)(GetWorkingArea.Y *PrintYScale),(int)(GetWorkingArea.Width *PrintXScale),(int)(GetWorkingArea.Height *PrintYScale));

            g.SmoothingMode = SmoothingMode.AntiAlias;

            PointF ppt = OnToGraphics(new PointF(XLabelMin,SysStandard));
            PointF ppt3 = OnToGraphics(new PointF(XLabelMax,SysStandard));
            p5 = new Point(PrintArea.X + (int)(ppt.X * PrintXScale), PrintArea.Y + (int)(ppt.Y * PrintYScale));
            p6 = new Point(PrintArea.X + (int)(ppt3.X * PrintXScale), PrintArea.Y + (int)(ppt3.Y * PrintYScale));

            Pen standardPen = new Pen(Color.FromArgb(100, 150, 10, 10), 2);
            if (DrawStandLine) g.DrawLine(standardPen, p5, p6);
            ppt = OnToGraphics(new PointF(XLabelMin,DiaStandard));
            ppt3 = OnToGraphics(new PointF(XLabelMax,DiaStandard));
            p5 = new Point(PrintArea.X + (int)(ppt.X * PrintXScale), PrintArea.Y + (int)(ppt.Y * PrintYScale));
            p6 = new Point(PrintArea.X + (int)(ppt3.X * PrintXScale), PrintArea.Y + (int)(ppt3.Y * PrintYScale));

            if (DrawStandLine) g.DrawLine(standardPen, p5, p6);
            standardPen.Dispose();

            for (int i = 0; i < mMeasures.Count; i++)
            {
                msr = ((MeasureRecMark)mMeasures[i]);
                interv = msr.mrec.recDt.Subtract(mStartDay);
                // p1 and p3 keep the previous reading's page points as the start of the segment
                // and band.
                p1 = p2; p3 = p4;
                PointF pph = OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Sys));
                PointF ppl = OnToGraphics(new PointF((float)interv.TotalDays,msr.mrec.Dia));

                p2 = new Point(PrintArea.X + (int)(pph.X * PrintXScale), PrintArea.Y + (int)(pph.Y * PrintYScale));
                p4 = new Point(PrintArea.X + (int)(ppl.X * PrintXScale), PrintArea.Y + (int)(ppl.Y * PrintYScale));

                duration = msr.mrec.recDt.Subtract(tpt);
                tpt = msr.mrec.recDt;

                msr.RC = globalDefinition.GetPointRect(p2);
                msr.RC2 = globalDefinition.GetPointRect(p4);
                mMeasures[i] = msr;
                if (i != 0)
                {
                    if (!printWorkingArea.Contains(p1.X, midY) && (printWorkingArea.Contains(p2.X, midY)))
                    {
                        p1.Y = p1.Y - (int)((p1.Y - p2.Y) * ((float)(p1.X - printWorkingArea.Left) / (p1.X - p2.X)));
                        p1.X = printWorkingArea.Left;
                        p3.Y = p3.Y - (int)((p3.Y - p4.Y) * ((float)(p3.X - printWorkingArea.Left) / (p3.X - p4.X)));
                        p3.X = printWorkingArea.Left;

                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen, p1, p2);
                            g.DrawLine(globalDefinition.linePen, p3, p4);

                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            g.FillPolygon(globalDefinition.FilledBrush, points);
                        }
                        globalDefinition.DrawPoint(g, Color.Black, p2);
                        globalDefinition.DrawPoint(g, Color.Black, p4);
                    }
                    else if ((printWorkingArea.Contains(p1.X, midY)) && (!printWorkingArea.Contains(p2.X, midY)))
                    {
                        p2.Y = p1.Y - (int)((p1.Y - p2.Y) * ((float)(p1.X - (printWorkingArea.Left + printWorkingArea.Width)) / (p1.X - p2.X)));
                        p2.X = printWorkingArea.Left + printWorkingArea.Width;
                        p4.Y = p3.Y - (int)((p3.Y - p4.Y) * ((float)(p3.X - (printWorkingArea.Left + printWorkingArea.Width)) / (p3.X - p4.X)));
                        p4.X = printWorkingArea.Left + printWorkingArea.Width;
                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen, p1, p2);
                            g.DrawLine(globalDefinition.linePen, p3, p4);
                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            g.FillPolygon(globalDefinition.FilledBrush, points);
                        }
                    }
                    else if ((printWorkingArea.Contains(p1.X, midY)) && (printWorkingArea.Contains(p2.X, midY)))
                    {
                        if (duration.Days <= 7)
                        {
                            g.DrawLine(globalDefinition.linePen, p1, p2);
                            g.DrawLine(globalDefinition.linePen, p3, p4);
                            Point[] points = new Point[]
			                                 	{
			                                 		p2,p4,p3,p1
			                                 	};

                            g.FillPolygon(globalDefinition.FilledBrush, points);
                        }
                        globalDefinition.DrawPoint(g, Color.Black, p2);
                        globalDefinition.DrawPoint(g, Color.Black, p4);
                    }
                }
                else
                {
                    if (p2.X >= printWorkingArea.Left)
                    {
                        globalDefinition.DrawPoint(g, Color.Black, p2);
                        globalDefinition.DrawPoint(g, Color.Black, p4);
                    }
                }
            }

        }

        /// <summary>
        /// Page version of DrawDataTransferMark, placing each column with the same scale and offset
        /// as the printed readings.
        /// </summary>
        public void PrintDataTransferMark(Graphics g)
        {
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);

            TimeSpan ts;
            DataTransferRec dtr = new DataTransferRec();
            for (int i = 0; i < mDataTransferLog.Count; i++)
            {
                dtr = (DataTransferRec)mDataTransferLog[i];
                // As on screen, days before the start, or with no start set, are skipped; unlike
                // the screen version, there is no same-day check.
                ts = dtr.tranDate.Date.Subtract(mStartDay);
                if (mStartDay.Year == 1 || ts.Days < 0) continue;

                PointF pp = OnToGraphics(new PointF(ts.Days, YLabelMin));
                PointF ppt = OnToGraphics(new PointF(ts.Days+1, YLabelMax));
                p1 = new Point(PrintArea.X + (int)(pp.X * PrintXScale), PrintArea.Y + (int)(pp.Y * PrintYScale));
                p2 = new Point(PrintArea.X + (int)(ppt.X * PrintXScale), PrintArea.Y + (int)(ppt.Y * PrintYScale));
                using (SolidBrush markBrush = new SolidBrush(Color.FromArgb(50, 255, 255, 0)))
                    g.FillRectangle(markBrush, p1.X, p2.Y, p2.X - p1.X, p1.Y - p2.Y);

            }
        }

        /// <summary>
        /// Setting replaces the whole axis, passes it to MLChart and repaints at once: Invalidate
        /// marks the control and Update paints it before returning.
        /// </summary>
        public AxisData XAxisData
        {
            set
            {
                mxd = value;
                base.XAxisData = mxd;
                Invalidate();
                Update();
            }

            get { return mxd; }
        }

        public AxisData YAxisData
        {
            set
            {
                myd = value;
                base.YAxisData = myd;
                Invalidate();
                Update();
            }

            get { return myd; }
        }

        /// <summary>
        /// Changes only the title inside mxd, then pushes the whole axis to the base class.
        /// </summary>
        public string XAxisTitle
        {
            set
            {
                mxd.Title = value;
                base.XAxisData = mxd;
                Invalidate();
                Update();
            }

            get { return mxd.Title; }
        }

        public string YAxisTitle
        {
            set
            {
                myd.Title = value;
                base.YAxisData = myd;
                Invalidate();
                Update();
            }

            get { return myd.Title; }
        }

        /// <summary>
        /// Unlike the Y range setters, the X range and interval setters do not repaint; the change
        /// shows at the next paint.
        /// </summary>
        public int XLabelMax
        {
            set
            {
                mxd.Max = value;
                base.XAxisData = mxd;
            }

            get { return mxd.Max; }
        }

        public int XLabelMin
        {
            set
            {
                mxd.Min = value;
                base.XAxisData = mxd;
            }

            get { return mxd.Min; }
        }

        public int XInterval
        {
            set
            {
                mxd.Interval = value;
                base.XAxisData = mxd;
            }
            get { return mxd.Interval; }
        }

        public int YLabelMax
        {
            set
            {
                myd.Max = value;
                base.YAxisData = myd;
                Invalidate();
                Update();
            }

            get { return myd.Max; }
        }

        public int YLabelMin
        {
            set
            {
                myd.Min = value;
                base.YAxisData = myd;
                Invalidate();
                Update();
            }

            get { return myd.Min; }
        }

        public int YInterval
        {
            set
            {
                myd.Interval = value;
                base.YAxisData = myd;
                Invalidate();
                Update();
            }
            get { return myd.Interval; }
        }

        public bool DrawStandLine
        {
            set
            {
                mDrawStandLine = value;
                Invalidate();
                Update();
            }

            get { return mDrawStandLine; }
        }

        /// <summary>
        /// Refresh repaints at once; the line is only drawn in filled mode with DrawStandLine set.
        /// </summary>
        public int SysStandard
        {
            set
            {
                mSysStandard = value;
                Refresh();
            }

            get { return mSysStandard; }
        }

        public int DiaStandard
        {
            set
            {
                mDiaStandard = value;
                Refresh();
            }

            get { return mDiaStandard; }
        }

        /// <summary>
        /// Replaces the list reference without repainting; every element must be a MeasureRecMark,
        /// since each read casts it and the paint pass writes into it.
        /// </summary>
        public ArrayList MeasureRecs
        {
            set { mMeasures = value; }
            get { return mMeasures; }
        }
        
        /// <summary>
        /// Elements must be DataTransferRec, as the mark methods cast each one.
        /// </summary>
        public ArrayList DataTransferLog
        {
            set { mDataTransferLog = value; }
            get { return mDataTransferLog; }
        }

        /// <summary>
        /// Sets the day that maps to x 0 and resets XLabelMin to 0, without repainting; set it
        /// before EndDate.
        /// </summary>
        public  DateTime BeginDate
        {
            set
            {
                mStartDay = value;
                this.XLabelMin = 0;
            }

            get { return mStartDay; }
        }

        /// <summary>
        /// XLabelMax becomes the whole days from BeginDate to EndDate plus one, so the last day
        /// gets its full column: BeginDate at midnight and EndDate nine days later gives 9 + 1 =
        /// 10.
        /// </summary>
        public  DateTime EndDate
        {
            set
            {
                mEndDay = value;
                TimeSpan ts = mEndDay.Subtract(mStartDay);
                this.XLabelMax = ts.Days+1;
            }

            get { return mEndDay; }
        }

		
		/// <summary>
		/// Format for the tooltip date; it takes effect the next time a tooltip is built.
		/// </summary>
		public DateFormat dateFormat
		{
			set {
				if (mdateFormat!=value)
					mdateFormat = value;
            }
			
			get {return mdateFormat; }
		}

        /// <summary>
        /// Hides the base property; both scales are written to the base only when they change and
        /// are read back from it.
        /// </summary>
        public new float PrintXScale
        {
            set
            {
                if (base.PrintXScale != value)
                {
                    base.PrintXScale = value;
                }
            }

            get { return base.PrintXScale; }
        }

        public new float PrintYScale
        {
            set
            {
                if (this.PrintYScale != value)
                {
                    base.PrintYScale = value;
                }
            }

            get { return base.PrintYScale; }
        }

        /// <summary>
        /// Page rectangle that the Print methods offset everything by.
        /// </summary>
        public new Rectangle PrintArea
        {
            set { base.PrintArea = value; }
            get { return base.PrintArea; }
        }

        /// <summary>
        /// Drawn by DrawGraph and PrintGraph; setting it does not repaint.
        /// </summary>
        public string GraphTitle
        {
            set { mGraphTitle = value; }
            get { return mGraphTitle; }
        }

    }
}
