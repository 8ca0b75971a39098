/*
 * Draws the column header strip for a table, both on screen through OnPaint and onto a printed
 * page through PrintTableHead. HasPAD picks a nine-column layout or an eight-column layout.
 * ShowMAM and ShowPAD hide a column, and ShowPP swaps the PP label for the MAP label in the same
 * slot. Labels and fonts come from General.globalDefinition. The print path reuses the control's
 * own Width and Height and maps them onto PrintArea through PrintXScale and PrintYScale, which
 * PrintArea's setter derives, so PrintArea has to be assigned before printing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace BriveRel
{
	public class MLBPTableTitle : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Selects the nine-column layout in both DrawTitle and PrintTableHead; it is set only
		/// through HasPAD, which does not repaint.
		/// </summary>
		private bool mHasPAD;
		/// <summary>
		/// Ratio of PrintArea size to control size, written by PrintArea's setter; it stays zero
		/// until PrintArea changes, and at zero every printed offset collapses onto the PrintArea
		/// origin.
		/// </summary>
		private float mPrintXScale;
		private float mPrintYScale;
		private Rectangle mPrintArea;

		/// <summary>
		/// The column flags start true, so a new control shows MAM, PAD and the PP label until told
		/// otherwise.
		/// </summary>
		private bool mShowMAM = true;
		private bool mShowPAD = true;
		private bool mShowPP = true;
		private bool mIsafid;

		public MLBPTableTitle()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Every repaint redraws the whole header from the current flags; nothing is cached between
		/// paints.
		/// </summary>
		protected override void OnPaint( System.Windows.Forms.PaintEventArgs pe )
		{
			DrawTitle( pe.Graphics );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MLBPTableTitle
			// 
			this.Name = "MLBPTableTitle";
			this.Size = new System.Drawing.Size(512, 72);
			this.Load += new System.EventHandler(this.MLBPTableTitle_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void DrawTitle( Graphics g )
		{
			// HasPAD is read at paint time, and its setter does not call Refresh as ShowMAM,
			// ShowPAD and ShowPP do, so a caller has to refresh the control after changing it.
			if( HasPAD )
			{
				DrawTitleWithPAD( g );
			}
			else
			{
				DrawTitleWithoutPAD( g );
			}
		}

		private void DrawTitleWithPAD(Graphics g)
		{
			// Fonts come from shared definitions and are not disposed here; the brush is created
			// per paint and disposed at its end.
			Font f = General.globalDefinition.Arial9B;
			Font f1 = General.globalDefinition.Arial9N;
			Brush b = new SolidBrush( Color.Black );

			int y1 = 4;
			// Two text rows: labels at y1, and units at y2, which sits one bold-font height plus 4
			// pixels lower; a font height of 15 would give y2 = 8 + 15 = 23.
			int y2 = y1 * 2 + f.Height;

			string strDate = General.globalDefinition.tbl_lblDate;
			string strTime = General.globalDefinition.tbl_lblTime;
			string strMam = General.globalDefinition.tbl_lblMam;
			string strPad = General.globalDefinition.tbl_lblPad;
			
			if(mIsafid)
			{	strPad = General.globalDefinition.tbl_lblPad;	}

			string strSys = General.globalDefinition.tbl_lblSys;
			string strDia = General.globalDefinition.tbl_lblDia;
			string strPulse = General.globalDefinition.tbl_lblPulse;
			string strMap = General.globalDefinition.tbl_lblMap;
			string strPP = General.globalDefinition.gph_lblPP;
			string strComm = General.globalDefinition.tbl_lblComments;
			
			string strPressureUnit = General.globalDefinition.tbl_lblPressureUnit;
			string strPulseUnit = General.globalDefinition.tbl_lblPulseUnit;

			// The white rounded background is drawn first so the labels paint on top of it.
			General.globalDefinition.DrawRoundCorner( g, Color.White, 1, new Rectangle( 0, 0, this.Width, this.Height ), true );
			
			// Column left edges use integer arithmetic in ninths of the width; at the designer
			// width of 512, Time starts at 512*1/9 = 56 and Sys at 2048/9 = 227.
			g.DrawString( strDate, f, b, ( this.Width*0/9 ), y1 );
			g.DrawString( strTime, f, b, (this.Width*1/9 ), y1 );

			if( mShowMAM )
			{
				// MAM and PAD are centred on 2.2 and 3.2 ninths by subtracting half the measured
				// string width; at width 512 the MAM centre is 512*2.2/9 ≈ 125.2.
				g.DrawString( strMam, f, b, ( this.Width * 2.2f/9-g.MeasureString( strMam, f ).Width/2 ), y1 );
			}

			if( mShowPAD )
			{
				g.DrawString( strPad, f, b, ( this.Width * 3.2f/9-g.MeasureString( strPad, f ).Width/2 ), y1 );
			}

			g.DrawString( strSys, f, b, (this.Width*4/9 ), y1);
			// Only Sys, Dia and Pulse get a unit line, drawn in the regular-weight font.
			g.DrawString( strPressureUnit, f1, b, (this.Width*4/9 ), y2 );

			g.DrawString( strDia, f, b, (this.Width*5/9 ), y1);
			g.DrawString( strPressureUnit, f1, b, (this.Width*5/9 ), y2 );

			g.DrawString( strPulse, f, b, (this.Width*6/9 ), y1);
			g.DrawString( strPulseUnit, f1, b, (this.Width*6/9 ), y2 );

			// PP and MAP share the slot at 7/9 of the width; ShowPP decides which label fills it.
			if( mShowPP )
			{
				g.DrawString( strPP, f, b, (this.Width*7/9 ), y1);
			}
			else
			{
				g.DrawString( strMap, f, b, (this.Width*7/9 ), y1);
			}

			g.DrawString( strComm, f, b, ( this.Width*8/9 ), y1 ); 
			b.Dispose();
		}

		
		// Draw Title without PAD
		private void DrawTitleWithoutPAD( Graphics g )
		{
			Font f = General.globalDefinition.Arial9B;
			Font f1 = General.globalDefinition.Arial9N;
			Brush b = new SolidBrush( Color.Black );

			int y1 = 4;
			int y2 = y1 * 2 + f.Height;

			string strDate = General.globalDefinition.tbl_lblDate;
			string strTime = General.globalDefinition.tbl_lblTime;
			string strMam = General.globalDefinition.tbl_lblMam;
			string strSys = General.globalDefinition.tbl_lblSys;
			string strDia = General.globalDefinition.tbl_lblDia;
			string strPulse = General.globalDefinition.tbl_lblPulse;
			string strMap = General.globalDefinition.tbl_lblMap;
			string strPP = General.globalDefinition.gph_lblPP;
			string strComm = General.globalDefinition.tbl_lblComments;
			
			string strPressureUnit = General.globalDefinition.tbl_lblPressureUnit;
			string strPulseUnit = General.globalDefinition.tbl_lblPulseUnit;

			General.globalDefinition.DrawRoundCorner( g, Color.White, 1, new Rectangle( 0, 0, this.Width, this.Height ), true );
			
			// Without PAD the strip is cut into eighths; at width 512 each column is 64 pixels
			// wide, so Time starts at 64 and Comments at 448.
			g.DrawString( strDate, f, b, 0, y1 );
			g.DrawString( strTime, f, b, (this.Width/8 ), y1 );

			if( mShowMAM )
			{
				// Here MAM is left-aligned at its slot, unlike the centred placement in the
				// nine-column layout.
				g.DrawString( strMam, f, b, (this.Width*2/8 ), y1 );
			}

			g.DrawString( strSys, f, b, (this.Width*3/8 ), y1 );
			g.DrawString( strPressureUnit, f1, b, (this.Width*3/8 ), y2 );

			g.DrawString( strDia, f, b, (this.Width*4/8 ), y1 );
			g.DrawString( strPressureUnit, f1, b, (this.Width*4/8 ), y2 );

			g.DrawString( strPulse, f, b, (this.Width*5/8 ), y1 );
			g.DrawString( strPulseUnit, f1, b, (this.Width*5/8 ), y2 );

			if( mShowPP )
			{
				g.DrawString( strPP, f, b, (this.Width*6/8 ), y1 );
			}
			else
			{
				g.DrawString( strMap, f, b, (this.Width*6/8 ), y1 );
			}

			g.DrawString( strComm, f, b, ( this.Width*7/8 ), y1 );
			b.Dispose();
		}

		#region Properties
		// Whether to show MAM column
		public bool ShowMAM
		{
			get { return mShowMAM; }
			set { 
				if( mShowMAM != value )
				{
					mShowMAM = value;
					// Refresh runs only when the value actually changes, forcing an immediate
					// repaint with the new column set.
					this.Refresh();
				}
			}
		}
		// Whether to display PAD column
		public bool ShowPAD
		{
			get { return mShowPAD; }
			set { 
				if( mShowPAD != value )
				{
					mShowPAD = value;
					this.Refresh();
				}
			}
		}
		// Whether to display PP/MAP column
		public bool ShowPP
		{
			get { return mShowPP; }
			set { 
				if( mShowPP != value )
				{
					mShowPP = value;
					this.Refresh();
				}
			}
		}

		// Whether it has PAD column
		public bool HasPAD
		{
			get { return mHasPAD; }
			set { mHasPAD = value; }
		}

		public bool Isafid
		{
			get { return mIsafid; }
			set { mIsafid = value; }
		}

		// The X scale for printing
		public float PrintXScale
		{
			get { return mPrintXScale; }
			set {
				if( mPrintXScale != value )
				{
					mPrintXScale = value;
				}
			}
		}

		// The Y scale for printing
		public float PrintYScale
		{
			get { return mPrintYScale; }
			set {
				if( mPrintYScale != value )
				{
					mPrintYScale = value;
				}
			}
		}
		
		// The area to print in
		public Rectangle PrintArea
		{
			get { return mPrintArea; }
			set {
				if( mPrintArea != value )
				{
					mPrintArea = value;
					// Scales are printed size over on-screen size: a 1024 by 144 PrintArea on the
					// 512 by 72 control gives 2 and 2. They are recomputed only when the rectangle
					// differs from the stored one, so a later control resize keeps the old scales
					// until PrintArea is set to a new value.
					PrintXScale = (float)value.Width/Width;
					PrintYScale = (float)value.Height/Height;
				}
			}
		}
		#endregion

		#region Print
		// Print Table Head
		public void PrintTableHead(PrintPageEventArgs ppe)
		{
			// Printed headers use only Arial9N, draw no unit row, and place every label, MAM and
			// PAD included, at its slot's left edge.
			if( HasPAD )
			{
				PrintTableHeadWithPAD( ppe );
			}
			else
			{
				PrintTableHeadWithoutPAD( ppe );
			}
		}
		
		// Print Table Head without PAD
		private void PrintTableHeadWithoutPAD(PrintPageEventArgs ppe)
		{
			Graphics g = ppe.Graphics;
			Font f = General.globalDefinition.Arial9N;
			Brush b = new SolidBrush( Color.Black );

			string strDate = General.globalDefinition.tbl_lblDate;
			string strTime = General.globalDefinition.tbl_lblTime;
			string strMam = General.globalDefinition.tbl_lblMam;
			string strSys = General.globalDefinition.tbl_lblSys;
			string strDia = General.globalDefinition.tbl_lblDia;
			string strPulse = General.globalDefinition.tbl_lblPulse;
			string strMap = General.globalDefinition.tbl_lblMap;
			string strPP = General.globalDefinition.gph_lblPP;
			string strComm = General.globalDefinition.tbl_lblComments;
			
			// The vertical centre is found in control pixels and then scaled; with height 72 and a
			// font height of 14, y is (72-14)/2 = 29, and at scale 2 the labels sit 58 units below
			// PrintArea.Y.
			int y = ( this.Height-f.Height )/2;

			// The background spans the control size times the scales, which matches PrintArea's
			// size apart from float truncation.
			General.globalDefinition.DrawRoundCorner( g, Color.White, 1, new Rectangle( PrintArea.X, PrintArea.Y, (int)(this.Width*PrintXScale), (int)(this.Height*PrintYScale) ), true );
			
			g.DrawString( strDate, f, b, PrintArea.X, PrintArea.Y+(int)(y*PrintYScale) );
			// Width is multiplied by the scale before taking the fraction and truncated once; at
			// width 512 and scale 2, Time lands at PrintArea.X + 128.
			g.DrawString( strTime, f, b, PrintArea.X+(int)(this.Width*PrintXScale*1f/8), PrintArea.Y+(int)(y*PrintYScale) );
			if( mShowMAM )
			{
				g.DrawString( strMam, f, b, PrintArea.X+(int)(this.Width*PrintXScale*2f/8), PrintArea.Y+(int)(y*PrintYScale) );
			}

			g.DrawString( strSys, f, b, PrintArea.X+(int)(this.Width*PrintXScale*3f/8), PrintArea.Y+(int)(y*PrintYScale) );
			g.DrawString( strDia, f, b, PrintArea.X+(int)(this.Width*PrintXScale*4f/8), PrintArea.Y+(int)(y*PrintYScale) );
			g.DrawString( strPulse, f, b, PrintArea.X+(int)(this.Width*PrintXScale*5f/8), PrintArea.Y+(int)(y*PrintYScale) );
			
			if( mShowPP )
			{
				g.DrawString( strPP, f, b, PrintArea.X+(int)(this.Width*PrintXScale*6f/8), PrintArea.Y+(int)(y*PrintYScale) );
			}
			else
			{
				g.DrawString( strMap, f, b, PrintArea.X+(int)(this.Width*PrintXScale*6f/8), PrintArea.Y+(int)(y*PrintYScale) );
			}

			// Comments applies the scale after dividing, which still gives 448 * 2 = 896 with
			// these numbers, the same as the other ordering.
			g.DrawString( strComm, f, b, PrintArea.X+(int)(this.Width*(7f)/8*PrintXScale), PrintArea.Y+(int)(y*PrintYScale) ); 
			b.Dispose();
		}

		// Print Table Head with PAD
		private void PrintTableHeadWithPAD(PrintPageEventArgs ppe)
		{
			Graphics g = ppe.Graphics;
			Font f = General.globalDefinition.Arial9N;
			Brush b = new SolidBrush( Color.Black );

			string strDate = General.globalDefinition.tbl_lblDate;
			string strTime = General.globalDefinition.tbl_lblTime;
			string strMam = General.globalDefinition.tbl_lblMam;
			string strPad = General.globalDefinition.tbl_lblPad;

			if(mIsafid)
			{	strPad = General.globalDefinition.tbl_lblPad;	}

			string strSys = General.globalDefinition.tbl_lblSys;
			string strDia = General.globalDefinition.tbl_lblDia;
			string strPulse = General.globalDefinition.tbl_lblPulse;
			string strMap = General.globalDefinition.tbl_lblMap;
			string strPP = General.globalDefinition.gph_lblPP;
			string strComm = General.globalDefinition.tbl_lblComments;
			
			int y = ( this.Height-f.Height )/2;

			General.globalDefinition.DrawRoundCorner( g, Color.White, 1, new Rectangle( PrintArea.X, PrintArea.Y, (int)(this.Width*PrintXScale), (int)(this.Height*PrintYScale) ), true );
			
			g.DrawString( strDate, f, b, PrintArea.X, PrintArea.Y+(int)(y*PrintYScale) );
			g.DrawString( strTime, f, b, PrintArea.X+(int)(this.Width*PrintXScale*1f/9), PrintArea.Y+(int)(y*PrintYScale) );
			if( mShowMAM )
			{
				g.DrawString( strMam, f, b, PrintArea.X+(int)(this.Width*PrintXScale*2f/9), PrintArea.Y+(int)(y*PrintYScale) );
			}
			if( mShowPAD )
			{
				// PAD is printed at the left edge of its ninth, not centred as on screen.
				g.DrawString( strPad, f, b, PrintArea.X+(int)(this.Width*PrintXScale*3f/9), PrintArea.Y+(int)(y*PrintYScale) );
			}
			g.DrawString( strSys, f, b, PrintArea.X+(int)(this.Width*PrintXScale*4f/9), PrintArea.Y+(int)(y*PrintYScale) );
			g.DrawString( strDia, f, b, PrintArea.X+(int)(this.Width*PrintXScale*5f/9), PrintArea.Y+(int)(y*PrintYScale) );
			g.DrawString( strPulse, f, b, PrintArea.X+(int)(this.Width*PrintXScale*6f/9), PrintArea.Y+(int)(y*PrintYScale) );
			
			if( mShowPP )
			{
				g.DrawString( strPP, f, b, PrintArea.X+(int)(this.Width*PrintXScale*7f/9), PrintArea.Y+(int)(y*PrintYScale) );
			}
			else
			{
				g.DrawString( strMap, f, b, PrintArea.X+(int)(this.Width*PrintXScale*7f/9), PrintArea.Y+(int)(y*PrintYScale) );
			}

			g.DrawString( strComm, f, b, PrintArea.X+(int)(this.Width*(8f)/9*PrintXScale), PrintArea.Y+(int)(y*PrintYScale) ); 
			b.Dispose();
		}

		#endregion

		/// <summary>
		/// Subscribed to Load in InitializeComponent; its body is empty, so loading changes no
		/// drawing state.
		/// </summary>
		private void MLBPTableTitle_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
