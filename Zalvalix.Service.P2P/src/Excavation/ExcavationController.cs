/*
 * Records an excavation outline through the inherited point-to-point flow, then lets the user set
 * a bottom height and a slope before storing the result as a SketchExcavation.
 * CurrentExcavationState routes each polar measurement. In Outline the measurement goes to the
 * base class, while the depth and slope states convert it to 3D and pass it to DefineDepth or
 * SetSlopeDegrees. Depth and slope live in _bottomZ and _slope, where NaN means unset, and
 * FinishExcavation reads both. It builds two inner-line polygons, adds the excavation to the
 * sketch and clears the builder. Outline points must be in CurrentP2PBuilder before depth or slope
 * is set, because both are checked against them.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.ExtensionMethods;
using System.Linq;

namespace Zalvalix.Service.P2P.Excavation
{
    public class ExcavationController : P2PController, IExcavationController
    {
        /// <summary>
        /// Selects how HandlePolarMeasurement treats the next measurement; in None and EnterDepth
        /// the measurement is ignored.
        /// </summary>
        public enum ExcavationState
        {
            None,
            Outline,
            EnterDepth,
            MeasureDepthByPoint,
            MeasureSlopeFirstPoint,
            MeasureSlopeSecondPoint
        }

        /// <summary>
        /// Raised by DefineDepth: PointForDepthMeasured when the bottom lies below every outline
        /// point, DepthNotDefined otherwise.
        /// </summary>
        public event EventHandler PointForDepthMeasured;
        public event EventHandler DepthNotDefined;
        
        /// <summary>
        /// Raised once the first slope point is stored; SlopeSuccessfullyMesured and
        /// GroundLevelNotAchieved report the outcome of SetSlopeDegrees.
        /// </summary>
        public event EventHandler FirstPointForSlopeMeasured;
        public event EventHandler SlopeSuccessfullyMesured;
        public event EventHandler GroundLevelNotAchieved;

        /// <summary>
        /// Slope written into the excavation when none was measured.
        /// </summary>
        private const double DefaultSlopAngleDegrees = 90;
        /// <summary>
        /// Used only for the 2D sketch inner lines in FinishExcavation.
        /// </summary>
        private const double DummySlope = 80;
        private const double DummyDepth = 1;
        
        #region Properties
        public ExcavationState CurrentExcavationState { get; private set; }

        private IExcavationCalculator _excavationCalculator;
        /// <summary>
        /// Holds the first slope point between the two slope measurements; _bottomZ and _slope stay
        /// NaN until set.
        /// </summary>
        private World3DPoint _firstSlopePoint;
        private double _bottomZ = Double.NaN;
        private double _slope = Double.NaN;
        #endregion

        #region Constructors and Destructors
        public ExcavationController(ISketchService sketchService, IExcavationCalculator excavationCalculator) : base(
            sketchService)
        {
            _excavationCalculator = excavationCalculator;
            // Turns on snapping so outline points go through DoSnapping.
            P2PSnappingEnabled = true;
        }

        #endregion

        #region Methods
        public override P2PBuilder CreateDefaultBuilder()
        {
            return new P2PAreaBuilder(PolarConverter, CoordinateConverter, true);
        }

        public override void HandleAreaButton()
        {
            NotifyFunctionChanged();
        }

        public override void HandlePolarMeasurement(Utils.MeasurePolarResult result)
        {
            switch (CurrentExcavationState)
            {
                case ExcavationState.MeasureDepthByPoint:
                    // The measured Z becomes the bottom only if it is below the lowest outline Z;
                    // Min throws when the builder holds no values.
                    var minZ = CurrentP2PBuilder.Values.Min(p => p.Z);
                    var pointZ = PolarConverter.Convert(result).Z;
                    DefineDepth(pointZ, minZ);
                    break;
                case ExcavationState.MeasureSlopeFirstPoint:
                    // The point is kept but the state is not changed, so the caller must switch to
                    // MeasureSlopeSecondPoint for the second shot.
                    var point3D0 = PolarConverter.Convert(result);
                    _firstSlopePoint = new World3DPoint(point3D0.X, point3D0.Y, point3D0.Z);
                    FirstPointForSlopeMeasured?.Invoke(this, EventArgs.Empty);
                    break;
                case ExcavationState.MeasureSlopeSecondPoint:
                    var firstPoint = _firstSlopePoint;
                    var point3D = PolarConverter.Convert(result);
                    // The stored point is cleared and the state reset before SetSlopeDegrees, so
                    // the slope measurement ends even if the slope is rejected; the angle comes
                    // from the two points via GetSlopeAngleDegrees.
                    _firstSlopePoint = null;
                    ChangeExcavationState(ExcavationState.None);
                    SetSlopeDegrees(firstPoint.GetSlopeAngleDegrees(new World3DPoint(point3D.X, point3D.Y, point3D.Z)));
                    break;
                case ExcavationState.EnterDepth:
                    break;
                case ExcavationState.Outline:
                    // Only in Outline state do measurements reach the base class and add outline
                    // points.
                    base.HandlePolarMeasurement(result);
                    break;
            }
        }

        public void CleanSketches()
        {
            // Both the controller's Sketch and the service's active sketch are emptied.
            Sketch.Points.Clear();
            Sketch.Polygons.Clear();
            SketchService.ActiveSketch.Points.Clear();
            SketchService.ActiveSketch.Polygons.Clear();
        }

        public void UpdateExcavationBuilderWithSketchData()
        {
            // From the first polygon it takes each line's start point, plus the end point when
            // there is a single line, so a lone segment keeps both ends; a closed triangle A-B,
            // B-C, C-A gives A, B, C. Without a polygon, one lone sketch point is used.
            var points = new List<Point3D>();
            var polygon = Sketch.Polygons.FirstOrDefault();
            if (polygon != null)
            {
                var pointsFromLines = polygon.PolyLines.Select(l => l.StartPoint)
                    .Select(p => new Point3D(p.X, p.Y, p.Z)).ToList();
                points.AddRange(pointsFromLines);

                if (polygon.PolyLines.Count == 1)
                {
                    SketchPoint endPoint = polygon.PolyLines.First().EndPoint;
                    points.Add(new Point3D(endPoint.X, endPoint.Y, endPoint.Z));
                }
            }
            else if (Sketch.Points.Count == 1)
            {
                SketchPoint point = Sketch.Points.First();
                points.Add(new Point3D(point.X, point.Y, point.Z));
            }
            
            // Appended to any values already in the builder, not replacing them.
            CurrentP2PBuilder.Values.AddRange(points);
        }

        public void ChangeExcavationState(ExcavationState excavationState)
        {
            CurrentExcavationState = excavationState;
        }

        public void ResetDepth()
        {
            _bottomZ = Double.NaN;
        }

        public void ResetSlope()
        {
            _firstSlopePoint = null;
            _slope = Double.NaN;
        }
        
        public void SetDepthForPoint(World2DPoint selectedPoint, double height)
        {
            // X and Y tolerance of 5 units; the first builder point within it gives the reference
            // Z. E.g. a point at Z 10 with height 2 gives a bottom of 8, accepted only if 8 is
            // below the lowest outline Z.
            const int epsilon = 5;
            var pointZFromBuilder = CurrentP2PBuilder.Values.FirstOrDefault(p =>
                        Math.Abs(p.X - selectedPoint.X) < epsilon && Math.Abs(p.Y - selectedPoint.Y) < epsilon)
                    ?.Z ?? Double.NaN;
                // Min runs before the NaN check, so an empty builder throws from Min rather than
                // with the message below.
                var minPointZ = CurrentP2PBuilder.Values.Min(p => p.Z);
                if (!Double.IsNaN(pointZFromBuilder))
                {
                    var bottomZ = pointZFromBuilder - height;
                    DefineDepth(bottomZ, minPointZ);
                }
                else
                {
                    // No builder point lies within tolerance of the selected point.
                    throw new Exception("There is no such point in builder");
                }
        }

        public void SetSlopeDegrees(double slope)
        {
            try
            {
                // The volume serves only as a check, using the current _bottomZ, which may be NaN.
                // ApplicationException raises GroundLevelNotAchieved and leaves _slope unchanged,
                // ArgumentException leaves it unchanged with no event, and success stores the
                // slope.
                double _ = _excavationCalculator.GetVolume(GetOutlineVertices(), slope, Double.NaN, _bottomZ);
                _slope = slope;
                SlopeSuccessfullyMesured?.Invoke(this, EventArgs.Empty);
            }
            catch (ApplicationException)
            {
                GroundLevelNotAchieved?.Invoke(this, EventArgs.Empty);
            }
            catch (ArgumentException)
            {
            }
        }

        public void FinishExcavation()
        {
            var excavationBuilderValues = CurrentP2PBuilder.Values.Select(p => GetPoint3d(p)).ToArray();
            var sketch = CurrentP2PBuilder.GetData();
            var excavation = new SketchExcavation
            {
                Outline = sketch.Polygons.FirstOrDefault()
            };

            // Winding of the builder's first polygon; 0 is used when the builder yields no
            // polygon.
            var direction = sketch.Polygons.FirstOrDefault()?.GetPolygonDirection(CoordinateConverter) ?? 0;
            // 3D inner lines use the stored bottom and slope; with a NaN slope the inner points
            // sit straight below the outline.
            excavation.InnerLines3D = CreateInnerLines(_bottomZ, _slope, direction);
           
            var minZ = CurrentP2PBuilder.Values.Min(p => p.Z);
            // The 2D version uses a bottom one unit below the lowest outline point and DummySlope,
            // so it can be drawn with depth or slope unset; e.g. lowest Z 3 gives bottom 2.
            excavation.InnerLinesSketch2D = CreateInnerLines(minZ - 1, DummySlope, direction);
           
            excavation.BottomZ = _bottomZ;
            // A missing slope is stored as 90 degrees; BottomZ may remain NaN.
            excavation.SlopeAngleDegrees = double.IsNaN(_slope) ? DefaultSlopAngleDegrees : _slope;
            
            Sketch.AddUpdateExcavation(excavation);
            // Cleared last, because every step above reads the builder values.
            CurrentP2PBuilder.Clear();
        }

        protected override void DoSnapping(P2PSnappingEventArgs eventArgs)
        {
            // The same flag is passed for both snapping parameters and is set only when the point
            // is both first and last of the builder.
            var isEndpoint = eventArgs.IsFirstPointOfCurrentBuilder && eventArgs.IsLastPointOfCurrentBuilder;
            HandleP2PSketchPointForSnapping(eventArgs.PointToSnapTo, isEndpoint, isEndpoint);
        }

        private void DefineDepth(double bottomZ, double minZ)
        {
            // State returns to None whether the depth is accepted or not.
            ChangeExcavationState(ExcavationState.None); 
            // Strictly below: a bottom equal to the lowest outline Z is rejected.
            if (bottomZ < minZ)
            {
                _bottomZ = bottomZ;
                PointForDepthMeasured?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DepthNotDefined?.Invoke(this, EventArgs.Empty);
            }
        }

        private SketchPolygon CreateInnerLines(double bottomZ, double slope, EPolygonDirection direction)
        {
            // Each outline point is dropped to bottomZ. With a NaN slope these are the inner
            // points; otherwise the calculator corrects them from the outline, slope and winding.
            // innerLinePoints is indexed in step with the builder values.
            var outlinePoints = CurrentP2PBuilder.Values.Select(p => new World3DPoint(p.X, p.Y, bottomZ)).ToArray();
            var innerLinePoints = double.IsNaN(slope)
                ? outlinePoints
                : _excavationCalculator.GetCorrectedBottomPoints(
                    CurrentP2PBuilder.Values.Select(point3D => new World3DPoint(point3D.X, point3D.Y, point3D.Z)).ToArray(),
                    outlinePoints, slope, direction);
            var polygon = new SketchPolygon {IsExcavationInnerLines = true};
            var style = new SketchLineStyle {LineColor = ColorConverter.GetColorString(SketchElementColor.Black), LineThickness = 0};

             // First pass: one line from each outline point to its inner point.
             var outerPoints = CurrentP2PBuilder.Values.ToArray();
             for (var i = 0; i < outerPoints.Length; i++)
             {
                 var line = new SketchLine(new SketchPoint(outerPoints[i].X, outerPoints[i].Y, outerPoints[i].Z), new SketchPoint(innerLinePoints[i].X, innerLinePoints[i].Y, innerLinePoints[i].Z));
                 line.StartPoint.IsMeasured = true;
                 line.EndPoint.IsMeasured = true;
                 line.LineStyle = style;
                 polygon.PolyLines.Add(line);
             }
            
            // Second pass: joins inner points in order and closes the ring, e.g. with 4 points i =
            // 3 links to index 0; sketchPoints is rebuilt each time, so no two lines share point
            // objects.
            for (var i = 0; i < innerLinePoints.Length; i++)
            {
                var sketchPoints = innerLinePoints.Select(p => new SketchPoint(p.X, p.Y, p.Z)).ToArray();
                var startPointIndex = i;
                var endPointIndex = i == innerLinePoints.Length - 1 ? 0 : i + 1;
                var line = new SketchLine(sketchPoints[startPointIndex], sketchPoints[endPointIndex]);
                    line.StartPoint.IsMeasured = true;
                    line.EndPoint.IsMeasured = true;
                    line.LineStyle = style;
                    polygon.PolyLines.Add(line);
            }
            return polygon;
        }
        
        private XmlSerializableList<SketchLine> ExtractOutLine()
        {
            // Returns the builder polygon's lines only when exactly one polygon exists, otherwise
            // an empty list.
            var sketch = CurrentP2PBuilder.GetData();
            var polygonLines = new XmlSerializableList<SketchLine>();
            if (sketch.Polygons.Count == 1)
            {
                polygonLines = sketch.Polygons.First().PolyLines;
            }
            return polygonLines;
        }

        private double[][] GetOutlineVertices()
        {
            // Passed as three parallel arrays X, Y, Z in builder order.
            var outlinePoints = CurrentP2PBuilder.Values;
            var xs = outlinePoints.Select(v => v.X).ToArray();
            var ys = outlinePoints.Select(v => v.Y).ToArray();
            var zs = outlinePoints.Select(v => v.Z).ToArray();
            var vertices = new double[][] {xs, ys, zs};
            return vertices;
        }

        /// <summary>
        /// Keeps X and Y but replaces Z with the bottom height.
        /// </summary>
        private World3DPoint GetPoint3d(Point3D p) => new World3DPoint(p.X, p.Y, _bottomZ);
        #endregion
    }
}
