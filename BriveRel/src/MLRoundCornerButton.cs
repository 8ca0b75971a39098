using System.Drawing.Drawing2D;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// The round button's behaviour with its image clipped to a rectangle with rounded corners.
	/// </summary>
	public class MLRoundCornerButton : MLRoundButton
	{
		protected override void AddShape(GraphicsPath path)
		{
			if (Width > 0 && Height > 0) path.AddPath(globalDefinition.GetRoundCornerPath(ClientRectangle), false);
		}
	}
}
