/*
 * Draws a chart frame: a background fill, numeric tick labels along a left and a bottom strip, and
 * grid lines over the plot area. CreateAxis runs on every layout and on each axis-data assignment.
 * It splits the client area into the strips and the plot area, builds the nested XAxis and YAxis
 * from the AxisData ranges, and records pixel and value bounds in CGp and PGp for OnToGraphics.
 * OnPaint draws on screen, while PrintAxis and PrintGrid redraw the same layout scaled into
 * PrintArea.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class MLChart : Control
	{
		/// <summary>
		/// CGp holds the plot area's pixel bounds and PGp the matching value ranges; opX/opY are
		/// the minimums and MaxX/MaxY the maximums, all filled by StartMapping.
		/// </summary>
		protected BriveRel.General.GraphPara CGp;
		protected BriveRel.General.GraphPara PGp;	//Graphics and Physicals

		private General.ChartType mChartType;
		private General.Axis mAxis;

		/// <summary>
		/// R is the plot area, RX the X-label strip under it and RY the Y-label strip to its left;
		/// CreateAxis rebuilds all three.
		/// </summary>
		private System.Drawing.Rectangle R;
		private System.Drawing.Rectangle RX;
		private System.Drawing.Rectangle RY;

		private Point mCop=new Point(0);
		private int YaxisWidth=21;
		private int XaxisHeight=globalDefinition.Arial8N.Height;

		private XAxis xa;
		private YAxis ya;
		private AxisData xad;
		private AxisData yad;

		public int maxXLabel 
		{
			get { return CGp.MaxX; }
			set { CGp.MaxX=value; }
		}

		public int maxYLabel 
		{
			get { return CGp.MaxY; }
			set { CGp.MaxY=value; }
		}

		public int Xoffset 
		{
			get { return CGp.opX; }
			set { CGp.opX=value; }
		}
		
		public int Yoffset 
		{
			get { return CGp.opY; }
			set { CGp.opY=value; }
		}
		
		public int YAxisWidth 
		{
			get { return YaxisWidth; }
			set { YaxisWidth=value; }
		}
		
		public BriveRel.General.ChartType charttype 
		{
			get { return mChartType;}
			set	{ mChartType=value;}
		}
		
		public  BriveRel.General.Axis axis 
		{
			get { return mAxis;}
			set	{ mAxis=value;}
		}
		
		/// <summary>
		/// Each assignment rebuilds the axes, so setting the first of the pair does nothing until
		/// the second also has an interval.
		/// </summary>
		public BriveRel.General.AxisData XAxisData 
		{
			get { return xad;}
			set { 
				xad=value;
				CreateAxis();
			}
		}
		public BriveRel.General.AxisData YAxisData 
		{
			get { return yad; }
			set { 
				yad=value;
				CreateAxis();
			}
		}

		public float GetXscale  
		{
			get { return xa.scale; }
		}

		
		public float GetYscale  
		{
			get { return ya.scale; }
		}

		public Rectangle GetWorkingArea 
		{
			get { return R; }
		}

		private float mPrintXScale=0f;
		/// <summary>
		/// Stored here and forwarded to both axes once they exist; axes built later by CreateAxis
		/// start from their own defaults, so this must be set after the last rebuild to reach them.
		/// </summary>
		public float PrintXScale 
		{
			get { return mPrintXScale; }
			set 
			{ 
				mPrintXScale=value;
				if (xa==null || ya==null)
					return;
				xa.PrintXScale=value;
				ya.PrintXScale=value;
			}
		}
		private float mPrintYScale=0f;
		public float PrintYScale 
		{
			get { return mPrintYScale; }
			set 
			{ 
				mPrintYScale=value;
				if (xa==null || ya==null)
					return;
				xa.PrintYScale=value;
				ya.PrintYScale=value;
			}
		}

		private Rectangle mPrintArea;
		/// <summary>
		/// The print scales are the print rectangle's size over the control's, e.g. a 400 px wide
		/// control printed into 800 units gives PrintXScale 2; both axes get the rectangle's corner
		/// as print origin.
		/// </summary>
		public Rectangle PrintArea 
		{ 
			get { return mPrintArea; }
			set 
			{ 
				mPrintArea=value;
				PrintXScale=(float)value.Width/this.Width;
				PrintYScale=(float)value.Height/this.Height;
				if (xa==null || ya==null)
				{
					return;
				}
				xa.PrintOrigin=new Point(value.X,value.Y);
				ya.PrintOrigin=new Point(value.X,value.Y);
			}
		}

		
		public MLChart()
		{
			// SupportsTransparentBackColor has to be set before BackColor becomes Transparent,
			// since WinForms rejects a transparent background otherwise.
			SetStyle(ControlStyles.UserPaint | 
							ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
							ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,true);

			this.BackColor=Color.Transparent;
			this.Cursor=Cursors.Cross;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Fills the whole control first, then draws labels, then the grid over R.
			SolidBrush myBrush=new SolidBrush(globalDefinition.SkinBlue);			
			pe.Graphics.FillRectangle(myBrush, 0,0,Width,Height);
			DrawAxis(pe.Graphics);			
			DrawGrid(pe.Graphics);
			myBrush.Dispose();
		}
		protected override void OnLayout(LayoutEventArgs levent)
		{
			CreateAxis();
		}
		/// <summary>
		/// Recomputes the strips, the plot area and both axes from the client size, once XAxisData
		/// and YAxisData both have an interval; the charts push X before Y on their first layout.
		/// </summary>
		public void CreateAxis()
		{
			// A zero interval would make the tick count in Reset divide by zero, so the rebuild is
			// skipped and the previous layout stays.
			if (xad.Interval==0 || yad.Interval==0) return;
			Rectangle C=this.ClientRectangle;
			
			// Strip sizes per Axis mode: 30 px for Y labels, one Arial8N line for X labels, zero
			// for a hidden axis.
			if (mAxis==Axis.Both)
			{
				YaxisWidth=30;XaxisHeight=globalDefinition.Arial8N.Height;
			}
			else if (mAxis==Axis.Yonly)
			{
				YaxisWidth=30;	XaxisHeight=0;
			}
			else if (mAxis==Axis.Xonly)
			{
				YaxisWidth=0;	XaxisHeight=globalDefinition.Arial8N.Height;
			}
			else
			{
				YaxisWidth=0;	XaxisHeight=0;
			}
			
			// With a 200x100 client, Axis.Both and a font height of 14: RX=(30,86,170,14),
			// RY=(0,0,30,86), R=(30,0,170,86). RX shares R's width and RY its height, so Reset on
			// a strip yields the same scale as on R.
			RX=new Rectangle(C.Left+YaxisWidth,C.Bottom-XaxisHeight,C.Width-YaxisWidth,XaxisHeight);
			RY=new Rectangle(C.Left,C.Top,YaxisWidth,C.Height-XaxisHeight);
			R=new Rectangle(C.Left+YaxisWidth,C.Top,C.Width-YaxisWidth,C.Height-XaxisHeight);

			// The constructors run Reset with the default interval of 20, so the real interval is
			// copied in and Reset is run again.
			xa=new XAxis(xad.Max,xad.Min,xad.Title,R);
			ya=new YAxis(yad.Max,yad.Min,yad.Title,R);

			xa.Interval=xad.Interval;xa.MaxValue=xad.Max;xa.MinValue=xad.Min;
			xa.Reset(R);
			ya.Interval=yad.Interval;ya.MaxValue=yad.Max;ya.MinValue=yad.Min;
			ya.Reset(R);
						
			this.StartMapping(R);
		}
		public void DrawAxis(Graphics g)
		{			
			if (mAxis==Axis.Both)
			{
				xa.XAxisPaint(g,RX);
				ya.YAxisPaint(g,RY);
			}
			else if (mAxis==Axis.Yonly)
			{
				ya.YAxisPaint(g,RY);
			}
			else if (mAxis==Axis.Xonly)
			{
				xa.XAxisPaint(g,RX);
			}
		}
		public void DrawGrid(Graphics g)
		{
			Pen p=new Pen(Color.FromArgb(100,155,155,155),1);
			BriveRel.General.globalDefinition.DrawRoundCorner(g,Color.White,1,R,true);

			// Only interior lines are drawn, i from 1 to ticks-2. With Min 40, Max 210, Interval
			// 20 there are 9 ticks, and a plot 170 px high gives scale 1, so lines sit 20, 40 ...
			// 140 px above R.Bottom.
			for (int i=1;i<ya.ticks-1;i++)
			{
				int y=R.Bottom-(int)(ya.Interval*ya.scale*i);
				g.DrawLine(p, R.Left, y, R.Right,y);
			}
				
			for (int i=1;i<xa.ticks-1;i++)
			{
				int x=R.Left+(int)(xa.Interval*xa.scale*i);
				g.DrawLine(p,x,R.Top,x,R.Bottom);
			}
			p.Dispose();
		}
		public void PrintAxis(Graphics g)
		{			
			if (mAxis==Axis.Both)
			{
				xa.XAxisPrint(g,RX);
				ya.YAxisPrint(g,RY);
			}
			else if (mAxis==Axis.Yonly)
			{
				ya.YAxisPrint(g,RY);
			}
			else if (mAxis==Axis.Xonly)
			{
				xa.XAxisPrint(g,RX);
			}
		}
		/// <summary>
		/// Uses DrawGrid's positions, then maps each screen coordinate to PrintArea.X +
		/// x*PrintXScale and PrintArea.Y + y*PrintYScale.
		/// </summary>
		public void PrintGrid(Graphics g)
		{
			Pen p=new Pen(Color.FromArgb(100,155,155,155),1);					

			for (int i=1;i<ya.ticks-1;i++)
			{
				int y=R.Bottom-(int)(ya.Interval*ya.scale*i);
				g.DrawLine(p, this.PrintArea.X+(int)((R.Left)*PrintXScale),this.PrintArea.Y+(int)(y*PrintYScale),this.PrintArea.X+(int)((R.Right)*PrintXScale), this.PrintArea.Y+(int)(y*PrintYScale));
			}
				
			for (int i=1;i<xa.ticks-1;i++)
			{
				int x=R.Left+(int)(xa.Interval*xa.scale*i);
				g.DrawLine(p, this.PrintArea.X+(int)(x*PrintXScale),this.PrintArea.Y+(int)(R.Top*PrintYScale), this.PrintArea.X+(int)(x*PrintXScale), this.PrintArea.Y+(int)(R.Bottom*PrintYScale));
			}
			p.Dispose();
		}

		/// <summary>
		/// X grows from the left and Y is flipped so larger values sit higher. With values 0..100
		/// over pixels 30..230, X 50 gives 130; with Y values 40..210 over pixels 0..170, Y 60
		/// gives 150. A zero value range is treated as 1 to avoid dividing by zero.
		/// </summary>
		public PointF OnToGraphics(PointF pp)
		{
			float ysize=PGp.MaxY-PGp.opY;if (ysize==0) ysize=1;
			float xsize=PGp.MaxX-PGp.opX;if (xsize==0) xsize=1;
			return new PointF((pp.X-PGp.opX)*(CGp.MaxX- CGp.opX)/xsize+CGp.opX,
								 (PGp.MaxY-pp.Y)*(CGp.MaxY-CGp.opY)/ysize+CGp.opY);

		}
		
		public Point MapToCoord(Point gp)
		{
			return new Point(0,0);
		}

		/// <summary>
		/// The parameter hides the field R; CGp gets the rectangle's pixel bounds and PGp the axis
		/// value ranges.
		/// </summary>
		public void StartMapping(Rectangle R)
		{
			CGp.opX=R.Left;CGp.opY=R.Top;CGp.MaxX=CGp.opX+R.Width;CGp.MaxY=CGp.opY+R.Height;

			PGp.MaxY=ya.MaxValue; PGp.MaxX=xa.MaxValue; PGp.opY=ya.MinValue; PGp.opX=xa.MinValue;

		}
		/// <summary>
		/// Holds a value range, its tick count and pixels per value unit for vertical labelling;
		/// Reset must follow any change to range, interval or rectangle.
		/// </summary>
		class YAxis
		{ 	
	
			int mMax=210;	public int MinValue {get{return mMin;} set{mMin=value;}}
			int mMin=40;	public int MaxValue {get {return mMax;} set{mMax=value;}}
			int mInterval=20;	public int Interval {get {return mInterval;} set{mInterval=value;}}

			private float mscale;				public float scale {get{return mscale;}}
			private float moffset;	
			int mCounter;
			int mGraphicalOffset;
			private int tickno;					public int ticks {get{return tickno;}}
			string mtitle="Yaxis";

			int mPageWidth=500;
			public int PageWidth 
			{
				get { return mPageWidth; }
				set { 
					if (mPageWidth!=value)
					{
						mPageWidth=value;
					}
				}
			}

			int mPageHeight=500;
			public int PageHeight 
			{
				get { return mPageHeight; }
				set 
				{ 
					if (mPageHeight!=value)
					{
						mPageHeight=value;
					}
				}
			}

			
			private float mPrintXScale=0f;
			public float PrintXScale 
			{
				get { return mPrintXScale; }
				set 
				{ 
					if (mPrintXScale!=value)
					{
						mPrintXScale=value;
					}
				}
			}
			private float mPrintYScale=0f;
			public float PrintYScale 
			{ 
				get { return mPrintYScale; }
				set 
				{ 
					if (mPrintYScale!=value)
					{
						mPrintYScale=value;
					}
				}
			}

			private Point mPrintOrigin=new Point(0,0);
			public Point PrintOrigin
			{
				get { return mPrintOrigin; }
				set { mPrintOrigin=value; }
			}
			public YAxis(int MaxValue,int MinValue, string unit, Rectangle R)
			{
				mtitle=unit;
				mMax=MaxValue;	mMin=MinValue;
				this.Reset(R);
			}

			/// <summary>
			/// Integer division drops a partial last step: range 170 with Interval 20 gives 8+1 = 9
			/// ticks. scale is pixels per value unit along the height.
			/// </summary>
			public void Reset(Rectangle R)
			{
				tickno=(mMax-mMin)/mInterval+1;
				mscale=(float)R.Height/(mMax-mMin);
				moffset=mMin;
			}

			/// <summary>
			/// Labels ticks 1 to ticks-3 as Min+i*Interval, right-aligned in the strip and centred
			/// on each grid line by half the font height; with 9 ticks that is 60 to 160. The title
			/// is drawn at the Graphics origin, not the strip's.
			/// </summary>
			public void YAxisPaint(Graphics g,Rectangle R) 
			{	
		
				this.Reset(R);

				Brush textBrush=new SolidBrush(Color.Black);
				mCounter=1;
				while (mCounter<tickno-2)
				{
					string b=Convert.ToString(mMin+mCounter*mInterval);
					int h=globalDefinition.Arial8N.Height;
					g.DrawString(b,globalDefinition.Arial8N,textBrush, R.Left+R.Width-g.MeasureString(b,globalDefinition.Arial8N).Width,
						R.Bottom-h/2-mGraphicalOffset- this.mInterval*mscale*mCounter);
					mCounter++;
				}
				g.DrawString(mtitle,globalDefinition.Arial7N,textBrush,0,0);
				textBrush.Dispose();
			}
			public void YAxisPrint(Graphics g,Rectangle R) 
			{	
		
				this.Reset(R);

				Brush textBrush=new SolidBrush(Color.Black);
				mCounter=1;
				while (mCounter<tickno-2)
				{
					string b=Convert.ToString(mMin+mCounter*mInterval);
					int h=globalDefinition.Arial8N.Height;
					// For print, the X position is measured from R.Width rather than R.Left,
					// unlike YAxisPaint, and the result is then scaled and offset by PrintOrigin.
					g.DrawString(b,globalDefinition.Arial8N,textBrush, 
						this.PrintOrigin.X+(int)((R.Width-g.MeasureString(b,globalDefinition.Arial8N).Width)*PrintXScale),
						this.PrintOrigin.Y+(int)((R.Bottom-h/2-mGraphicalOffset- mInterval*mscale*mCounter)*PrintYScale));
					mCounter++;
				}
				g.DrawString(mtitle,globalDefinition.Arial7N,textBrush,this.PrintOrigin.X,this.PrintOrigin.Y);
				textBrush.Dispose();
			}

		};
		/// <summary>
		/// Horizontal counterpart of YAxis: the same tick rule, with scale taken from the rectangle
		/// width.
		/// </summary>
		class XAxis
		{ 						
			int mMax=210;	public int MinValue {get{return mMin;} set{mMin=value;}}
			int mMin=40;	public int MaxValue {get {return mMax;} set{mMax=value;}}
			int mInterval=20;	public int Interval {get {return mInterval;} set{mInterval=value;}}

			private float mscale;				public float scale {get{return mscale;}}
			private float moffset;	
			int mCounter;
			int mGraphicalOffset;
			int mGraphicalTickWidth;
			private int tickno;	public int ticks {get{return tickno;}}
			string mtitle="Xaxis";
			
			private float mPrintXScale=1;
			public float PrintXScale 
			{
				get { return mPrintXScale; }
				set 
				{ 
					if (mPrintXScale!=value)
					{
						mPrintXScale=value;
					}
				}
			}
			private float mPrintYScale=1;
			public float PrintYScale 
			{ 
				get { return mPrintYScale; }
				set 
				{ 
					if (mPrintYScale!=value)
					{
						mPrintYScale=value;
					}
				}
			}

			private Point mPrintOrigin=new Point(0,0);
			public Point PrintOrigin
			{
				get { return mPrintOrigin; }
				set { mPrintOrigin=value;}
			}


			public XAxis(int MaxValue,int MinValue, string unit, Rectangle R)
			{

				mtitle=unit;
			mMax=MaxValue;	mMin=MinValue;
			this.Reset(R);

				
			}

			public void Reset(Rectangle R)
			{
				tickno=(mMax-mMin)/mInterval+1;
				mscale=(float)R.Width/(mMax-mMin);
				moffset=mMin;
			}


			/// <summary>
			/// Each label is centred under its grid line by half its measured width on the strip's
			/// bottom text row; the title sits near the strip's right end.
			/// </summary>
			public void XAxisPaint(Graphics g,Rectangle R) 
			{	
		
				this.Reset(R);

				Brush textBrush=new SolidBrush(Color.Black);
				mCounter=1;
				while (mCounter<tickno-2)
				{
					string b=Convert.ToString(mMin+mCounter*mInterval);
					int w=(int)g.MeasureString(b,globalDefinition.Arial8N).Width;
					g.DrawString(b,globalDefinition.Arial8N,textBrush,R.Left+mGraphicalOffset+this.mInterval*mscale*mCounter-w/2,
						R.Bottom-globalDefinition.Arial8N.Height);
					mCounter++;
				}
				g.DrawString(mtitle,globalDefinition.Arial8N,textBrush,R.Right-g.MeasureString(mtitle,globalDefinition.Arial6N).Width-5,R.Bottom-globalDefinition.Arial8N.Height);
				textBrush.Dispose();
			}

			/// <summary>
			/// Same positions as XAxisPaint, each scaled by PrintXScale/PrintYScale and shifted by
			/// PrintOrigin.
			/// </summary>
			public void XAxisPrint(Graphics g,Rectangle R) 
			{	

				this.Reset(R);

				Brush textBrush=new SolidBrush(Color.Black);
				mCounter=1;
				while (mCounter<tickno-2)
				{
					string b=Convert.ToString(mMin+mCounter*mInterval);
					int w=(int)g.MeasureString(b,globalDefinition.Arial8N).Width;
					g.DrawString(b,globalDefinition.Arial8N,textBrush,
						this.PrintOrigin.X+(int)((R.Left+mGraphicalOffset+this.mInterval*mscale*mCounter-w/2)*PrintXScale),
						this.PrintOrigin.Y+(int)((R.Bottom-globalDefinition.Arial8N.Height)*PrintYScale));
					mCounter++;
				}
				g.DrawString(mtitle,globalDefinition.Arial8N,textBrush,
					this.PrintOrigin.X+(int)((R.Right-g.MeasureString(mtitle,globalDefinition.Arial6N).Width-5)*PrintXScale),
					this.PrintOrigin.Y+(int)((R.Bottom-globalDefinition.Arial8N.Height)*PrintYScale));

				textBrush.Dispose();
			}

		};

	}
}
