using System.Drawing.Drawing2D;
using BriveRel.General;

namespace BriveRel
{
	/// <summary>
	/// The round button's behaviour with its image clipped to a rectangle with rounded corners.
	/// </summary>
	public class MLRoundConnerButton : MLRoundButton
	{
		protected override void AddShape(GraphicsPath path)
		{
			if (Width > 0 && Height > 0) path.AddPath(globalDefinition.GetRoundConnerPath(ClientRectangle), false);
		}
	}
}
