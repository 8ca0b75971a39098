using System;
using System.Drawing;

namespace BriveRel.General
{
	public enum TabPage { PatientTab = 0, GraphTab, TableTab }

	public enum GraphType { Graph, Histogram, Correlation }

	/// <summary>METRIC shows height in cm and weight in kg, IMPERIAL in inches and pounds.</summary>
	public enum MetricFormat { METRIC, IMPERIAL }

	public enum DateFormat { yyyymmdd, mmddyyyy, ddmmyyyy }

	public enum TimeFormat { HHmm24, hhmm12 }

	public enum ChartType { OneLine, Filled }

	public enum Axis { Both, Yonly, Xonly, None }

	public enum CommentSelectorState { NotSelect = 0, SelectAItem, DragLeftor, DragRightor }

	public enum CommentDegree { None = 0, BlackDegree, RedDegree, BlueDegree, YellowDegree }

	public enum PatientManagerState { BROWSING, HAS_SELECT, On_Add_New_Info, On_Edit_Info }

	public struct AxisData
	{
		public int Max;
		public int Min;
		public int Interval;
		public string Title;
	}

	public struct GraphPara
	{
		public int MaxX;
		public int MaxY;
		public int opX;
		public int opY;
	}

	public struct MeasureRec
	{
		public DateTime recDt;
		public int Sys;
		public int Dia;
		public int Pulse;
		public int PP;
		public int MAP;
		public int MAM;
		public int Arrhythmia;
	}

	public struct MeasureRecMark
	{
		public MeasureRec mrec;
		public Rectangle RC;
		public Rectangle RC2;
		public Rectangle RC3;
	}

	public struct CommentRec
	{
		public int CommentID;
		public int Degree;
		public DateTime beginDay;
		public DateTime endDay;
		public string Comment;
	}

	public struct CommentMark
	{
		public CommentRec comment;
		public Rectangle leftRC;
		public Rectangle rightRC;
	}

	public struct DateRange
	{
		public Rectangle rc;
		public DateTime dt;
	}

	public struct DataTransferRec
	{
		public DateTime tranDate;
	}

	public struct HistoRec
	{
		public int FromValue;
		public int ToValue;
		public int Percentage;
	}

	/// <summary>
	/// One patient's profile. Height is kept in cm and weight in kg whatever unit is shown.
	/// </summary>
	public class PatientProfile
	{
		public string ID = "";
		public string Name = "";
		public DateTime Birthday = new DateTime(0);
		public string Gender = "";
		public double Height;
		public double Weight;
	}
}
