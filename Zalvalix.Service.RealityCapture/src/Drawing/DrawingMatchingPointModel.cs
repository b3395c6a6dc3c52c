/*
 * Owns two image layers and two overlay layers, and drives the overlays from picture coordinates.
 * Update converts each PicturePoint through CoordinateConverter. It sends the fixed point to the
 * fixed-point layer, and sends the matched point, the line endpoints and the intersections to the
 * matching-point layer. The image layers are only created and exposed here, and Update never
 * touches them.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingMatchingPointModel
	{
		#region Fields

		private readonly DrawingImageLayer _fixedPointImage;
		private readonly DrawingImageLayer _matchingPointImage;
		private readonly DrawingMatchingPointLayer _matchingDrawingLayer;
		private readonly DrawingFixedPointLayer _fixedDrawingLayer;

		#endregion Fields

		#region Propertis

		public DrawingImageLayer FixedPointImage => _fixedPointImage;

		public DrawingImageLayer MatchingPointImage => _matchingPointImage;

		public DrawingMatchingPointLayer MatchingDrawingLayer => _matchingDrawingLayer;

		public DrawingFixedPointLayer FixedDrawingLayer => _fixedDrawingLayer;
		#endregion Propertis

		#region Constructors

		public DrawingMatchingPointModel()
		{
			_fixedPointImage = new DrawingImageLayer();
			_matchingPointImage = new DrawingImageLayer();
			_matchingDrawingLayer = new DrawingMatchingPointLayer();
			_fixedDrawingLayer = new DrawingFixedPointLayer();
		}

		#endregion Constructors

		#region Methods

		public void Update(PicturePoint fixedPicturePoint, PicturePoint matchedPicturePoint, PicturePoint epiPolarLineStartPoint, PicturePoint epiPolarLineEndPoint, SceneLineImageIntersections intersections)
		{
			// Both points are converted before either layer is updated.
			var fixedDrawingScenePoint = CoordinateConverter.Convert(fixedPicturePoint);
			var drawingScenePoint = CoordinateConverter.Convert(matchedPicturePoint);

			_fixedDrawingLayer.Update(fixedDrawingScenePoint.Position);

			// If either endpoint is missing, the intersections are dropped as well. All three
			// arguments go through as null, so the matching layer shows only the point and its
			// stored intersections become null.
			if (epiPolarLineStartPoint != null && epiPolarLineEndPoint != null)
			{
				var startPoint = CoordinateConverter.Convert(epiPolarLineStartPoint);
				var endPoint = CoordinateConverter.Convert(epiPolarLineEndPoint);

				_matchingDrawingLayer.Update(drawingScenePoint.Position, startPoint.Position, endPoint.Position, intersections);
			}
			else
			{
				_matchingDrawingLayer.Update(drawingScenePoint.Position, null, null, null);
			}
		}

		#endregion Methods
	}
}
