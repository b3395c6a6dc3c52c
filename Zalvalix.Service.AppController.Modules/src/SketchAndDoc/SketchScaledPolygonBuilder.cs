/*
 * Rescales sketch geometry so a chosen line takes a newly entered length, then records that length
 * on the line. HandleMeasurement finds the line and leaves the points alone when the projected
 * length already matches. Otherwise it picks a strategy by shape: a single line is scaled about
 * its midpoint, a closed polygon goes through ScalingCalculationHelper, and an open polyline
 * shifts one whole side. For open polylines each vertex is wrapped in a VerticeInfo whose Fixed
 * flag, derived from already measured lines, decides which side moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchScaledPolygonBuilder
    {
        /// <summary>
        /// Differences below this count as equal; e.g. 3.000004 against 3.0 differs by 0.000004, so
        /// only Measurement is set.
        /// </summary>
        private const double Tolerance = 0.00001;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SketchScaledPolygonBuilder));
        private readonly ICoordinateConverter _coordinateConverter;

        public SketchScaledPolygonBuilder(ICoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;
        }

        /// <summary>
        /// Line must belong to polygon.PolyLines; every path that does not throw ends with
        /// line.Measurement set to measurement.
        /// </summary>
        public void HandleMeasurement(SketchPolygon polygon, SketchLine line, double measurement)
        {
            var index = polygon.PolyLines.IndexOf(line);
            // IndexOf gives -1 for a foreign line, which is logged and rejected before any point
            // changes.
            if (index < 0)
            {
                Logger.Warn("Invalid SketchLine. Not part of the SketchPolygon.");
                throw new ArgumentException("Invalid SketchLine. Not part of the SketchPolygon.");
            }

            if (Math.Abs(line.GetProjectedLength(_coordinateConverter) - measurement) < Tolerance)
            {
                line.Measurement = measurement;
                return;
            }

            if (polygon.IsSingleLine)
            {
                ScaleSingleLine(line, measurement);
            }
            else if (polygon.IsClosed)
            {
                // Taken before ScaleClosedPolygon runs, so AdjustAngles gets the angles as they
                // were before that call.
                var externalAngles = ScalingCalculationHelper.CalculateExternalAngles(polygon, _coordinateConverter);
                switch (ScalingCalculationHelper.ScaleClosedPolygon(polygon, index, measurement, _coordinateConverter))
                {
                    // Only these three results trigger the angle adjustment; any other result
                    // keeps what ScaleClosedPolygon produced.
                    case ESketchTransformResult.ExceedCapacity:
                    case ESketchTransformResult.FormingIntersections:
                    case ESketchTransformResult.SamePointProblem:
                        ScalingCalculationHelper.AdjustAngles(polygon, externalAngles, _coordinateConverter, index);
                        break;
                }
            }
            else
            {
                ScaleOpenPolygon(polygon, index, measurement);
            }

            line.Measurement = measurement;
        }

        /// <summary>
        /// Keeps the midpoint and sets each end measurement/2 along vNorm from it. Example:
        /// (0,0,0)-(4,0,0), vNorm (1,0,0), measurement 6 gives ends (-1,0,0) and (5,0,0).
        /// </summary>
        private void ScaleSingleLine(SketchLine line, double measurement)
        {
            var oldStartPoint = line.StartPoint;
            var oldEndPoint = line.EndPoint;

            var v = GetVector(oldStartPoint, oldEndPoint);
            var vNorm = v.GetNorm();
            var f = measurement/v.Length;

            // Computed before any write, since oldStartPoint is the same object as
            // line.StartPoint.
            var m = new SketchPoint(oldStartPoint.X + (oldEndPoint.X - oldStartPoint.X)/2, oldStartPoint.Y + (oldEndPoint.Y - oldStartPoint.Y)/2,
                oldStartPoint.Z + (oldEndPoint.Z - oldStartPoint.Z)/2);

            var newSpX = f/2*v.Length*vNorm.X;
            var newSpY = f/2*v.Length*vNorm.Y;
            var newSpZ = f/2*v.Length*vNorm.Z;

            line.StartPoint.X = m.X - newSpX;
            line.StartPoint.Y = m.Y - newSpY;
            line.StartPoint.Z = m.Z - newSpZ;

            line.EndPoint.X = m.X + newSpX;
            line.EndPoint.Y = m.Y + newSpY;
            line.EndPoint.Z = m.Z + newSpZ;
        }

        /// <summary>
        /// Returns a new point for index (lineIndex + 1) % Length, moved along vNorm so the
        /// segment's component along vNorm grows by f; inputs are untouched. Example: segment
        /// (4,0,0), vNorm (1,0,0), f 1.5 moves the end by (2,0,0).
        /// </summary>
        private SketchPoint ScaleLine(SketchPoint[] polygon, int lineIndex, int startScalingPointIndex, double f, Vector vNorm)
        {
            var oldStartPoint = polygon[startScalingPointIndex];
            var oldEndPoint = polygon[(lineIndex + 1)%polygon.Length];
            var v = GetVector(oldStartPoint, oldEndPoint);

            var producScalar = Vector.ScalarProduct(v, vNorm);
            var vAssigned = producScalar*vNorm;
            var vAssignedScaled = vAssigned.Length*f;

            // Math.Sign keeps the step pointing away from the start even when vNorm runs against
            // the segment.
            var v1Delta = (vAssignedScaled - vAssigned.Length)*vNorm*Math.Sign(producScalar);
            return new SketchPoint(oldEndPoint.X + v1Delta.X, oldEndPoint.Y + v1Delta.Y, oldEndPoint.Z + v1Delta.Z);
        }

        private Vector GetVector(SketchPoint p0, SketchPoint p1)
        {
            return new Vector(p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z);
        }

        /// <summary>
        /// Translates one side rigidly: if the vertex after the line is free, it and all later
        /// vertices move; otherwise the line's start and all earlier vertices move back.
        /// </summary>
        private void ScaleOpenPolygon(SketchPolygon polygon, int index, double measurement)
        {
            IList<VerticeInfo> mobilities = new List<VerticeInfo>();
            var fix = false;
            // A measured line fixes its start, and the carried fix flag fixes its end too;
            // unmeasured, measured, unmeasured lines give free, fixed, fixed, free.
            foreach (var polyLine in polygon.PolyLines)
            {
                var tmp = new VerticeInfo {Vertice = polyLine.StartPoint};
                if (polyLine.IsMeasured)
                {
                    tmp.Fixed = true;
                    fix = true;
                }
                else
                {
                    if (fix)
                    {
                        tmp.Fixed = true;
                        fix = false;
                    }
                }

                mobilities.Add(tmp);
            }

            // Appends the last end point so index + 1 is always valid.
            if (polygon.PolyLines.Any())
            {
                var lastLine = polygon.PolyLines.Last();
                var lastVertice = new VerticeInfo {Vertice = lastLine.EndPoint};
                if (lastLine.IsMeasured)
                {
                    lastVertice.Fixed = true;
                }

                mobilities.Add(lastVertice);
            }

            if (!mobilities[index + 1].Fixed)
            {
                var v = GetVector(mobilities[index].Vertice, mobilities[index + 1].Vertice);
                var vNorm = v.GetNorm();
                var f = measurement/v.Length;
                var newVertice = ScaleLine(mobilities.Select(i => i.GetVertice()).ToArray(), index, index, f, vNorm);

                var translation = GetVector(mobilities[index + 1].Vertice, newVertice);

                for (var i = index + 1; i < mobilities.Count; i++)
                {
                    mobilities[i].Vertice.X += translation.X;
                    mobilities[i].Vertice.Y += translation.Y;
                    mobilities[i].Vertice.Z += translation.Z;
                }
            }
            else
            {
                // Reversed direction, but ScaleLine's sign handling gives the same forward step;
                // subtracting it moves vertices index down to 0 whatever their Fixed flags.
                var v = GetVector(mobilities[index + 1].Vertice, mobilities[index].Vertice);
                var vNorm = v.GetNorm();
                var f = measurement/v.Length;
                var newVertice = ScaleLine(mobilities.Select(i => i.GetVertice()).ToArray(), index, index, f, vNorm);

                var translation = GetVector(mobilities[index + 1].Vertice, newVertice);

                for (var i = index; i >= 0; i--)
                {
                    mobilities[i].Vertice.X -= translation.X;
                    mobilities[i].Vertice.Y -= translation.Y;
                    mobilities[i].Vertice.Z -= translation.Z;
                }
            }

            // Vertices are the lines' StartPoint objects, already moved; this also pulls each
            // EndPoint onto the next vertex.
            for (var i = 0; i < polygon.PolyLines.Count; i++)
            {
                polygon.PolyLines[i].StartPoint.X = mobilities[i].Vertice.X;
                polygon.PolyLines[i].StartPoint.Y = mobilities[i].Vertice.Y;
                polygon.PolyLines[i].StartPoint.Z = mobilities[i].Vertice.Z;
                polygon.PolyLines[i].EndPoint.X = mobilities[i + 1].Vertice.X;
                polygon.PolyLines[i].EndPoint.Y = mobilities[i + 1].Vertice.Y;
                polygon.PolyLines[i].EndPoint.Z = mobilities[i + 1].Vertice.Z;
            }
        }
    }

    /// <summary>
    /// Pairs a vertex with the Fixed flag that ScaleOpenPolygon uses to choose the moving side.
    /// </summary>
    internal class VerticeInfo
    {
        private readonly IList<Vector> _mobility;
        private bool _fixed;
        private SketchPoint _vertice;

        public VerticeInfo()
        {
            _mobility = new List<Vector>();
        }

        public SketchPoint GetVertice()
        {
            return _vertice;
        }

        public SketchPoint Vertice
        {
            get { return _vertice; }
            set { _vertice = value; }
        }

        public IList<Vector> Mobility
        {
            get { return _mobility; }
        }

        public bool Fixed
        {
            get { return _fixed; }
            set { _fixed = value; }
        }
    }
}
