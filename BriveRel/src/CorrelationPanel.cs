/*
 * Declares CorrelationPanel, a class with only an empty parameterless constructor and no other
 * members.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BriveRel
{
	public class CorrelationPanel
	{
		public CorrelationPanel()
		{
		}

	}
}
