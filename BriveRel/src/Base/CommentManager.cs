/*
 * Reads and changes the comment rows of one patient, chosen by CurrentPatientID, in the store's
 * Comment table. GetComments turns the rows, ordered by beginDay, into CommentMark objects.
 * FindRow locates a row by CommentID within that patient. SaveComment and DeleteComment change
 * only the in-memory table; writing the file is left to the store's SaveDatabase.
 */
using System;
using System.Collections;
using System.Data;
using BriveRel.General;

namespace BriveRel.Base
{
	/// <summary>
	/// The comments of the patient whose ID is CurrentPatientID.
	/// </summary>
	public class CommentManager
	{
		public string CurrentPatientID = "";

		public ArrayList GetComments()
		{
			ArrayList list = new ArrayList();
			foreach (DataRow r in AppManager.dataManager.Rows("Comment", CurrentPatientID, "beginDay"))
			{
				CommentMark m = new CommentMark();
				m.comment.CommentID = (int)r["CommentID"];
				m.comment.Degree = (int)r["Degree"];
				m.comment.beginDay = (DateTime)r["beginDay"];
				m.comment.endDay = (DateTime)r["endDay"];
				// An empty Comment column reads as empty text.
				m.comment.Comment = r["Comment"] == DBNull.Value ? "" : (string)r["Comment"];
				list.Add(m);
			}
			return list;
		}

		private DataRow FindRow(int commentID)
		{
			foreach (DataRow r in AppManager.dataManager.Rows("Comment", CurrentPatientID, "beginDay"))
			{
				if ((int)r["CommentID"] == commentID) return r;
			}
			return null;
		}

		/// <summary>Stores the comment under its ID, replacing a stored one with that ID.</summary>
		public void SaveComment(CommentRec c)
		{
			DataRow r = FindRow(c.CommentID);
			if (r == null)
			{
				// The values follow the table's column order: PatientID, CommentID, Degree,
				// beginDay, endDay, Comment.
				AppManager.dataManager.Data.Tables["Comment"].Rows.Add(CurrentPatientID, c.CommentID, c.Degree, c.beginDay, c.endDay, c.Comment);
				return;
			}
			r["Degree"] = c.Degree;
			r["beginDay"] = c.beginDay;
			r["endDay"] = c.endDay;
			r["Comment"] = c.Comment;
		}

		public void DeleteComment(int commentID)
		{
			DataRow r = FindRow(commentID);
			if (r != null) r.Table.Rows.Remove(r);
		}
	}
}
