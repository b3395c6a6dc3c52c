/*
 * Holds the icon setting of a sketch marker as a plain string property.
 */
namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public class DrawingSketchMarkerStyle
	{
		private string _icon;

		public string Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
	}
}
