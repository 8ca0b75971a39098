using BriveRel.General;

namespace BriveRel
{
	public delegate void ThumbHandler(object sender, int maxOffset);
	public delegate void CommentChangedHandle(object sender, int commentID, CommentRec comment);
	public delegate void PatientChangeEventHandle(object sender, string ID);
}
