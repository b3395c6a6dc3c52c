/*
 * Collects measured points as Cartesian Point3D values and lets subclasses turn them into a
 * Sketch. A polar measurement enters through CheckForSnappingAndAddMeasurement and is converted by
 * the PolarToCartesianConverter. It is then either stored or, when snapping is enabled and an
 * existing point lies within 0.05 of it, reported through a callback instead. Subclasses read the
 * stored list through Values in GetData and GetCurrentlyAvailableMeasurement. Undo drops the last
 * point and steps the converter back, while Clear empties the list without touching the converter.
 */
namespace Zalvalix.Service.P2P
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Core.DistoMath;

    using DataModel.ApplicationManagement.Module.SketchAndDoc;
    using DataModel.Common.DistoFileModel;

    using Zalvatia.Framework.Logging;

    using Utilities.Geometry.CoordinateConverters;

    using Utils;
    using Utils.Calculations;

    public abstract class P2PBuilder
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(P2PBuilder));
        /// <summary>
        /// Largest distance, as returned by ICoordinateConverter.CalculateDistance, at which a
        /// measured point matches an existing one; the comparison is inclusive.
        /// </summary>
        private const double P2PSnapDistance = 0.05;
        private readonly PolarToCartesianConverter _converter;
        private readonly ICoordinateConverter _coordinateConverter;
        private List<Point3D> _values;
        private readonly bool _p2pSnappingEnabled;

        public abstract MeasurementFunction CurrentFunction { get; }

        public abstract Sketch GetData();

        public abstract MeasurementFunction GetCurrentlyAvailableMeasurement();

        protected P2PBuilder(PolarToCartesianConverter converter, ICoordinateConverter coordinateConverter, bool p2pSnappingEnabled)
        {
            _p2pSnappingEnabled = p2pSnappingEnabled;
            _converter = converter;
            _coordinateConverter = coordinateConverter;
            _values = new List<Point3D>();
        }

        protected PolarToCartesianConverter Converter
        {
            get
            {
                return _converter;
            }
        }

        /// <summary>
        /// The ordered points of the current shape. The setter replaces the list outright, so later
        /// adds, undos and clears act on whatever list was assigned.
        /// </summary>
        public List<Point3D> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// Adds 3D point only for test purposes
        /// </summary>
        /// <param name="point"></param>
        public void AddPoint(SketchPoint point)
        {
            var new3DPoint = new Point3D(point.X, point.Y, point.Z);
            _values.Add(new3DPoint);
        }

        /// <summary>
        /// Converts the measurement, looks for a snap target, then either hands the choice to the
        /// callback or appends the point. When a snap target is found, nothing is appended here, so
        /// the count checked by the distance log below stays unchanged.
        /// </summary>
        public void CheckForSnappingAndAddMeasurement(MeasurePolarResult measurement, List<Point3D> sketchPoints, Action<P2PSnappingEventArgs> onSnappingPossible)
        {
            var point3D = _converter.Convert(measurement);
            var convertedMeasurement = new SketchPoint(point3D.X, point3D.Y, point3D.Z);
            var isFirstPoint = false;
            var isLastPoint = false;
            SketchPoint snappedPoint = null;

            if (_p2pSnappingEnabled)
            {
                // A snapping failure is logged with the candidate count and whether any candidate
                // is null, and the point is then stored as if no snap target existed.
                try
                {
                    snappedPoint = FindPointToSnapTo(sketchPoints, convertedMeasurement, out isFirstPoint, out isLastPoint);
                }

                catch (Exception ex)
                {
                    Logger.Error(string.Format("Can't snap, something went wrong. Candidates size: {0}. Contains null point: {1}",sketchPoints?.Count, sketchPoints?.Any(point3D1 => point3D1 == null)), ex);
                }
            }

            if (snappedPoint != null)
            {
                //notify gui user can snap if he wants
                onSnappingPossible?.Invoke(new P2PSnappingEventArgs(convertedMeasurement, snappedPoint, isFirstPoint, isLastPoint));
            }
            else
            {
                _values.Add(point3D);
            }

            //debug distances
            if (_values.Count >= 2)
            {
                // Logs the step between the two newest stored points. A difference of (3, 4, 12)
                // gives slope 13, horizontal 5 and vertical 12.
                Point3D measured = _values[_values.Count - 1];
                Point3D last = _values[_values.Count-2];
                var diffX = measured.X - last.X;
                var diffY = measured.Y - last.Y;
                var diffZ = measured.Z - last.Z;
                var diffSlopeDistance = Math.Sqrt(diffX * diffX + diffY * diffY + diffZ * diffZ);
                var diffHorizontalDistance = Math.Sqrt(diffX * diffX + diffY * diffY);
                var diffVerticalDistance = diffZ;
                Logger.Info(string.Format("P2P Builder: slopeDistance={0}, horizontalDistance={1}, verticalDistance={2}", diffSlopeDistance, diffHorizontalDistance, diffVerticalDistance));
            }
            
        }
        
        public void Clear()
        {
            _values.Clear();
        }

        public void Undo()
        {
            // The converter is stepped back together with the list. On an empty list neither is
            // changed.
            if (_values.Count > 0)
            {
                _values.RemoveAt(_values.Count - 1);
                _converter.Undo();
            }
        }

        /// <summary>
        /// Tries to find a point to snap the converted measurement to
        /// </summary>
        /// <param name="points">points to search for</param>
        /// <param name="measuredPoint">the measured point to snap</param>
        /// <param name="isFirstPointOfCurrentBuilder">true if the p2p range is first in the current builder</param>
        /// <param name="isLastPointOfCurrentBuilder">true if the p2p range is last in the curren builder</param>
        /// <returns>returns the closest snap point or null if snapping is not possible</returns>
        private SketchPoint FindPointToSnapTo(List<Point3D> points, SketchPoint measuredPoint, out bool isFirstPointOfCurrentBuilder, out bool isLastPointOfCurrentBuilder)
        {
            // Points of the current builder are searched first, in stored order, and the first one
            // within range is returned.
            isFirstPointOfCurrentBuilder = false;
            isLastPointOfCurrentBuilder = false;

            //comparing to current measuring builder should be always first as its more likely we are measuring in the same builder
            if (_values != null && _values.Count > 0)
            {
                for (int i = 0; i < _values.Count; i++)
                {
                    var point3D = _values[i];
                    var sketchPoint = new SketchPoint(point3D.X, point3D.Y, point3D.Z);
                    double distance = _coordinateConverter.CalculateDistance(measuredPoint, sketchPoint);
                    if (distance <= P2PSnapDistance)
                    {
                        // A single stored point counts as first but not last. With three stored
                        // points, index 0 is first, index 2 is last and index 1 is neither.
                        isFirstPointOfCurrentBuilder = i == 0;
                        isLastPointOfCurrentBuilder = (i > 0) && (i == _values.Count - 1);
                        return sketchPoint;
                    }
                }
            }

            if (points != null && points.Count > 0)
            {
                // Outside candidates are checked only when no own point matched, and a match here
                // leaves both flags false.
                foreach (Point3D point3D in points)
                {
                    var sketchPoint = new SketchPoint(point3D.X, point3D.Y, point3D.Z);
                    double distance = _coordinateConverter.CalculateDistance(measuredPoint, sketchPoint);
                    if (distance <= P2PSnapDistance)
                    {
                        return sketchPoint;
                    }
                }
            }

            // No point within range, so the caller stores the measurement normally.
            return null;
        }
    }
}
