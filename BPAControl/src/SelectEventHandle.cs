/*
 * Signature of handlers that receive a selection as an integer.
 */
namespace BPAControl
{
	public delegate void SelectEventHandle(object sender, int select);
}
