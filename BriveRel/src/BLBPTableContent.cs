/*
 * Draws a day-grouped table of measurement records, with a coloured bar beside each comment's date
 * span, both on screen and in paged print. The caller fills Measures, Comments and DownloadLog.
 * The draw and print passes walk the records in list order, using the shared cursor mCursorY. Each
 * pass rebuilds mDateRange, the rows each calendar day took, and inserts placeholder rows for
 * comment days with no reading. The comment pass runs afterwards and uses mDateRange to place its
 * bars. Printing keeps state between pages: Print_NewSession once, then per page a PrintArea
 * assignment and PrintTableContent or PrintCommentsContent, with InPrintWindow deciding where each
 * page is cut.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriveRel
{
	/// <summary>
	/// A user control that paints itself and scrolls by Offset rather than by child controls; all
	/// row positions are in content pixels and are shifted up by Yoffset when drawn.
	/// </summary>
	public class BLBPTableContent: System.Windows.Forms.UserControl
	{ 
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Expected to hold General.MeasureRecMark items in date order; the day grouping compares
		/// each record only with the one before it.
		/// </summary>
		private ArrayList mMeasure = new ArrayList();
		private ArrayList mDownloadLog = new ArrayList();
		private ArrayList mComments = new ArrayList();
		private ArrayList mDateRange = new ArrayList();
		/// <summary>
		/// Calendar dates (midnight values) that fall under any comment within BeginDay..EndDay;
		/// rebuilt by CheckComment on every pass and used to decide which reading-free days still
		/// get a placeholder row.
		/// </summary>
		private ArrayList mNullDataDate = new ArrayList();
		private int mCommentBlockMargin = 2;
		/// <summary>
		/// CommentID of the selected comment, or -1 for none; the matching bar is drawn with a
		/// 2-pixel pen instead of 1.
		/// </summary>
		private long mCommentID = -1;
		/// <summary>
		/// Running vertical position in content coordinates; every row drawer reads it for its top
		/// and advances it by one row height.
		/// </summary>
		private int mCursorY = 0;
		private int Yoffset = 0;
		private bool mShowMAM = true;
		private bool mShowPAD = true;
		private bool mShowPP = true;
		private bool mHasPAD = false;
		private General.DateFormat mdateformat;
		private General.TimeFormat mtimeformat;
		private DateTime mBeginDay = new DateTime(0);
		private DateTime mEndDay = new DateTime(0);
		/// <summary>
		/// The day range being built: its date and the rectangle whose Y and Height span that day's
		/// rows.
		/// </summary>
		private General.DateRange dr;
		private General.DateRange prevRange;

		private float mPrintXScale = 0;
		private float mPrintYScale = 0;
		private int mPrintFieldHeight = 22;
		private int mScreenFieldHeight = 20;
		private Rectangle mPrintArea = new Rectangle();
		private Rectangle mCurrentPrintWindow = new Rectangle();
		private int mCurrentPageNumber = 0;
		/// <summary>
		/// Content Y of the first row that did not fit on the previous page; subtracting it maps
		/// content rows onto the current page.
		/// </summary>
		private int mCuttingEdge = 0;
		/// <summary>
		/// Set by InPrintWindow to the cursor at the first overflowing row; copied to mCuttingEdge
		/// when the next page starts.
		/// </summary>
		private int mPageBottom = 0;
		private bool mHasMorePage = false;
		private bool mPrintFinished = false;
		private int mFirstPageOffset = 0;
		private int mOtherPageOffset = 0;
		/// <summary>
		/// Sum of the heights of earlier print windows, so each new window starts right below the
		/// last one.
		/// </summary>
		private int PreWindowHeight;

		public BLBPTableContent()
		{
			InitializeComponent();
			// UserPaint means OnPaint draws everything, and ResizeRedraw repaints the whole
			// control after a resize.
			SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor,true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnPaint( PaintEventArgs pe )
		{
			// Resetting the cursor makes each paint lay the table out again from the top.
			mCursorY = 0;

			dr.rc = new Rectangle( 0, 0,
				0, 0 );

			General.globalDefinition.DrawRoundCorner( pe.Graphics, 
				Color.White, 1, new Rectangle( 0, 0, Width, Height ), true );

			// Comments alone are enough to draw the table, because comment days get placeholder
			// rows even without readings.
			if ( ( Measures.Count == 0 ) 
				&& ( Comments.Count == 0 ) )
			{
				NoDataToShow( pe.Graphics );
			}
			else
			{
				// DrawMeasures must run first: it rebuilds mDateRange, which DrawComment uses to
				// place each bar.
				DrawMeasures( pe.Graphics );
				DrawComment( pe.Graphics );
			}
			base.OnPaint( pe );
		}
		
		protected override void OnSizeChanged( EventArgs e )
		{
			// Invalidate plus Update forces an immediate repaint, so layout and the reported
			// scroll range follow the new size at once.
			Invalidate();
			Update();
			base.OnSizeChanged( e );
		}

		protected override void OnMouseDown( MouseEventArgs pe )
		{
			base.OnMouseDown( pe );
			General.CommentMark cm = new General.CommentMark();
			int mx, my;
			mx = pe.X;
			my = pe.Y;
			// Hit-tests the bar rectangles saved by the last paint. Each bar under the point is
			// selected in turn, so with overlapping bars the last one keeps the selection, and
			// SelectComment fires once per hit with its list index.
			for ( int i = 0; i < mComments.Count; i++ )
			{
				cm = (General.CommentMark)mComments[i];
				if ( cm.leftRC.Contains( new Point( mx, my ) ) )
				{
					CurrentSelectedCommentID = (long)cm.comment.CommentID;
					// Refresh repaints at once so the new selection gets its thicker border before
					// listeners run.
					this.Refresh();
					if ( SelectComment != null )
					{
						SelectComment( this, i );
					}
				}
			}
		}

		public ArrayList Measures
		{
			get
			{
				return mMeasure;
			}
			set
			{
				// Only Measures repaints on assignment; Comments and DownloadLog take effect on
				// the next paint.
				mMeasure = value;
				Invalidate();
				Update();
			}
		}

		public ArrayList DownloadLog
		{
			get
			{
				return mDownloadLog;
			}
			set
			{
				mDownloadLog = value;
			}
		}

		public ArrayList Comments
		{
			get
			{
				return mComments;
			}
			set
			{
				mComments = value;
			}
		}

		public General.DateFormat dateformat
		{
			get
			{
				return mdateformat;
			}
			set
			{
				if ( mdateformat != value )
				{
					mdateformat = value;
					this.Refresh();
				}
			}
		}
		
		public General.TimeFormat timeformat
		{
			get
			{
				return mtimeformat;
			}
			set
			{
				if ( mtimeformat != value )
				{
					mtimeformat = value;
					this.Refresh();
				}
			}
		}

		public bool ShowMAM
		{
			get
			{
				return mShowMAM;
			}
			set
			{
				if ( mShowMAM != value )
				{
					mShowMAM = value;
					this.Refresh();
				}
			}
		}

		public bool ShowPAD
		{
			get
			{
				return mShowPAD;
			}
			set
			{
				if ( mShowPAD != value )
				{
					mShowPAD = value;
					this.Refresh();
				}
			}
		}

		public bool HasPAD
		{
			get
			{
				return mHasPAD;
			}
			set
			{
				mHasPAD = value;
			}
		}

		public bool ShowPP
		{
			get
			{
				return mShowPP;
			}
			set
			{
				if ( mShowPP != value )
				{
					mShowPP = value;
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Scroll position in pixels; rows are drawn at mCursorY - Yoffset, so a value of 40 moves
		/// every row 40 pixels up.
		/// </summary>
		public int Offset
		{
			get
			{
				return Yoffset;
			}
			set
			{
				Yoffset = value;
			}
		}
		
		/// <summary>
		/// Start of the shown period. Comment spans are clipped to it, and placeholder rows begin
		/// from it.
		/// </summary>
		public DateTime BeginDay
		{
			get
			{
				return mBeginDay;
			}
			set
			{
				mBeginDay = value;
			}
		}

		public DateTime EndDay
		{
			get
			{
				return mEndDay;
			}
			set
			{
				mEndDay = value;
			}
		}

		public long CurrentSelectedCommentID
		{
			get
			{
				return mCommentID;
			}
			set
			{
				mCommentID = value;
			}
		}

		public float PrintXScale
		{
			get
			{
				return mPrintXScale;
			}
			set
			{
				if ( mPrintXScale != value )
				{
					mPrintXScale = value;
				}
			}
		}

		public bool PrintFinished
		{
			get
			{
				return mPrintFinished;
			}
			set
			{
				mPrintFinished = value;
			}
		}

		public Rectangle PrintArea
		{
			get
			{
				return mPrintArea;
			}
			set
			{
				// Each assignment moves the print window down by the height of the previous
				// window. The scale maps control pixels to print units: a 700-wide area on the
				// 584-wide default control gives about 1.199.
				mPrintArea = value;
				PrintXScale = (float)value.Width / this.Width ;
				// After Print_NewSession the window height is 0, so the first page's window starts
				// at PrintArea.Y; for later pages it starts one window height further down.
				PreWindowHeight += mCurrentPrintWindow.Height;
				mCurrentPrintWindow = new Rectangle 
					( 0, PrintArea.Y + PreWindowHeight, 
					PrintArea.Width, PrintArea.Height );
			}
		}

		public bool HasMorePage
		{
			get
			{
				return mHasMorePage;
			}
			set
			{
				mHasMorePage = value;
			}
		}

		public int CurrentPageNumber
		{
			get
			{
				return mCurrentPageNumber;
			}
			set
			{
				mCurrentPageNumber = value;
			}
		}
		
		public int FieldHeight_Print
		{
			get
			{
				return mPrintFieldHeight;
			}
		}

		public int FieldHeight_Screen
		{
			get
			{
				return mScreenFieldHeight;
			}
		}

		public int FirstPageOffset
		{
			get
			{
				return mFirstPageOffset;
			}
			set
			{
				mFirstPageOffset = value;
			}
		}

		public int OtherPageOffset
		{
			get
			{
				return mOtherPageOffset;
			}
			set
			{
				mOtherPageOffset = value;
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "BLBPTableContent";
			this.Size = new System.Drawing.Size(584, 216);
			this.Load += new System.EventHandler(this.BLBPTableContent_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Centres the prompt horizontally by its measured width and vertically by the font height.
		/// </summary>
		public void NoDataToShow( Graphics g )
		{
			string prompt = General.globalDefinition.gph_noDataPrompt;
			g.DrawString(
				prompt,
				General.globalDefinition.Arial9N,
				new SolidBrush( Color.Red ),
				( this.Width - g.MeasureString( prompt,
				General.globalDefinition.Arial9N ).Width ) / 2,
				( this.Height - General.globalDefinition.Arial9N.Height ) / 2
				);
		}

		public void PrintNoDataToShow( Graphics g )
		{
			string prompt = General.globalDefinition.gph_noDataPrompt;
			g.DrawString(
				prompt,
				General.globalDefinition.Arial9N,
				new SolidBrush( Color.Red ),
				( PrintArea.Width - g.MeasureString( prompt,
				General.globalDefinition.Arial9N ).Width ) / 2,
				( PrintArea.Height 
				- General.globalDefinition.Arial9N.Height ) / 2
				);
		}

		/// <summary>
		/// Raised at the end of each measure pass with the content height minus the control height,
		/// the largest useful scroll offset.
		/// </summary>
		public event ThumbHandler SendMaxYoffset;
		/// <summary>
		/// Raised from OnMouseDown with the index in Comments of a clicked bar.
		/// </summary>
		public event ListSelectEventHandle SelectComment;

		public void DrawMeasures( Graphics g )
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			General.MeasureRecMark mr = new General.MeasureRecMark();
			DateTime prevDt = new DateTime( 1, 1, 1 );
			DateTime dt = new DateTime( 1, 1, 1 );
			
			// Day ranges are rebuilt on every pass, since row positions depend on the current
			// cursor and filters.
			mDateRange.Clear();
			
			// CheckComment fills mNullDataDate before any rows are laid out, so gap filling knows
			// which empty days to show.
			CheckComment();
			SortNullDataDate();
			for( int i = 0; i < mMeasure.Count; i ++ )
			{
				mr = (General.MeasureRecMark)mMeasure[i]; 
				dt = mr.mrec.recDt;
				// Days are compared through an invariant yyyy/MM/dd string, so readings on the
				// same date but at different times stay in one day range. Year 1 in prevDt marks that
				// no reading has been seen yet.
				if ( ( dt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) 
					!= prevDt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) )
					&& ( prevDt.Year != 1 ) )
				{
					// A new day has started: the previous day's range is closed with its height,
					// so far, taken from the cursor. Empty days in between are filled, and then a
					// new range opens at the cursor.
					prevRange = dr;
					prevRange.rc.Height = mCursorY - dr.rc.Y;
					mDateRange.Add( prevRange );
					InsertNullDataDateIntoTable
						( g, prevDt, dt );
						
					dr.dt = dt;
					dr.rc.Y = mCursorY;
					dr.rc.X = this.Width * 7 / 8;
					dr.rc.Width = 8;
					DrawSplitLine( g );
					DrawMeasureRec( g, true, mr.mrec );
				}
				else if ( ( dt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) 
					!= prevDt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) )
					&& ( prevDt.Year == 1 ) )
				{
					// For the first reading, the gap is measured from the day before BeginDay.
					// With BeginDay 1 March and the first reading on 4 March, 1 to 3 March are
					// tested for placeholder rows.
					InsertNullDataDateIntoTable
						( g, BeginDay.AddDays( -1 ), dt );
					dr.dt = dt;
					dr.rc.Y = mCursorY;
					dr.rc.X = this.Width * 7 / 8;
					dr.rc.Width = 8;
					DrawMeasureRec( g, true, mr.mrec );
				}
				else
				{
					DrawMeasureRec( g, false, mr.mrec );
				}
				prevDt = dt;
			}
			// Closes the last open day range; with no readings, dt stays in year 1, and the
			// trailing gap fill walks every day up to EndDay + 1.
			dr.rc.Height = mCursorY - dr.rc.Y;
			mDateRange.Add( dr );
			
			InsertNullDataDateIntoTable( g, dt, EndDay.AddDays( 1 ) );
			// With 30 rows of 20 pixels on a 216-pixel control this reports 600 - 216 = 384.
			SendMaxYoffset.Invoke( this, mCursorY - this.Height );
		}

		public void DrawDownloadLog( Graphics g )
		{
			// A translucent yellow band (alpha 50) one screen row high, drawn before the row text
			// so the text stays readable on top.
			Color c = Color.FromArgb( 50, 255, 255, 0 );
			Rectangle rc = new Rectangle( 0,
				( mCursorY - Yoffset ), this.Width, 20 );
			General.globalDefinition.DrawRoundCorner( g, c, 1, rc, true );
		}


		public void DrawComment( Graphics g )
		{
			General.CommentMark cm = new General.CommentMark();
			for ( int i = 0; i < mComments.Count; i ++ )
			{
				cm = (General.CommentMark)mComments[i];
				// The selected comment gets pen width 2, all others width 1.
				if ( cm.comment.CommentID == mCommentID )
				{
					DrawCommentRec( ref cm,
						g,
						cm.comment.Degree,
						cm.comment.beginDay,
						cm.comment.endDay, 2
						);
				}
				else
				{
					DrawCommentRec( ref cm,
						g,
						cm.comment.Degree,
						cm.comment.beginDay,
						cm.comment.endDay, 1
						);
				}
				// The mark is written back so the rectangle set by DrawCommentRec is the one
				// OnMouseDown hit-tests.
				mComments[i] = cm;
			}
		}

		private void DrawSplitLine
			( Graphics g )
		{
			Pen aPen = new Pen( Color.FromArgb( 200, 120, 120, 120 ),
				1.0F );
			g.DrawLine
				( aPen,
				0,
				mCursorY - Yoffset,
				this.Width,
				mCursorY - Yoffset
				);
			aPen.Dispose();
		}

		private void DrawMeasureRec( Graphics g, bool NewDay, General.MeasureRec mr )
		{
			// The download band is painted under the row when any download log entry has the same
			// calendar date.
			if ( IsTransferDate( mr.recDt ) )
			{
				DrawDownloadLog( g );
			}
			if ( HasPAD )
			{
				DrawMeasureRecWithPAD( g, NewDay, mr );
			}
			else
			{
				DrawMeasureRecWithoutPAD( g, NewDay, mr );
			}
		}

		/// <summary>
		/// Lays the row out in nine equal columns of the control width: date, time, dot, the
		/// Arrhythmia label, Sys, Dia, Pulse, then PP or MAP; the ninth column holds comment bars.
		/// </summary>
		private void DrawMeasureRecWithPAD( Graphics g, bool NewDay, General.MeasureRec mr )
		{
			Brush brush = new SolidBrush( Color.Black );
			Pen pen = new Pen( brush, 1.0F );
			Font f = General.globalDefinition.Arial9N;

			// Records dated 1 January 2000 show dashes instead of a date and time.
			if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
			{
				g.DrawString
					( "---",
					f,
					brush,
					0,
					mCursorY - Yoffset
					);
			}
			else
			{
				g.DrawString
					( General.globalDefinition.GetDateString( mr.recDt, dateformat ),
					f,
					brush,
					0,
					mCursorY - Yoffset
					);
			}
			if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
			{
				g.DrawString
					( "--:--",
					f,
					brush,
					this.Width / 9,
					mCursorY - Yoffset
					);
			}
			else
			{
				g.DrawString
					( General.globalDefinition.GetTimeString( mr.recDt, timeformat ),
					f,
					brush,
					this.Width / 9,
					mCursorY - Yoffset
					);
			}
			if ( ShowMAM ) 
			{
				// A filled 9-pixel dot is drawn only for MAM values 1 or 2.
				if ( ( mr.MAM == 1 ) || ( mr.MAM == 2 ) )
				{
					g.FillEllipse
						( brush, 
						this.Width * ( 2.2f / 9f ) - 3,
						mCursorY - Yoffset + 5, 9, 9 );
				}
			}
			if ( ShowPAD ) 
			{
				// Arrhythmia codes map to labels: 1 and 4 share one text, 2 and 5 show ihd, and 0
				// and 3 show N.A. Any other value leaves the column empty.
				if ( ( mr.Arrhythmia == 1 )
					|| ( mr.Arrhythmia == 4 ) )
				{
					g.DrawString
						( "",
						f,
						brush,
						this.Width * ( 3.2f / 9f ) - (float)(g.MeasureString( "", f ).Width / 2d),
						mCursorY - Yoffset + 5
						);
				}
				else if ( mr.Arrhythmia == 2 )
				{
					g.DrawString
						( "ihd",
						f,
						brush,
						this.Width * ( 3.2f / 9f ) - (float)(g.MeasureString( "IHD", f ).Width / 2d),
						mCursorY - Yoffset + 5
						);
				}
				else if ( mr.Arrhythmia == 5 )
				{
					g.DrawString
						( "ihd",
						f,
						brush,
						this.Width * ( 3.2f / 9f ) - (float)(g.MeasureString( "IHD", f ).Width / 2d),
						mCursorY - Yoffset + 5
						);
				}
				else if ( ( mr.Arrhythmia == 0 )
					|| ( mr.Arrhythmia == 3 ) )
				{
					g.DrawString
						( "N.A.",
						f,
						brush,
						this.Width * ( 3.2f / 9f ) - (float)(g.MeasureString( "N.A.", f ).Width / 2d),
						mCursorY - Yoffset
						);
				}
			}
			g.DrawString
				( mr.Sys.ToString(),
				f,
				brush,
				this.Width * 4 / 9,
				mCursorY - Yoffset
				);
			g.DrawString
				( mr.Dia.ToString(),
				f,
				brush,
				this.Width * 5 / 9,
				mCursorY - Yoffset
				);
			g.DrawString
				( mr.Pulse.ToString(),
				f,
				brush,
				this.Width * 6 / 9,
				mCursorY - Yoffset
				);
			// PP and MAP share one column; ShowPP picks which value is shown.
			if ( ShowPP )
			{
				g.DrawString
					( mr.PP.ToString(),
					f,
					brush,
					this.Width * 7 / 9,
					mCursorY - Yoffset
					);
			}
			else
			{
				g.DrawString
					( mr.MAP.ToString(),
					f,
					brush,
					this.Width * 7 / 9,
					mCursorY - Yoffset
					);
			}
			// Each row takes exactly mScreenFieldHeight pixels, which is what makes the day-range
			// heights and the scroll range add up.
			mCursorY += mScreenFieldHeight;
			pen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Same as the PAD layout, but in eight columns with no Arrhythmia column; the comment bar
		/// then sits at 7/8 of the width.
		/// </summary>
		private void DrawMeasureRecWithoutPAD( Graphics g, bool NewDay, General.MeasureRec mr )
		{
			Brush brush = new SolidBrush( Color.Black );
			Font f = General.globalDefinition.Arial9N;

			if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
			{
				g.DrawString
					( "---",
					f,
					brush,
					0,
					mCursorY - Yoffset
					);
			}
			else
			{
				g.DrawString
					( General.globalDefinition.GetDateString( mr.recDt, dateformat ),
					f,
					brush,
					0,
					mCursorY - Yoffset
					);
			}
			if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
			{
				g.DrawString
					( "--:--",
					f,
					brush,
					this.Width / 8,
					mCursorY - Yoffset
					);
			}
			else
			{			
				g.DrawString
					( General.globalDefinition.GetTimeString( mr.recDt, timeformat ),
					f,
					brush,
					this.Width / 8,
					mCursorY - Yoffset
					);
			}
			if ( ShowMAM ) 
			{
				if ( ( mr.MAM == 1 ) || ( mr.MAM == 2 ) )
				{
					g.FillEllipse
						( brush, 
						this.Width * 2 / 8,
						mCursorY - Yoffset + 5, 9, 9 );
				}
			}
			
			g.DrawString
				( mr.Sys.ToString(),
				f,
				brush,
				this.Width * 3 / 8,
				mCursorY - Yoffset
				);
			g.DrawString
				( mr.Dia.ToString(),
				f,
				brush,
				this.Width * 4 / 8,
				mCursorY - Yoffset
				);
			g.DrawString
				( mr.Pulse.ToString(),
				f,
				brush,
				this.Width * 5 / 8,
				mCursorY - Yoffset
				);
			if ( ShowPP )
			{
				g.DrawString
					( mr.PP.ToString(),
					f,
					brush,
					this.Width * 6 / 8,
					mCursorY - Yoffset
					);
			}
			else
			{
				g.DrawString
					( mr.MAP.ToString(),
					f,
					brush,
					this.Width * 6 / 8,
					mCursorY - Yoffset
					);
			}
			mCursorY += mScreenFieldHeight;
			brush.Dispose();
		}		

		/// <summary>
		/// Chooses the bar column to match the row layout, 8/9 of the width with PAD and 7/8
		/// without.
		/// </summary>
		private void DrawCommentRec( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			if ( HasPAD )
			{
				DrawCommentRecWithPAD
					( ref cm, g, Degree, BeginDT, EndDT, penWidth );
			}
			else
			{
				DrawCommentRecWithoutPAD
					( ref cm, g, Degree, BeginDT, EndDT, penWidth );
			}
		}

		private void DrawCommentRecWithPAD( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			// Degrees 1 to 4 map to their configured colours; any other Degree leaves the default
			// empty Color.
			Color aColor = new Color();
			switch ( Degree )
			{
				case 1:
					aColor = General.globalDefinition.CommentDegree1Color;
					break;
				case 2:
					aColor = General.globalDefinition.CommentDegree2Color;
					break;
				case 3:
					aColor = General.globalDefinition.CommentDegree3Color;
					break;
				case 4:
					aColor = General.globalDefinition.CommentDegree4Color;
					break;
			}
			cm.leftRC.X  = this.Width * 8 / 9;
			cm.leftRC.Y = GetBeginDatePos( BeginDT ) - Yoffset;
			cm.leftRC.Width = 8;
			// The bar spans from the top of the begin day's rows to the bottom of the end day's
			// rows, shifted by the scroll offset.
			cm.leftRC.Height = GetEndDatePos( EndDT ) - GetBeginDatePos( BeginDT );
			// Shrinks the bar by the margin at top and bottom. With a begin top of 40 and an end
			// bottom of 100, the bar is drawn at Y 42 with height 56.
			cm.leftRC.Inflate( 0, -mCommentBlockMargin );
			using ( Pen pen = new Pen( aColor, penWidth ) ) g.DrawRectangle( pen, cm.leftRC );
		}

		private void DrawCommentRecWithoutPAD( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			Color aColor = new Color();
			switch ( Degree )
			{
				case 1:
					aColor = General.globalDefinition.CommentDegree1Color;
					break;
				case 2:
					aColor = General.globalDefinition.CommentDegree2Color;
					break;
				case 3:
					aColor = General.globalDefinition.CommentDegree3Color;
					break;
				case 4:
					aColor = General.globalDefinition.CommentDegree4Color;
					break;
			}
			cm.leftRC.X  = this.Width * 7 / 8;
			cm.leftRC.Y = GetBeginDatePos( BeginDT ) - Yoffset;
			cm.leftRC.Width = 8;
			cm.leftRC.Height = GetEndDatePos( EndDT ) - GetBeginDatePos( BeginDT );
			cm.leftRC.Inflate( 0, -mCommentBlockMargin );
			using ( Pen pen = new Pen( aColor, penWidth ) ) g.DrawRectangle( pen, cm.leftRC );
		}
		
		/// <summary>
		/// Placeholder row for a day that has no reading but lies under a comment: the date, then
		/// dashes in the middle column, one row high.
		/// </summary>
		private void DrawNullData( Graphics g, DateTime dt )
		{
			Brush brush = new SolidBrush( Color.Black );
			Font f = General.globalDefinition.Arial9N;
			g.DrawString
				( General.globalDefinition.GetDateString( dt, dateformat ),
				f,
				brush,
				0,
				mCursorY - Yoffset
				);
			g.DrawString
				( "---",
				f,
				brush,
				this.Width * 4 / 8,
				mCursorY - Yoffset
				);
			mCursorY += mScreenFieldHeight;
			brush.Dispose();
		}
		
		/// <summary>
		/// Returns the top of the first day range on the clipped begin date, matching by calendar
		/// date only. Returns 0 when no range matches.
		/// </summary>
		private int GetBeginDatePos( DateTime BeginDate )
		{
			int BeginDatePos = 0;
			bool HasGetBeginDatePos = false;
			// Comments that start before the shown period are clipped to BeginDay, which has its
			// own range.
			if ( BeginDate < BeginDay )
			{
				BeginDate = BeginDay;
			}
			for ( int i = 0; 
				i < mDateRange.Count && !HasGetBeginDatePos; i ++ )
			{
				General.DateRange d = (General.DateRange)mDateRange[ i ];
				if ( ( d.dt.Year == BeginDate.Year ) &&
					( d.dt.Month == BeginDate.Month ) &&
					( d.dt.Day == BeginDate.Day ) )
				{
					BeginDatePos = d.rc.Y;
					HasGetBeginDatePos = true;
				}
			}
			return BeginDatePos;
		}

		/// <summary>
		/// Returns the bottom (Y + Height) of the first range on the clipped end date, or 0 if none
		/// matches.
		/// </summary>
		private int GetEndDatePos( DateTime EndDate )
		{
			int EndDatePos = 0;
			bool HasGetEndDatePos = false;
			if ( EndDate > EndDay )
			{
				EndDate = EndDay;
			}
			for ( int i = 0;
				i < mDateRange.Count && !HasGetEndDatePos; i ++ )
			{
				General.DateRange d = (General.DateRange)mDateRange[ i ];
				if ( ( d.dt.Year == EndDate.Year ) &&
					( d.dt.Month == EndDate.Month ) &&
					( d.dt.Day == EndDate.Day ) )
				{
					EndDatePos = d.rc.Y + d.rc.Height;
					HasGetEndDatePos = true;
				}
			}
			return EndDatePos;
		}

		/// <summary>
		/// Adds placeholder rows for the days strictly between beginDay and endDay that are in
		/// mNullDataDate. Each row is recorded as its own day range so comment bars can reach it.
		/// </summary>
		private void InsertNullDataDateIntoTable( Graphics g,
			DateTime beginDay,
			DateTime endDay )
		{
			int rowTop = 0;
			// Both ends are cut to midnight so the day count comes from calendar dates, not times.
			beginDay = new DateTime( beginDay.Year, beginDay.Month,
				beginDay.Day );
			endDay = new DateTime( endDay.Year, endDay.Month,
				endDay.Day );
			DateTime dt = new DateTime(0);
			TimeSpan ts = endDay.Subtract( beginDay );
			// Adjacent days (difference 1) have no day in between, so nothing is drawn. A
			// difference of 4 tests the three middle days.
			if ( ts.Days >= 2 )
			{
				DrawSplitLine( g );
				for ( int i = 1; i < ts.Days; i ++ )
				{
					dt = beginDay.AddDays( i );
					if ( mNullDataDate.Contains( dt ) )
					{
						rowTop = mCursorY;
						DrawNullData( g, dt );
						DrawSplitLine( g );
						dr.dt = dt;
						dr.rc.Y = rowTop;
						dr.rc.X = this.Width * 7 / 8;
						dr.rc.Width = 8;
						dr.rc.Height = mCursorY - rowTop;
						mDateRange.Add( dr );
					}
				}
			}
		}

		/// <summary>
		/// Stores the date at midnight and skips duplicates, so overlapping comments add each day
		/// only once.
		/// </summary>
		private void AddNullDataDate( DateTime dt )
		{
			dt = new DateTime( dt.Year, dt.Month, dt.Day );
			if ( !mNullDataDate.Contains( dt ) )
			{
				mNullDataDate.Add( dt );
			}
		}

		private void SortNullDataDate()
		{
			mNullDataDate.Sort();
		}

		/// <summary>
		/// Collects every day covered by any comment, clipped to BeginDay..EndDay, into
		/// mNullDataDate. The four branches differ only in which end is clipped.
		/// </summary>
		private void CheckComment()
		{
			General.CommentMark cm = new General.CommentMark();
			DateTime tempNullDataDate = new DateTime(0);
			TimeSpan tempTimeSpan = new TimeSpan(0);
			mNullDataDate.Clear();
			for ( int i = 0; i < mComments.Count; i ++ )
			{
				cm = (General.CommentMark)mComments[ i ];
				// Dates are cut to midnight before comparison, so a comment's time of day cannot
				// shift its span.
				cm.comment.beginDay = new DateTime
					( cm.comment.beginDay.Year, 
					cm.comment.beginDay.Month,
					cm.comment.beginDay.Day );
				cm.comment.endDay = new DateTime
					( cm.comment.endDay.Year,
					cm.comment.endDay.Month,
					cm.comment.endDay.Day );
				if ( ( cm.comment.beginDay < BeginDay )
					&& ( cm.comment.endDay > EndDay ) )
				{
					tempTimeSpan = EndDay.Subtract( BeginDay );
					for ( int j = 0; j <= tempTimeSpan.Days; j ++ )
					{
						tempNullDataDate = BeginDay.AddDays( j );
						AddNullDataDate( tempNullDataDate );
					}
				}
				else if ( ( cm.comment.endDay > EndDay ) )
				{
					tempTimeSpan = EndDay.Subtract( cm.comment.beginDay );
					for ( int j = 0; j <= tempTimeSpan.Days; j ++ )
					{
						tempNullDataDate = cm.comment.beginDay.AddDays( j );
						AddNullDataDate( tempNullDataDate );
					}
				}
				else if ( ( cm.comment.beginDay < BeginDay ) )
				{
					// Example: a period of 1 to 31 March and a comment from 25 February to 3 March
					// gives a span of 2 days, adding 1, 2 and 3 March. A comment ending before
					// BeginDay gives a negative span and adds nothing.
					tempTimeSpan = cm.comment.endDay.Subtract( BeginDay );
					for ( int j = 0; j <= tempTimeSpan.Days; j ++ )
					{
						tempNullDataDate = BeginDay.AddDays( j );
						AddNullDataDate( tempNullDataDate );
					}
				}
				else
				{
					tempTimeSpan = cm.comment.endDay.Subtract( cm.comment.beginDay );
					for ( int j = 0; j <= tempTimeSpan.Days; j ++ )
					{
						tempNullDataDate = cm.comment.beginDay.AddDays( j );
						AddNullDataDate( tempNullDataDate );
					}
				}			
			}
		}

		/// <summary>
		/// Expects mNullDataDate to be non-empty; after sorting this is the earliest date, and
		/// ArrayList indexing throws on an empty list.
		/// </summary>
		private DateTime GetBeginDate()
		{
			return (DateTime)mNullDataDate[ 0 ];
		}

		private DateTime GetEndDate()
		{
			return (DateTime)mNullDataDate[ mNullDataDate.Count - 1 ];
		}

		/// <summary>
		/// Starts a page: page 1 begins at FirstPageOffset, later pages at OtherPageOffset. The
		/// first row that overflowed the last page becomes the cutting edge.
		/// </summary>
		public void Print_NewPage()
		{
			if ( CurrentPageNumber == 1 )
			{
				mCursorY = FirstPageOffset;
			}
			else
			{
				mCursorY = OtherPageOffset;
			}
			// Cleared so InPrintWindow can record this page's own overflow row.
			HasMorePage = false;
			mCuttingEdge = mPageBottom;
		}
		
		/// <summary>
		/// Must run once before the first page: it resets the cursor, the cutting edge and the
		/// window chain that PrintArea builds.
		/// </summary>
		public void Print_NewSession()
		{
			mCursorY = 0;
			Yoffset = 0;
			CurrentPageNumber = 1;
			mCuttingEdge = 0;
			mPageBottom = 0;
			mCurrentPrintWindow = new Rectangle ( 0, 0, 0, 0 );
			PreWindowHeight = 0;
		}

		/// <summary>
		/// The window only advances when PrintArea is assigned, so each page's PrintArea is set
		/// before this call. Measures must come before comments because comment bars use the day
		/// ranges the measure pass builds.
		/// </summary>
		public void PrintTableContent( 
			PrintPageEventArgs ppe )
		{
			Graphics g = ppe.Graphics;
			Print_NewPage();

			PrintMeasures( g );
			PrintComment( g );
		}

		/// <summary>
		/// Prints the comment list instead of the table, with the same page-cutting rules.
		/// </summary>
		public void PrintCommentsContent(
			PrintPageEventArgs ppe )
		{
			Print_NewPage();
			PrintAllPageComment( ppe.Graphics );
		}

		private void PrintAllPageComment( Graphics g )
		{
			General.CommentMark cm = new General.CommentMark();
			for ( int i = 0; i < mComments.Count; i ++ )
			{
				// Each comment takes 90 units of height. Only comments that fall in the current
				// page window are drawn, but the cursor advances for every comment.
				// The block is 50 tall, so its bottom is tested: InPrintWindow adds one row height.
				if ( InPrintWindow( PrintArea.Y + mCursorY + 50 - mPrintFieldHeight ) )
				{
					cm = (General.CommentMark)mComments[ i ];
					Point p = GetNextCommentLoc( i );
					Rectangle rc = new Rectangle( p.X, p.Y, 80, 50 );
					General.globalDefinition.DrawRoundCorner( g, 
						Color.Black, 1, rc, false );
					g.DrawString( 
						General.globalDefinition.DateToString
						( cm.comment.beginDay, mdateformat ),
						General.globalDefinition.Arial9N,
						General.globalDefinition.TextBrush,
						p.X + 5, p.Y + 5 );
					g.DrawString( 
						General.globalDefinition.DateToString
						( cm.comment.endDay, mdateformat ),
						General.globalDefinition.Arial9N,
						General.globalDefinition.TextBrush,
						p.X + 5, p.Y + 30 );
					string oneLineComment 
						= General.globalDefinition.TurnOneLineToCertainWidth
						( g, cm.comment.Comment, 300, General.globalDefinition.Arial9N );
					g.DrawString( oneLineComment,
						General.globalDefinition.Arial9N,
						General.globalDefinition.TextBrush,
						p.X + 90, p.Y );
				}
				mCursorY += 90;
			}
		}

		/// <summary>
		/// Converts the running cursor to page coordinates the same way the rows do. With
		/// PrintArea.Y 100, mCursorY 950 and a cutting edge of 900, the box top is 150.
		/// </summary>
		private Point GetNextCommentLoc( int i )
		{
			int NextCommentTop = PrintArea.Y + 
				( mCursorY - mCuttingEdge );
			return new Point( PrintArea.X, NextCommentTop );
		}

		/// <summary>
		/// Re-lays out the whole table on every page with print row heights. Only rows inside the
		/// current window are drawn, but each row still advances the cursor so positions stay the
		/// same from page to page.
		/// </summary>
		private void PrintMeasures( Graphics g )
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			General.MeasureRecMark mr = new General.MeasureRecMark();
			DateTime prevDt = new DateTime( 1, 1, 1 );
			DateTime dt = new DateTime( 1, 1, 1 );
			
			mDateRange.Clear();

			CheckComment();
			SortNullDataDate();
			for( int i = 0; i < mMeasure.Count; i ++ )
			{
				mr = (General.MeasureRecMark)mMeasure[i]; 
				dt = mr.mrec.recDt;
				if ( ( dt.ToString( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) 
					!= prevDt.ToString( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) )
					&& ( prevDt.Year != 1 ) )
				{
					prevRange = dr;
					prevRange.rc.Height = mCursorY - dr.rc.Y;
					mDateRange.Add( prevRange );
					PrintInsertNullDataDateIntoTable
						( g, prevDt, dt );
						
					dr.dt = dt;
					dr.rc.Y = mCursorY;
					dr.rc.X = this.Width * 7 / 8;
					dr.rc.Width = 8;
					PrintSplitLine( g );
					PrintMeasureRec( g, true, mr.mrec );
				}
				else if ( ( dt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) 
					!= prevDt.ToString
					( "yyyy/MM/dd",
					System.Globalization.DateTimeFormatInfo.InvariantInfo ) )
					&& ( prevDt.Year == 1 ) )
				{
					PrintInsertNullDataDateIntoTable
						( g, BeginDay.AddDays( -1 ), dt );
					dr.dt = dt;
					dr.rc.Y = mCursorY;
					dr.rc.X = this.Width * 7 / 8;
					dr.rc.Width = 8;
					PrintMeasureRec( g, true, mr.mrec );
				}
				else
				{
					PrintMeasureRec( g, false, mr.mrec );
				}
				prevDt = dt;
			}
			dr.rc.Height = mCursorY - dr.rc.Y;
			mDateRange.Add( dr );
			
			PrintInsertNullDataDateIntoTable( g, dt, EndDay.AddDays( 1 ) );
			SendMaxYoffset.Invoke( this, mCursorY - this.Height );
			// That range is the printed one; the next paint reports the screen's range again.
			this.Invalidate();
		}

		/// <summary>
		/// Print form of DrawComment; it also writes each recomputed mark back into Comments.
		/// </summary>
		private void PrintComment( Graphics g )
		{
			General.CommentMark cm = new General.CommentMark();
			for ( int i = 0; i < mComments.Count; i ++ )
			{
				cm = (General.CommentMark)mComments[ i ];
				if ( cm.comment.CommentID == mCommentID )
				{
					PrintCommentRec( ref cm,
						g,
						cm.comment.Degree,
						cm.comment.beginDay,
						cm.comment.endDay, 2
						);
				}
				else
				{
					PrintCommentRec( ref cm,
						g,
						cm.comment.Degree,
						cm.comment.beginDay,
						cm.comment.endDay, 1
						);
				}
				mComments[i] = cm;
			}
		}

		/// <summary>
		/// Print form of InsertNullDataDateIntoTable, using print row heights and page clipping.
		/// </summary>
		private void PrintInsertNullDataDateIntoTable( Graphics g,
			DateTime beginDay,
			DateTime endDay )
		{
			int rowTop = 0;
			beginDay = new DateTime( beginDay.Year, beginDay.Month,
				beginDay.Day );
			endDay = new DateTime( endDay.Year, endDay.Month,
				endDay.Day );
			DateTime dt = new DateTime(0);
			TimeSpan ts = endDay.Subtract( beginDay );
			if ( ts.Days >= 2 )
			{
				PrintSplitLine( g );
				for ( int i = 1; i < ts.Days; i ++ )
				{
					dt = beginDay.AddDays( i );
					if ( mNullDataDate.Contains( dt ) )
					{
						rowTop = mCursorY;
						PrintNullData( g, dt );
						PrintSplitLine( g );
						dr.dt = dt;
						dr.rc.Y = rowTop;
						dr.rc.X = this.Width * 7 / 8;
						dr.rc.Width = 8;
						dr.rc.Height = mCursorY - rowTop;
						mDateRange.Add( dr );
					}
				}
			}
		}

		private void PrintDownloadLog( Graphics g )
		{
			// Opaque yellow, unlike the translucent screen band, one print row high and starting
			// one unit below the row top.
			Color c = Color.FromArgb( 255, 255, 0 );
			Rectangle rc = new Rectangle
				( PrintArea.X, 
				PrintArea.Y + ( mCursorY - mCuttingEdge ) + 1, 
				(int)(this.Width * PrintXScale), 
				mPrintFieldHeight );
			if ( InPrintWindow( PrintArea.Y + mCursorY ) )
			{
				g.FillRectangle( new SolidBrush( c ), rc );
			}
		}

		private void PrintCommentRec( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			if ( HasPAD )
			{
				PrintCommentRecWithPAD
					( ref cm, g, Degree, BeginDT, EndDT, penWidth );
			}
			else
			{
				PrintCommentRecWithoutPAD
					( ref cm, g, Degree, BeginDT, EndDT, penWidth );
			}
		}

		private void PrintCommentRecWithPAD( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			Color aColor = new Color();
			switch ( Degree )
			{
				case 1:
					aColor = General.globalDefinition.CommentDegree1Color;
					break;
				case 2:
					aColor = General.globalDefinition.CommentDegree2Color;
					break;
				case 3:
					aColor = General.globalDefinition.CommentDegree3Color;
					break;
				case 4:
					aColor = General.globalDefinition.CommentDegree4Color;
					break;
			}
			int iBeginDateTop = GetBeginDatePos( BeginDT );
			int iEndDateBottom = GetEndDatePos( EndDT );
			// Scales the screen bar position and its 8-pixel width by PrintXScale; the rows give
			// the vertical extent.
			cm.leftRC.X  = PrintArea.X + (int)(this.Width * 8f / 9f * PrintXScale);
			cm.leftRC.Y = PrintArea.Y + iBeginDateTop;
			cm.leftRC.Width = (int)( 8f * PrintXScale );
			cm.leftRC.Height = iEndDateBottom - iBeginDateTop;
			Point beginPoint = new Point( cm.leftRC.X, cm.leftRC.Y );
			Point endPoint = new Point( cm.leftRC.Left, cm.leftRC.Bottom );
			// The unshrunk copy is what gets printed; only the mark kept in Comments is inflated
			// by the margin.
			Rectangle checkRC = cm.leftRC;
			cm.leftRC.Inflate( 0, - mCommentBlockMargin );
			// These InPrintWindow checks can also record the page break, just as the row checks
			// do. The four cases draw a bar that fits on the page, one cut at the window bottom,
			// one that continues from an earlier page, or one that covers the whole page.
			if ( InPrintWindow( beginPoint.Y ) && InPrintWindow( endPoint.Y ) )
			{
				checkRC.Y = checkRC.Y - mCuttingEdge;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC ); 
			}
			else if ( InPrintWindow( beginPoint.Y ) )
			{
				// A bar that runs past the page is cut at the window bottom, then moved to page
				// coordinates by the cutting edge.
				checkRC.Height = mCurrentPrintWindow.Bottom - beginPoint.Y; 
				checkRC.Y = checkRC.Y - mCuttingEdge;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
				
			}
			else if ( InPrintWindow( endPoint.Y ) )
			{
				checkRC.Height = endPoint.Y
					- mCurrentPrintWindow.Y;
				// A bar continued from an earlier page starts at the top of the print area.
				checkRC.Y = PrintArea.Y;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
			}
			else if ( ( beginPoint.Y < mCurrentPrintWindow.Y ) 
				&& ( endPoint.Y > mCurrentPrintWindow.Bottom ) )
			{
				checkRC.Y = mCurrentPrintWindow.Y - mCuttingEdge;
				checkRC.Height = mCurrentPrintWindow.Height;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
			}
		}

		private void PrintCommentRecWithoutPAD( ref General.CommentMark cm, 
			Graphics g, 
			int Degree, 
			DateTime BeginDT, 
			DateTime EndDT, 
			int penWidth
			)
		{
			Color aColor = new Color();
			switch ( Degree )
			{
				case 1:
					aColor = General.globalDefinition.CommentDegree1Color;
					break;
				case 2:
					aColor = General.globalDefinition.CommentDegree2Color;
					break;
				case 3:
					aColor = General.globalDefinition.CommentDegree3Color;
					break;
				case 4:
					aColor = General.globalDefinition.CommentDegree4Color;
					break;
			}
			int iBeginDateTop = GetBeginDatePos( BeginDT );
			int iEndDateBottom = GetEndDatePos( EndDT );
			// Same as the PAD version, with the bar at 7/8 of the scaled width.
			cm.leftRC.X  = PrintArea.X + (int)(this.Width * 7f / 8f * PrintXScale);
			cm.leftRC.Y = PrintArea.Y + iBeginDateTop;
			cm.leftRC.Width = (int)( 8f * PrintXScale );
			cm.leftRC.Height = iEndDateBottom - iBeginDateTop;
			Point beginPoint = new Point( cm.leftRC.X, cm.leftRC.Y );
			Point endPoint = new Point( cm.leftRC.Left, cm.leftRC.Bottom );
			Rectangle checkRC = cm.leftRC;
			cm.leftRC.Inflate( 0, - mCommentBlockMargin );
			if ( InPrintWindow( beginPoint.Y ) && InPrintWindow( endPoint.Y ) )
			{
				checkRC.Y = checkRC.Y - mCuttingEdge;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC ); 
			}
			else if ( InPrintWindow( beginPoint.Y ) )
			{
				checkRC.Height = mCurrentPrintWindow.Bottom - beginPoint.Y; 
				checkRC.Y = checkRC.Y - mCuttingEdge;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
				
			}
			else if ( InPrintWindow( endPoint.Y ) )
			{
				checkRC.Height = endPoint.Y
					- mCurrentPrintWindow.Y;
				checkRC.Y = PrintArea.Y;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
			}
			else if ( ( beginPoint.Y < mCurrentPrintWindow.Y ) 
				&& ( endPoint.Y > mCurrentPrintWindow.Bottom ) )
			{
				checkRC.Y = mCurrentPrintWindow.Y - mCuttingEdge;
				checkRC.Height = mCurrentPrintWindow.Height;
				g.DrawRectangle( new Pen( aColor, penWidth ), checkRC );
			}
		}

		private void PrintSplitLine
			( Graphics g )
		{
			Pen aPen = new Pen( Color.FromArgb( 200, 120, 120, 120 ),
				1.0F );
			// The line is drawn at the cursor mapped to the page, only when that row is in the
			// window.
			int rowTop = PrintArea.Y + ( mCursorY - mCuttingEdge );

			if ( InPrintWindow( PrintArea.Y + mCursorY ) )
			{
				g.DrawLine
					( aPen,
					PrintArea.X,
					rowTop,
					PrintArea.X + this.Width * PrintXScale,
					rowTop 
					);
			}
		}

		private void PrintMeasureRec( Graphics g, bool NewDay, General.MeasureRec mr )
		{
			if ( IsTransferDate( mr.recDt ) )
			{
				PrintDownloadLog( g );
			}
			if ( HasPAD )
			{
				PrintMeasureRecWithPAD( g, NewDay, mr );
			}
			else
			{
				PrintMeasureRecWithoutPAD( g, NewDay, mr );
			}
		}
		
		/// <summary>
		/// Print form of the nine-column row. Column positions use integer division before scaling:
		/// on a 584-wide control, 584 * 4 / 9 = 259, and at scale 1.199 that is about 310.5.
		/// </summary>
		private void PrintMeasureRecWithPAD( Graphics g, 
			bool NewDay, General.MeasureRec mr )
		{
			Brush brush = new SolidBrush( Color.Black );
			Pen pen = new Pen( brush, 1.0F );
			Font f = General.globalDefinition.Arial9N;
			int rowTop = PrintArea.Y + ( mCursorY - mCuttingEdge );

			if ( InPrintWindow( PrintArea.Y + mCursorY ) )
			{
				// On paper the date is printed only on the first row of each day; later rows of
				// that day leave the date column empty.
				if ( NewDay )
				{
					if ( ( mr.recDt.Year == 2000 ) &&
						( mr.recDt.Month == 1 ) &&
						( mr.recDt.Day == 1 ) )
					{
						g.DrawString
							( "---",
							f,
							brush,
							PrintArea.X,
							rowTop
							);
					}
					else
					{
						g.DrawString
							( General.globalDefinition.GetDateString( mr.recDt, dateformat ),
							f,
							brush,
							PrintArea.X,
							rowTop
							);
					}
				}
				if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
				{
					g.DrawString
						( "--:--",
						f,
						brush,
						PrintArea.X + this.Width / 9 * PrintXScale,
						rowTop
						);
				}
				else
				{
					g.DrawString
						( General.globalDefinition.GetTimeString( mr.recDt, timeformat ),
						f,
						brush,
						PrintArea.X + this.Width / 9 * PrintXScale,
						rowTop
						);
				}
				if ( ShowMAM ) 
				{
					if ( ( mr.MAM == 1 ) || ( mr.MAM == 2 ) )
					{
						g.FillEllipse
							( brush, 
							PrintArea.X + this.Width * 2 / 9 * PrintXScale,
							rowTop,
							9, 9 );
					}
				}
				if ( ShowPAD ) 
				{
					if ( ( mr.Arrhythmia == 1 )
						|| ( mr.Arrhythmia == 4 ) )
					{
						g.DrawString
							( "",
							f,
							brush,
							PrintArea.X + this.Width * 3 / 9 * PrintXScale,
							rowTop
							);
					}
					else if ( mr.Arrhythmia == 2 )
					{
						g.DrawString
							( "ihd",
							f,
							brush,
							PrintArea.X + this.Width * 3 / 9 * PrintXScale,
							rowTop
							);
					}
					else if ( mr.Arrhythmia == 5 )
					{
						g.DrawString
							( "ihd",
							f,
							brush,
							PrintArea.X + this.Width * 3 / 9 * PrintXScale,
							rowTop
							);
					}
					else if ( ( mr.Arrhythmia == 0 )
						|| ( mr.Arrhythmia == 3 ) )
					{
						g.DrawString
							( "N.A.",
							f,
							brush,
							PrintArea.X + this.Width * 3 / 9 * PrintXScale,
							rowTop
							);
					}
				}
				g.DrawString
					( mr.Sys.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 4 / 9 * PrintXScale,
					rowTop
					);
				g.DrawString
					( mr.Dia.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 5 / 9 * PrintXScale,
					rowTop
					);
				g.DrawString
					( mr.Pulse.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 6 / 9 * PrintXScale,
					rowTop
					);
				if ( ShowPP )
				{
					g.DrawString
						( mr.PP.ToString(),
						f,
						brush,
						PrintArea.X + this.Width * 7 / 9 * PrintXScale,
						rowTop
						);
				}
				else
				{
					g.DrawString
						( mr.MAP.ToString(),
						f,
						brush,
						PrintArea.X + this.Width * 7 / 9 * PrintXScale,
						rowTop
						);
				}
			}
			// The cursor advances even when the row is outside the window, so later pages see the
			// same positions.
			mCursorY += mPrintFieldHeight;
		}

		/// <summary>
		/// Print form of the eight-column row without the Arrhythmia column.
		/// </summary>
		private void PrintMeasureRecWithoutPAD( Graphics g, 
			bool NewDay, General.MeasureRec mr )
		{
			Brush brush = new SolidBrush( Color.Black );
			Font f = General.globalDefinition.Arial9N;
			int rowTop = PrintArea.Y + ( mCursorY - mCuttingEdge );

			if ( InPrintWindow( PrintArea.Y + mCursorY ) )
			{
				if ( NewDay )
				{
					if ( ( mr.recDt.Year == 2000 ) &&
						( mr.recDt.Month == 1 ) &&
						( mr.recDt.Day == 1 ) )
					{
						g.DrawString
							( "---",
							f,
							brush,
							PrintArea.X,
							rowTop
							);
					}
					else
					{
						g.DrawString
							( General.globalDefinition.GetDateString( mr.recDt, dateformat ),
							f,
							brush,
							PrintArea.X,
							rowTop
							);
					}
				}
				if ( ( mr.recDt.Year == 2000 ) &&
					( mr.recDt.Month == 1 ) &&
					( mr.recDt.Day == 1 ) )
				{
					g.DrawString
						( "--:--",
						f,
						brush,
						PrintArea.X + this.Width / 8 * PrintXScale,
						rowTop
						);
				}
				else
				{
					g.DrawString
						( General.globalDefinition.GetTimeString( mr.recDt, timeformat ),
						f,
						brush,
						PrintArea.X + this.Width / 8 * PrintXScale,
						rowTop
						);
				}
				if ( ShowMAM ) 
				{
					if ( ( mr.MAM == 1 ) || ( mr.MAM == 2 ) )
					{
						g.FillEllipse
							( brush, 
							PrintArea.X + this.Width * 2 / 8 * PrintXScale,
							rowTop,
							9, 9 );
					}
				}
				
				g.DrawString
					( mr.Sys.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 3 / 8 * PrintXScale,
					rowTop
					);
				g.DrawString
					( mr.Dia.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 4 / 8 * PrintXScale,
					rowTop
					);
				g.DrawString
					( mr.Pulse.ToString(),
					f,
					brush,
					PrintArea.X + this.Width * 5 / 8 * PrintXScale,
					rowTop
					);
				if ( ShowPP )
				{
					g.DrawString
						( mr.PP.ToString(),
						f,
						brush,
						PrintArea.X + this.Width * 6 / 8 * PrintXScale,
						rowTop
						);
				}
				else
				{
					g.DrawString
						( mr.MAP.ToString(),
						f,
						brush,
						PrintArea.X + this.Width * 6 / 8 * PrintXScale,
						rowTop
						);
				}
			}
			// Advances by the print row height (22), not the screen height (20), so print
			// positions differ from screen positions.
			mCursorY += mPrintFieldHeight;
		}

		/// <summary>
		/// Print form of DrawNullData, drawn only when the row falls in the current window.
		/// </summary>
		private void PrintNullData( Graphics g, DateTime dt )
		{
			Brush brush = new SolidBrush( Color.Black );
			Font f = General.globalDefinition.Arial9N;
			int rowTop = PrintArea.Y + 
				(int)(float)( mCursorY - mCuttingEdge );
			
			if ( InPrintWindow( PrintArea.Y + mCursorY ) )
			{
				g.DrawString
					( General.globalDefinition.GetDateString( dt, dateformat ),
					f,
					brush,
					PrintArea.X,
					rowTop
					);
				g.DrawString
					( "---",
					f,
					brush,
					PrintArea.X + this.Width * 4 / 8 * PrintXScale,
					rowTop
					);
			}
			mCursorY += mPrintFieldHeight;
		}

		/// <summary>
		/// Tests whether a row starting at Yv would end inside the current print window, by adding
		/// one print row height first. The first row found past the window bottom sets HasMorePage
		/// and records mCursorY in mPageBottom; Print_NewPage later copies that into mCuttingEdge,
		/// so the next page starts drawing from that row.
		/// </summary>
		private bool InPrintWindow( int Yv )
		{
			// Example: for a window from 100 to 1000, a row at 980 becomes 1002 and fails. If it
			// is the first to fail on this page, the cursor is saved as mPageBottom.
			Yv += mPrintFieldHeight;
			bool InPrintWindow = false;
			if ( ( Yv > mCurrentPrintWindow.Y) 
				&& (Yv <= mCurrentPrintWindow.Bottom ) )
			{
				InPrintWindow = true;
			}
			else if ( Yv < mCurrentPrintWindow.Y )
			{
				InPrintWindow = false;
				
			}
			else if ( Yv >= mCurrentPrintWindow.Bottom )
			{
				// Only the first overflow on a page is recorded, so mPageBottom marks the first
				// row that did not fit and later rows cannot push it down.
				if ( !HasMorePage )
				{
					HasMorePage = true;
					mPageBottom = mCursorY;
				}
				InPrintWindow = false;
			}
			return InPrintWindow;
		}

		/// <summary>
		/// Compares calendar dates only and checks every log entry; a single match is enough.
		/// </summary>
		private bool IsTransferDate( DateTime dt )
		{
			bool IsTransfer = false;
			General.DataTransferRec tr = 
				new General.DataTransferRec();
			for ( int i = 0; i < mDownloadLog.Count; i ++ )
			{
				tr = (General.DataTransferRec)mDownloadLog[i];
				if ( ( dt.Year == tr.tranDate.Year ) &&
					( dt.Month == tr.tranDate.Month ) &&
					( dt.Day == tr.tranDate.Day ) )
				{
					IsTransfer = true;
				}
			}
			return IsTransfer;
		}
		
		private void BLBPTableContent_Load(object sender, System.EventArgs e)
		{
		}
	}
}
