/*
 * Draws a day-by-day timeline across the control's width and paints each CommentMark in the
 * comments list as a rounded bar colored by its Degree. The user can select a bar and drag its
 * left or right end to change the dates. DrawDate runs first on every paint and sets the shared
 * tick width and day-label flag. DrawCommentMark then uses them to lay out each bar and writes
 * that bar's 5-pixel end rectangles back into the list. Mouse handlers hit-test those stored
 * rectangles, so a paint must happen before clicks land. mstate and mCurrentIndex carry the drag
 * or selection from OnMouseDown through OnMouseMove to OnMouseUp, which turns the release X into a
 * date and raises the events. PrintGraph repeats the drawing, scaled into PrintArea.
 */
using System;
using System.Collections;
using System.Drawing;
using BriveRel.General;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel.Design;

namespace BriveRel
{
	/// <summary>
	/// Timeline control that shows dated comment marks and lets the user select and resize them.
	/// </summary>
	public class MLCommentSelector : Control
	{
		/// <summary>
		/// Current interaction mode. Painting reads it to decide whether the mark at mCurrentIndex
		/// is highlighted, follows the cursor on its left end, or follows it on its right end.
		/// </summary>
		CommentSelectorState mstate;
		public int ndatas
		{
			// When this is zero, DrawDate and PrintDate return before drawing any label, although
			// they still set mtickWidth and mspan.
			get {return numberdata;}
			set {numberdata  =value;}
		}
		
		DateTime mBeginDay = new DateTime (2002, 12, 22);
		DateTime mEndDay = new DateTime (2003, 1, 9);
		ArrayList comments = new ArrayList ();

		//鼠标位置	
		private System.Drawing.Point mcursorPos = new System.Drawing.Point(0);

		/// <summary>
		/// Position in the comments list, not a CommentID. Hit tests with SelectItem true,
		/// AddCommentMark and the selection setters write it.
		/// </summary>
		private int mCurrentIndex = 0;

		// 是否显示年月日
		private bool mIsDateDraw = true;

		// 时间差
		private int mspan;

		// 节点个数
		private int numberdata = 0;

		//开始处偏移量
		private int moffset=0;

		//一个单元时间的长度
		private float mtickWidth = 0;
		
		
		/// <summary>
		/// Ratio of PrintArea width to control width; PrintArea's setter derives it.
		/// </summary>
		private float mPrintXScale=0;

		private float mPrintYScale=0;

		private Rectangle mPrintArea;

		//初始化时刻表月份
		DateTimeFormatInfo dtInfo = new DateTimeFormatInfo();

		//构造函数 
		public MLCommentSelector()
		{
			SetStyle (ControlStyles.UserPaint, true);
			SetStyle (ControlStyles.ResizeRedraw, true);
			SetStyle (ControlStyles.SupportsTransparentBackColor,true);


			this.BackColor = Color.White;

			// DateTimeFormatInfo.MonthNames requires exactly 13 entries, so an empty thirteenth
			// name pads the twelve localized ones.
			string [] monthName = {
										globalDefinition.dt_1,
										globalDefinition.dt_2,
										globalDefinition.dt_3,
										globalDefinition.dt_4,
										globalDefinition.dt_5,
										globalDefinition.dt_6,
										globalDefinition.dt_7,
										globalDefinition.dt_8,
										globalDefinition.dt_9,
										globalDefinition.dt_10,
										globalDefinition.dt_11,
										globalDefinition.dt_12,
										String.Empty
									  };

			dtInfo.MonthNames = monthName;
		}


		//导列事件代理
		public event ListSelectEventHandle SelectComment;

		//修改时间事件代理
		public event CommentChangedHandle CommentDurationChanged;

		public DateTime BeginDay
		{
			set
			{
				// Invalidate followed by Update repaints at once, which also recomputes the layout
				// and each mark's hit rectangles for the new range.
				if (mBeginDay != value)
				{
					mBeginDay = value;

					this.Invalidate ();
					this.Update();
				}
			}
			get
			{
				return mBeginDay;
			}
		}

		public DateTime EndDay
		{
			set
			{
				if (mEndDay != value)
				{
					mEndDay = value;

					this.Invalidate ();
					this.Update();
				}
			}
			get
			{
				return mEndDay;
			}
		}

		// 设置只读属性Days
		public int Days
		{
			get
			{
				// mspan is computed only by DrawDate and PrintDate, so this stays 0 until the
				// first paint.
				return mspan;
			}
		}

		//设置标记链表
		public ArrayList Comments
		{
			get
			{
				return comments;
			}
			set
			{
				// Replaces the list reference itself; later paints write normalized dates and hit
				// rectangles back into this same list.
				comments = value;
				this.Invalidate ();
				this.Update();
			}
		}

		public CommentRec CommentRecOnPanel
		{
			get
			{
				// Precondition: the list must hold an item at mCurrentIndex. An empty list makes
				// the ArrayList indexer throw.
				return ((CommentMark)comments[mCurrentIndex]).comment;
			}
		}


		// 控件是否可以使用
		public bool EnableControl
		{
			set
			{
				this.Enabled = value;
			}
			get
			{
				return this.Enabled;
			}

		}

		public bool IsDateDraw
		{
			// The next DrawDate or PrintDate overwrites this from the range length, so a value set
			// here lasts only until then.
			set {mIsDateDraw = value;}
			get {return mIsDateDraw;}
		}

		public CommentSelectorState SelectorStatus
		{
			set
			{
				mstate = value;
				// Clearing the selection also resets the index to 0, so a later read of
				// CommentRecOnPanel refers to the first mark.
				if (value == CommentSelectorState.NotSelect)
				{
					mCurrentIndex = 0;
				}
			}
		}

		//打印比例
		public float PrintXScale
		{
			set
			{
				if (mPrintXScale != value)
				{
					mPrintXScale = value;
				}
			}
			get
			{
				return mPrintXScale;
			}
		}

		//打印比例
		public float PrintYScale
		{
			set
			{
				if (mPrintYScale != value)
				{
					mPrintYScale = value;
				}
			}
			get
			{
				return mPrintYScale;
			}
		}

		//位置
		public Rectangle PrintArea
		{
			set
			{
				if (mPrintArea != value)
				{
					mPrintArea = value;
					// Example: a control 400 pixels wide with an 800-wide print area gives
					// PrintXScale 2. A control of width 0 makes the float division give infinity.
					this.PrintXScale = (float)value.Width/this.Width;	
					this.PrintYScale = (float)value.Height/this.Height;	
				}
			}
			get
			{
				return mPrintArea;
			}
		}

		//当前选中的Mark
		public int CurrentSelectedCommentID
		{
			set
			{
				// Stores a list index and enters SelectAItem without raising SelectComment or
				// repainting. CurrentCommentIDChanged does both.
				mCurrentIndex = value;
				mstate = CommentSelectorState.SelectAItem;
			}
			get
			{
				return mCurrentIndex;
			}
		}

		//添加一个CommentMark
		public void AddCommentMark (DateTime dt)
		{
			CommentMark crm = new CommentMark ();
			// The new ID is one more than the largest existing CommentID, and 1 for an empty list.
			// For example, IDs 3 and 7 give 8, so gaps are not reused.
			int newID = 1;
			for (int i=0; i<comments.Count; i++)
			{
				if (((CommentMark)comments[i]).comment.CommentID >= newID)
				{
					newID = ((CommentMark)comments[i]).comment.CommentID + 1;
				}
			}
			crm.comment.CommentID = newID;
			crm.comment.Degree = 1;
			// Drops the time of day, so the whole-day subtractions in DrawCommentMark count
			// columns exactly.
			crm.comment.beginDay = new DateTime (dt.Year, dt.Month, dt.Day);
			crm.comment.endDay = crm.comment.beginDay;
			crm.comment.Comment = String.Empty;
			comments.Add (crm);

			// The new mark becomes the selected one, so CommentRecOnPanel returns it.
			mCurrentIndex = comments.Count-1;
			mstate = CommentSelectorState.SelectAItem;
			this.Invalidate ();
			this.Update();
		}

		//删除一个CommentMark
		public void DeleteCommentMark ()
		{
			// Nothing is removed unless a mark is selected and the index is still inside the list.
			if ((mstate == CommentSelectorState.NotSelect) || (mCurrentIndex >= comments.Count))
			{
				return;
			}
			comments.RemoveAt (mCurrentIndex);
			// Goes through SelectorStatus so the index is also reset to 0 after the removal.
			this.SelectorStatus = CommentSelectorState.NotSelect;
			this.Invalidate ();
			this.Update();
		}

		#region overload
	
		protected override void OnPaint (PaintEventArgs e)
		{
			// Must run before the marks are drawn, because it sets mtickWidth and mIsDateDraw,
			// which DrawCommentMark and this loop depend on.
			DrawDate (e.Graphics);

			CommentMark crm = new CommentMark ();
			// For ranges longer than 47 days no marks are drawn, so their hit rectangles keep
			// whatever the last drawn layout gave them.
			if (mIsDateDraw)
			{
				for (int i=0; i<comments.Count; i++)
				{
					crm = (CommentMark)comments[i];
					DrawCommentMark (e.Graphics, crm, i);
				}
			}
		}


		protected override void OnMouseMove (MouseEventArgs e)
		{

			if ((mstate == CommentSelectorState.DragLeftor) || (mstate == CommentSelectorState.DragRightor))
			{
				// Only X is tracked while dragging. DrawCommentMark reads mcursorPos to draw the
				// bar being stretched.
				if (e.Button == MouseButtons.Left)
				{
					mcursorPos.X = e.X;
					this.Invalidate ();
					this.Update();
				}
			}

			// Passes SelectItem false so that hovering only changes the cursor and never the
			// selection.
			if (InLeftor (e.X, e.Y, false) || InRightor (e.X, e.Y, false))
			{
				this.Cursor = Cursors.SizeWE;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}



		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Right ends are tested before left ends, and both before the body. InArea's rectangle
			// covers the left end, and on marks narrower than 10 pixels the two end rectangles
			// overlap, so this order decides which action a click starts.
			if (InRightor (e.X, e.Y, true) == true)
			{
				mstate = CommentSelectorState.DragRightor;
			}
			else
			{
				if (InLeftor (e.X, e.Y, true) == true)
				{
					mstate = CommentSelectorState.DragLeftor;
				}
				else
				{
					if (InArea (e.X, e.Y, true) == true)
					{
						mstate = CommentSelectorState.SelectAItem;
						if (SelectComment!=null)
						{
							SelectComment(this, mCurrentIndex);
						}

						this.Invalidate ();
						this.Update();
					}
				}
			}

		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			CommentMark cRec = new CommentMark ();
			if ((mstate == CommentSelectorState.DragRightor) ||
				(mstate == CommentSelectorState.DragLeftor))
			{
				if (mstate == CommentSelectorState.DragRightor)
				{
					cRec = (CommentMark)comments[mCurrentIndex];
					// Compares only year, month and day. When the drop lands on the same day, the
					// mark just returns to SelectAItem with no event and no repaint.
					if ((cRec.comment.endDay.Year != GetDatefromX(e.X).Year) ||
						(cRec.comment.endDay.Month != GetDatefromX(e.X).Month) ||
						(cRec.comment.endDay.Day != GetDatefromX(e.X).Day))
					{
						cRec.comment.endDay = GetDatefromX(e.X);
						// As drawn, the mark keeps at least its begin day.
						if (cRec.comment.endDay < cRec.comment.beginDay) cRec.comment.endDay = cRec.comment.beginDay;
						// Writes the edited mark back into the list.
						comments[mCurrentIndex] = cRec;

						if (CommentDurationChanged!=null)
						{
							// Handlers receive both the mark's CommentID and its updated record.
							CommentDurationChanged (this, cRec.comment.CommentID, cRec.comment);
						}

						if (SelectComment!=null)
						{
							SelectComment(this, mCurrentIndex);
						}

						mstate = CommentSelectorState.SelectAItem;
						this.Invalidate ();
						this.Update();
				
					}
					else
					{
						mstate = CommentSelectorState.SelectAItem;
					}
				}
				else
				{
					if (mstate == CommentSelectorState.DragLeftor)
					{
						cRec = (CommentMark)comments[mCurrentIndex];
						// Same flow as the right-end branch, applied to beginDay.
						if ((cRec.comment.beginDay.Year != GetDatefromX(e.X).Year) ||
							(cRec.comment.beginDay.Month != GetDatefromX(e.X).Month) ||
							(cRec.comment.beginDay.Day != GetDatefromX(e.X).Day))
						{
							cRec.comment.beginDay = GetDatefromX(e.X);
							// As drawn, the mark keeps at least its end day.
							if (cRec.comment.beginDay > cRec.comment.endDay) cRec.comment.beginDay = cRec.comment.endDay;
							comments[mCurrentIndex] = cRec;

							if (CommentDurationChanged!=null)
							{
								CommentDurationChanged (this, cRec.comment.CommentID, cRec.comment);
							}

							if (SelectComment!=null)
							{
								SelectComment(this, mCurrentIndex);
							}

							mstate = CommentSelectorState.SelectAItem;
							this.Invalidate ();
							this.Update();

						}
						else
						{
							mstate = CommentSelectorState.SelectAItem;
						}
					}
				}
			}

		}
		#endregion

		#region MethodsforClass
		
		/// <summary>
		/// Gives the same localized month names the constructor loads into dtInfo.
		/// </summary>
		string ToLocalMonthName (DateTime dateTime)
		{
			string monthname = string.Empty;
			switch (dateTime.Month)
			{
				case 1:
					monthname = globalDefinition.dt_1;
					break;
				case 2:
					monthname = globalDefinition.dt_2;
					break;
				case 3:
					monthname = globalDefinition.dt_3;
					break;
				case 4:
					monthname = globalDefinition.dt_4;
					break;
				case 5:
					monthname = globalDefinition.dt_5;
					break;
				case 6:
					monthname = globalDefinition.dt_6;
					break;
				case 7:
					monthname = globalDefinition.dt_7;
					break;
				case 8:
					monthname = globalDefinition.dt_8;
					break;
				case 9:
					monthname = globalDefinition.dt_9;
					break;
				case 10:
					monthname = globalDefinition.dt_10;
					break;
				case 11:
					monthname = globalDefinition.dt_11;
					break;
				case 12:
					monthname = globalDefinition.dt_12;
					break;
			}
			return monthname;
		}
		// 画时间
		public void DrawDate(Graphics g)
		{
			using (SolidBrush clrBrushText = new SolidBrush (Color.Black))
			{
				// 计算画布长度内能画多少个时间刻度
		
				TimeSpan ts = mEndDay - mBeginDay;

				// days counts the columns already drawn, so each label sits at mtickWidth*days.
				int days = 0;
				int month = 0;
				int year = 0;

				// 设置不是所有时间都显示刻度
				if (ts.Days > 46)
				{
					mIsDateDraw = false;
				}
				else
				{
					mIsDateDraw = true;
				}

				// Inclusive day count. Example: begin and end 10 days apart give mspan 11, and a
				// 440-pixel control gives a tick of 40.
				mspan = ts.Days+1;
				mtickWidth = (float)this.Width/mspan;
				for (DateTime dateTime=mBeginDay; dateTime<=mEndDay; dateTime=dateTime.AddDays(1))
				{
					// Checked inside the loop, so with numberdata 0 the method returns on the
					// first day without drawing anything.
					if (numberdata == 0)
						return;

					if (mIsDateDraw)
					{
						if ((dateTime.DayOfWeek == DayOfWeek.Saturday) || (dateTime.DayOfWeek == DayOfWeek.Sunday))
						{
							// Saturdays and Sundays use the bold font; other days use the normal
							// one.
							g.DrawString (dateTime.Day.ToString(), globalDefinition.Arial8B, clrBrushText, mtickWidth*days, 0);
						}
						else
						{
							g.DrawString (dateTime.Day.ToString(), globalDefinition.Arial8N, clrBrushText, mtickWidth*days, 0);
						}
					}

					// month starts at 0, so the first column is always labeled, and so is every
					// first day of a later month.
					if (month != dateTime.Month)
					{
						month = dateTime.Month;
						if (mIsDateDraw)
						{
							// Short ranges put the month and year on a second row, below the day
							// numbers.
							g.DrawString (String.Format("{0} {1}", ToLocalMonthName (dateTime), dateTime.ToString ("yyyy", CultureInfo.InvariantCulture.DateTimeFormat)), globalDefinition.Arial8B, clrBrushText, mtickWidth * days, globalDefinition.Arial8B.Height);
						}
						else
						{
							// Long ranges have no day numbers, so the month goes on the top row,
							// with the year below it only when the year changes.
							g.DrawString (ToLocalMonthName (dateTime), globalDefinition.Arial8B, clrBrushText, mtickWidth*days, 0);
							if (year != dateTime.Year)
							{
								g.DrawString (dateTime.ToString ("yyyy", CultureInfo.InvariantCulture.DateTimeFormat), globalDefinition.Arial8B, clrBrushText, mtickWidth*days, globalDefinition.Arial8B.Height);
								year = dateTime.Year;
							}
						}
					}
					days++;
				}
			}
		}

		// 画标记
		public void DrawCommentMark (Graphics g, CommentMark crm, int index)
		{
			// Normalizes both dates to midnight so the .Days differences below are whole days. The
			// normalized record is stored back at the end.
			crm.comment.beginDay = new DateTime (crm.comment.beginDay.Year, crm.comment.beginDay.Month, crm.comment.beginDay.Day);
			crm.comment.endDay = new DateTime (crm.comment.endDay.Year, crm.comment.endDay.Month, crm.comment.endDay.Day);
			int daypos, daylong, markWidth;
			Color markColor = Color.Empty;
			Rectangle rec = new Rectangle (0, 0, 0, 0);
			// daypos is the mark's column, and daylong+1 is its length in days. Example: begin on
			// column 3, end on column 5, tick 20 gives x 60 and width 60.
			daypos = (crm.comment.beginDay - mBeginDay).Days;
			daylong = (crm.comment.endDay - crm.comment.beginDay).Days;

			// A Degree outside 1 to 4 leaves markColor as Color.Empty.
			if (crm.comment.Degree == 1)
			{
				markColor = globalDefinition.CommentDegree1Color;
			}
			else
				if (crm.comment.Degree == 2)
				{
					markColor = globalDefinition.CommentDegree2Color;
				}
				else
					if (crm.comment.Degree == 3)
					{
						markColor = globalDefinition.CommentDegree3Color;
					}
					else
						if(crm.comment.Degree == 4)
						{
							markColor = globalDefinition.CommentDegree4Color;
						}

			if ((mstate == CommentSelectorState.DragLeftor) && (index == mCurrentIndex))
			{
				// During a left-end drag the right edge stays at the mark's original end and the
				// left edge follows the cursor. Example: right edge 120, tick 20, cursor 110 gives
				// width 10, which is raised to 20, and the cursor is pinned at 100.
				markWidth = (int)(moffset+mtickWidth*daypos)+(int)(mtickWidth*(daylong+1))-mcursorPos.X;
				System.Drawing.Point pntMax = new Point ((int)(moffset+mtickWidth*daypos)+(int)(mtickWidth*(daylong+1))-(int)mtickWidth, 0);
				if (markWidth<(int)mtickWidth)
				{
					markWidth = (int)mtickWidth;
					if (mcursorPos.X > pntMax.X)
					{
						mcursorPos.X = pntMax.X;
					}
				}
				rec = new Rectangle (mcursorPos.X,
					0,
					markWidth,
					globalDefinition.Arial8N.Height);

				globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
			}
			else
				if ((mstate == CommentSelectorState.DragRightor) && (index == mCurrentIndex))
				{
					// During a right-end drag the left edge stays fixed and the width follows the
					// cursor, never less than one tick. The cursor is not pinned here.
					markWidth = mcursorPos.X - (int)(moffset+mtickWidth*daypos);
					if (markWidth<(int)mtickWidth)
					{
						markWidth = (int)mtickWidth;
					}
					rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, markWidth, globalDefinition.Arial8N.Height);

					globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
				}
				else
					if ((mstate == CommentSelectorState.SelectAItem) && (index == mCurrentIndex))
					{
						// The selected mark passes 3 to DrawRoundCorner; unselected marks pass 1.
						rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, (int)(mtickWidth*(daylong+1)), globalDefinition.Arial8N.Height);

						globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
					}
					else
					{
						
						rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, (int)(mtickWidth*(daylong+1)), globalDefinition.Arial8N.Height);
						globalDefinition.DrawRoundCorner (g, markColor, 1, rec, false);
					}

			// These 5-pixel strips at each end of the drawn bar are what InLeftor, InRightor and
			// InArea test against.
			crm.leftRC = new Rectangle (rec.X, rec.Y, 5, rec.Height);
			crm.rightRC = new Rectangle (rec.X + rec.Width - 5, rec.Y, 5, rec.Height);
			comments[index] = crm;
		}
		#endregion

		/// <summary>
		/// Mirrors DrawDate, but every position is shifted by PrintArea and scaled. mtickWidth
		/// still comes from the control width, so screen x becomes PrintArea.X plus x times
		/// PrintXScale.
		/// </summary>
		public void PrintDate(Graphics g)
		{
			using (SolidBrush clrBrushText = new SolidBrush (Color.Black))
			{
				// 计算画布长度内能画多少个时间刻度

				TimeSpan ts = mEndDay - mBeginDay;

				int days = 0;
				int month = 0;
				int year = 0;

				// 设置不是所有时间都显示刻度
				if (ts.Days > 46)
				{
					mIsDateDraw = false;
				}
				else
				{
					mIsDateDraw = true;
				}

				mspan = ts.Days+1;
				mtickWidth = (float)this.Width/mspan;
				for (DateTime dateTime=mBeginDay; dateTime<=mEndDay; dateTime=dateTime.AddDays(1))
				{
					if (numberdata == 0)
						return;

					if (mIsDateDraw)
					{
						if ((dateTime.DayOfWeek == DayOfWeek.Saturday) || (dateTime.DayOfWeek == DayOfWeek.Sunday))
						{
							// Only positions are scaled; the fonts print at their normal size.
							g.DrawString (dateTime.Day.ToString(), globalDefinition.Arial8B, clrBrushText, PrintArea.X+mtickWidth*days*PrintXScale, PrintArea.Y);
						}
						else
						{
							g.DrawString (dateTime.Day.ToString(), globalDefinition.Arial8N, clrBrushText, PrintArea.X+mtickWidth*days*PrintXScale, PrintArea.Y);
						}
					}

					if (month != dateTime.Month)
					{
						month = dateTime.Month;
						if (mIsDateDraw)
						{
							g.DrawString (String.Format("{0} {1}", ToLocalMonthName (dateTime), dateTime.ToString ("yyyy", CultureInfo.InvariantCulture.DateTimeFormat)), globalDefinition.Arial8B, clrBrushText, PrintArea.X+mtickWidth*days*PrintXScale, PrintArea.Y+globalDefinition.Arial8B.Height*PrintYScale);
						}
						else
						{
							g.DrawString (ToLocalMonthName (dateTime), globalDefinition.Arial8B, clrBrushText, PrintArea.X+mtickWidth*days*PrintXScale, PrintArea.Y);
							if (year != dateTime.Year)
							{
								g.DrawString (dateTime.ToString ("yyyy", CultureInfo.InvariantCulture.DateTimeFormat), globalDefinition.Arial8B, clrBrushText, PrintArea.X+mtickWidth*days*PrintXScale, PrintArea.Y+globalDefinition.Arial8B.Height*PrintYScale);
								year = dateTime.Year;
							}
						}
					}
					days++;
				}
			}
		}

		/// <summary>
		/// Works out the same screen rectangle as DrawCommentMark for the current state, then maps
		/// it into PrintArea before drawing.
		/// </summary>
		public void PrintCommentMark (Graphics g, CommentMark crm, int index)
		{
			int daypos, daylong, markWidth;
			Color markColor = Color.Empty;
			Rectangle rec = new Rectangle (0, 0, 0, 0);
			daypos = (crm.comment.beginDay - mBeginDay).Days;
			daylong = (crm.comment.endDay - crm.comment.beginDay).Days;

			if (crm.comment.Degree == 1)
			{
				markColor = globalDefinition.CommentDegree1Color;
			}
			else
				if (crm.comment.Degree == 2)
				{
					markColor = globalDefinition.CommentDegree2Color;
				}
				else
					if (crm.comment.Degree == 3)
					{
						markColor = globalDefinition.CommentDegree3Color;
					}
					else
						if(crm.comment.Degree == 4)
						{
							markColor = globalDefinition.CommentDegree4Color;
						}

			if ((mstate == CommentSelectorState.DragLeftor) && (index == mCurrentIndex))
			{
				markWidth = (int)(moffset+mtickWidth*daypos)+(int)(mtickWidth*(daylong+1))-mcursorPos.X;
				System.Drawing.Point pntMax = new Point ((int)(moffset+mtickWidth*daypos)+(int)(mtickWidth*(daylong+1))-(int)mtickWidth, 0);
				if (markWidth<(int)mtickWidth)
				{
					markWidth = (int)mtickWidth;
					if (mcursorPos.X > pntMax.X)
					{
						mcursorPos.X = pntMax.X;
					}
				}
				rec = new Rectangle (mcursorPos.X,
					0,
					markWidth,
					globalDefinition.Arial8N.Height);

				// Example: screen x 60 with scale 2 and PrintArea.X 50 prints at x 170. The width
				// and height are scaled the same way.
				rec = new Rectangle (PrintArea.X+(int)(rec.X*PrintXScale),
					PrintArea.Y+(int)(rec.Y*PrintYScale),
					(int)(rec.Width*PrintXScale),
					(int)(rec.Height*PrintYScale));
								
				globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
			}
			else
				if ((mstate == CommentSelectorState.DragRightor) && (index == mCurrentIndex))
				{
					markWidth = mcursorPos.X - (int)(moffset+mtickWidth*daypos);
					if (markWidth<(int)mtickWidth)
					{
						markWidth = (int)mtickWidth;
					}
					rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, markWidth, globalDefinition.Arial8N.Height);

					rec = new Rectangle (PrintArea.X+(int)(rec.X*PrintXScale),
						PrintArea.Y+(int)(rec.Y*PrintYScale),
						(int)(rec.Width*PrintXScale),
						(int)(rec.Height*PrintYScale));

					globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
				}
				else
					if ((mstate == CommentSelectorState.SelectAItem) && (index == mCurrentIndex))
					{
						rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, (int)(mtickWidth*(daylong+1)), globalDefinition.Arial8N.Height);

						rec = new Rectangle (PrintArea.X+(int)(rec.X*PrintXScale),
							PrintArea.Y+(int)(rec.Y*PrintYScale),
							(int)(rec.Width*PrintXScale),
							(int)(rec.Height*PrintYScale));

						globalDefinition.DrawRoundCorner (g, markColor, 3, rec, false);
					}
					else
					{
						
						rec = new Rectangle ((int)(moffset+mtickWidth*daypos), 0, (int)(mtickWidth*(daylong+1)), globalDefinition.Arial8N.Height);

						rec = new Rectangle (PrintArea.X+(int)(rec.X*PrintXScale),
							PrintArea.Y+(int)(rec.Y*PrintYScale),
							(int)(rec.Width*PrintXScale),
							(int)(rec.Height*PrintYScale));

						globalDefinition.DrawRoundCorner (g, markColor, 1, rec, false);
					}

			// Printing also rewrites the hit rectangles, now in print coordinates, until the next
			// paint, which PrintGraph asks for, replaces them.
			crm.leftRC = new Rectangle (rec.X, rec.Y, 5, rec.Height);
			crm.rightRC = new Rectangle (rec.X + rec.Width - 5, rec.Y, 5, rec.Height);
			comments[index] = crm;
		}

		public void PrintGraph (Graphics g)
		{
			PrintDate (g);

			CommentMark crm = new CommentMark ();

			// mIsDateDraw has just been set by PrintDate, so wide ranges print no marks.
			if (mIsDateDraw)
			{
				for (int i=0; i<comments.Count; i++)
				{
					crm = (CommentMark)comments[i];
					PrintCommentMark (g, crm, i);
				}
			}
			// Queues a repaint without forcing it. The screen hit rectangles come back when that
			// paint runs.
			this.Invalidate ();
		}

		public bool CommentHandler()
		{
			return false;
		}

		public DateTime GetDatefromX(int X)
		{
			// Example: moffset 0, tick 20 and X 95 add 4.75 days. Truncating to the date then
			// gives the fourth day after mBeginDay.
			DateTime dt = mBeginDay.AddDays ((X-moffset)/mtickWidth);
			dt = new DateTime (dt.Year, dt.Month, dt.Day);
			return dt;
		}

		public bool InArea (int x, int y, bool SelectItem)
		{
			int indexcount;
			bool ret = false;
			indexcount = comments.Count;

			CommentMark crm;
			for (int i=0; i<indexcount; i++)
			{
				crm = (CommentMark)comments[i];
				Rectangle rec;

				// The body spans from the left end's left edge to the right end's left edge. When
				// bodies overlap, the first mark in list order wins.
				rec = new Rectangle (crm.leftRC.Left, crm.leftRC.Top, crm.rightRC.Left - crm.leftRC.Left, crm.leftRC.Height);
				if (rec.Contains (x, y))
				{
					// Also sets the resize cursor over the body, not only over the ends.
					this.Cursor = Cursors.SizeWE;
					if (SelectItem)
					{
						this.mCurrentIndex = i;
					}
					ret = true;
					break;
				}
				
			}
			return ret;
		}

		public bool InLeftor (int x, int y, bool SelectItem)
		{
			int indexcount;
			bool ret = false;
			indexcount = comments.Count;

			CommentMark crm;
			for (int i=0; i<indexcount; i++)
			{
				crm = (CommentMark)comments[i];
				// The first mark in list order whose left strip contains the point is taken.
				if (crm.leftRC.Contains (x, y))
				{
					this.Cursor = Cursors.SizeWE;
					if (SelectItem)
					{
						this.mCurrentIndex = i;
					}
					ret = true;
					break;
				}
			}

			return ret;
		}

		public bool InRightor (int x, int y, bool SelectItem)
		{
			int indexcount;
			bool ret = false;
			indexcount = comments.Count;

			CommentMark crm;
			for (int i=0; i<indexcount; i++)
			{
				crm = (CommentMark)comments[i];
				// The first mark in list order whose right strip contains the point is taken.
				if (crm.rightRC.Contains (x, y))
				{
					this.Cursor = Cursors.SizeWE;
					if (SelectItem)
					{
						this.mCurrentIndex = i;
					}
					ret = true;
					break;
				}
			}

			return ret;

		}
	
		public void CurrentCommentIDChanged (int index)
		{
			// Unlike CurrentSelectedCommentID, this raises SelectComment and repaints at once. The
			// index is not range-checked.
			mCurrentIndex = index;
			mstate = CommentSelectorState.SelectAItem;

			if (SelectComment!=null)
			{
				SelectComment(this, mCurrentIndex);
			}

			this.Invalidate ();
			this.Update();
		}

	}

}
