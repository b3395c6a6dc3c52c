/*
 * A drawing element that holds a start and an end scene point plus an id, all set once in the
 * constructor and read back through StartPoint and EndPoint; it computes nothing from them.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingPerspectiveLine : DrawingElement
	{
		#region Fields

		private readonly DrawingScenePoint _startPoint;

		private readonly DrawingScenePoint _endPoint;

		#endregion Fields

		#region Constructors

		public DrawingPerspectiveLine(DrawingScenePoint startPoint, DrawingScenePoint endPoint, string id)
		{
			_startPoint = startPoint;
			_endPoint = endPoint;

			Id = id;
		}

		#endregion Constructors


		#region Properties


		public DrawingScenePoint StartPoint => _startPoint;

		public DrawingScenePoint EndPoint => _endPoint;

		#endregion Properties

	}
}
