/*
 * Draws the 3D model lines of one picture frame and view point. Lines with both endpoints in that
 * frame and view point are kept, and of those only results with both endpoints confirmed. Each
 * becomes a two-vertex polyline. The vertices are then moved so the bounding box center sits at
 * the origin, and axes are flipped by scene orientation. After that a viewport is set around the
 * origin, and the lines are converted into local length units and drawn on the ModelLine layer.
 * The steps mutate the same vertex objects in turn, so their order matters.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
	internal class SceneDwg3DFactory
	{
		/// <summary>
		/// Viewport extent per unit of model extent: a model 4 m wide gets a viewport 10 m wide,
		/// before unit conversion.
		/// </summary>
		private const double ViewPortScale = 2.5;

		private readonly ITeighaCore _teighaCore;
		private readonly Scene _scene;
		private readonly IBasicNumberLocalization _numberLocalization;
		private readonly TeighaLayerPropertyContext _layer;

		public SceneDwg3DFactory(ITeighaCore teighaCore, Scene scene, IBasicNumberLocalization numberLocalization)
		{
			_teighaCore = teighaCore;
			_scene = scene;
			_numberLocalization = numberLocalization;
			_layer = DwgConstants.ModelLine;
		}

		public void Draw3DModel(int frameIndex, StereoViewPoint viewPoint)
		{
			// The layer is created before any polyline refers to it.
			AddLayer();
			var polyLines = _scene.ModelLines
								  .Where(x => IsInPicture(x, frameIndex, viewPoint))
								  .Select(x => x.ComputationResult)
								  .Where(IsMeasured)
								  .Select(CreatePolyLine)
								  .ToList();

			// The box is computed before the move and not updated afterwards. Translation and axis
			// flips leave its width and height unchanged, so the same box still sizes the
			// viewport.
			var boundingBox = GetBoundingBox(polyLines);
			MoveToOrigin(polyLines, boundingBox);
			OrientModel(polyLines, _scene.ComputedOrientation);
			CenterViewPort(boundingBox);
			Draw(polyLines);
		}

		private void AddLayer()
		{
			_teighaCore.AddLayer(_layer.LayerName, _layer.Color, _layer.Linetype, TeighaLineWeight.Default);
		}

		private static Box3D GetBoundingBox(IList<PolyLine> lines)
		{
			// With no lines, Box3D.DefaultBox is returned; the later steps then move and draw
			// nothing.
			if (!lines.Any())
				return Box3D.DefaultBox;

			var box = new Box3D();
			foreach (var point in lines.SelectMany(x => x.Vertices))
				box.AddPoint(point);

			return box;
		}

		private static void MoveToOrigin(IEnumerable<PolyLine> lines, Box3D boundingBox)
		{
			foreach (Point3D point in lines.SelectMany(x => x.Vertices))
			{
				// Subtracting the box center puts the model's center at the origin, where
				// SetViewPort centers the view.
				point.X -= boundingBox.Center.X;
				point.Y -= boundingBox.Center.Y;
				point.Z -= boundingBox.Center.Z;
			}
		}

		private static void OrientModel(IEnumerable<PolyLine> lines, SceneOrientation sceneOrientation)
		{
			// Z is always negated. Y is negated by default, X for the vertical wall orientations.
			// Example: (1, 2, 3) becomes (1, -2, -3) by default, or (-1, 2, -3) for
			// VerticalWallLeft or VerticalWallRight.
			var xMultiplier = 1;
			var yMultiplier = -1;
			if (sceneOrientation == SceneOrientation.VerticalWallLeft || sceneOrientation == SceneOrientation.VerticalWallRight)
			{
				xMultiplier = -1;
				yMultiplier = 1;
			}
			foreach (Point3D point in lines.SelectMany(x => x.Vertices))
			{
				point.X *= xMultiplier;
				point.Y *= yMultiplier;
				point.Z *= -1;
			}
		}

		private void CenterViewPort(Box3D boundingBox)
		{
			var width = boundingBox.Width * ViewPortScale;
			var height = boundingBox.Height * ViewPortScale;
			SetViewPort(width, height);
		}

		private void SetViewPort(double width, double height)
		{
			var centerPoint = Point3D.Origin;
			// Width and height are computed in meters and converted to local length units only
			// here.
			_teighaCore.SetActiveViewPort(centerPoint, Localize(width), Localize(height));
		}

		private void Draw(IEnumerable<PolyLine> lines)
		{
			foreach (var line in lines)
			{
				// Localized copies are drawn, so the vertices themselves stay in meters.
				var localizedPoints = line.Vertices.Select(Localize).ToList();
				_teighaCore.AddPolyLine(localizedPoints, _layer.LayerName);
			}
		}

		private static bool IsInPicture(ModelLine modelLine, int frameIndex, StereoViewPoint viewPoint)
		{
			// Both endpoints must lie in the same frame and view point; a line crossing frames is
			// dropped.
			return modelLine.StartPoint.PictureIndex == frameIndex
				&& modelLine.StartPoint.ViewPoint == viewPoint
				&& modelLine.EndPoint.PictureIndex == frameIndex
				&& modelLine.EndPoint.ViewPoint == viewPoint;
		}

		private static bool IsMeasured(LineComputationResult computationResult)
		{
			// A null result or a null start or end point compares unequal to Confirmed, so such
			// lines are dropped rather than throwing.
			return computationResult?.StartPoint?.PointSolutionType == PointSolutionType.Confirmed
				&& computationResult.EndPoint?.PointSolutionType == PointSolutionType.Confirmed;
		}

		private static PolyLine CreatePolyLine(LineComputationResult computationResult)
		{
			// New points are built from the results, so the later in-place moves change the
			// polyline's points and not the computation results.
			var startPoint = new Point3D(computationResult.StartPoint);
			var endPoint = new Point3D(computationResult.EndPoint);
			return new PolyLine(new[] { startPoint, endPoint });
		}

		private Point3D Localize(Point3D point)
		{
			return new Point3D(Localize(point.X), Localize(point.Y), Localize(point.Z));
		}

		private double Localize(double meters)
		{
			return _numberLocalization.GetLocalizedValue(meters, MeasureType.Length);
		}
	}
}
