using BriveRel.Base;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// The program's shared state: the graph type shown and the managers of patients, the store,
	/// comments and the session. Start opens the store before any page reads it.
	/// </summary>
	public class AppManager
	{
		public static GraphType CurrentGraphType = GraphType.Graph;
		public static PatientManager patientManager;
		public static DataManager dataManager;
		public static CommentManager commentManager;
		public static SystemManager systemManager;

		public static void Start(string dataFile)
		{
			dataManager = new DataManager(dataFile);
			patientManager = new PatientManager();
			commentManager = new CommentManager();
			systemManager = new SystemManager();
		}
	}
}
