/*
 * Declares DataTableButtonPanel, a class with only an empty parameterless constructor and no other
 * members.
 */
using System.Windows.Forms;
using BriveRel.General;

namespace BriveRel
{
	public class DataTableButtonPanel
	{
		public DataTableButtonPanel()
		{
		}
	}
}
