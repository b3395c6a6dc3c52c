/*
 * Declares the members a snapping helper exposes: a settable radius, extra reference points,
 * snapping a new point against a start point by position or by angle, and its state as a string.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
	public interface ISnapping
	{
		double SnappingRadius { get; set; }
		void SetAdditionalPoints(IList<World2DPoint> previousPoints);
		World2DPoint SnapPosition(World2DPoint startPoint, World2DPoint newPoint);
		World2DPoint SnapPointAngle(World2DPoint startPosition, World2DPoint endPoint);
		string GetSerializedState();
	}
}
