/*
 * A drawing element that carries only an id and a back-reference to its owning area;
 * DrawingSceneArea creates one per area, with an id ending in "_label".
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingSceneAreaLabel : DrawingElement
	{
		#region Fields

		private readonly DrawingSceneArea _area;

		#endregion Fields

		#region Constructors

		public DrawingSceneAreaLabel(DrawingSceneArea area, string id)
		{
			_area = area;
			Id = id;
		}

		#endregion Constructors

		#region Properties

		public DrawingSceneArea Area => _area;

		#endregion Properties
	}
}
