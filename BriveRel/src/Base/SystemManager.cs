namespace BriveRel.Base
{
	/// <summary>The session: the ID of the patient chosen in the list, "" for none or a new entry.</summary>
	public class SystemManager
	{
		public string CurrentID = "";
	}
}
