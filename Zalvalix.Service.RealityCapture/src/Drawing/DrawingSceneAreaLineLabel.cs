/*
 * A drawing element that carries only an id and a back-reference to the area line it belongs to,
 * so code that holds the label can reach that line.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingSceneAreaLineLabel : DrawingElement
	{
		#region Fields

		private readonly DrawingAreaLine _areaLine;

		#endregion Fields

		#region Constructors

		public DrawingSceneAreaLineLabel(DrawingAreaLine areaLine, string id)
		{
			_areaLine = areaLine;
			Id = id;
		}

		#endregion Constructors

		#region Propertie
		public DrawingAreaLine AreaLine => _areaLine;

		#endregion Propertie
	}
}
