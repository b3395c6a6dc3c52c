/*
 * Mutable holder for a 3D sketch: points, secure points, polygons, grid lines and origin-cross
 * lines, each list replaceable through its setter. GetBoundingBox builds a Box3D from polygon line
 * endpoints and free points, and adds secure points only on request. Grid and origin-cross lines
 * never affect the bounds.
 */
using Zalvalix.Core.DistoMath;
using System.Collections.Generic;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry
{
    public class Sketch3D
    {
        /// <summary>
        /// Set only by the constructor; it has no setter, unlike the lists.
        /// </summary>
        private SketchType _sketchType;
        private IList<SketchLine> _originCross;
        private IList<SketchLine> _grid;
        private IList<SketchPoint> _points;
        private IList<SketchPoint> _securePoints;
        private IList<SketchPolygon> _polygons;

        public Sketch3D(SketchType sketchType)
        {
            _sketchType = sketchType;
            _points = new List<SketchPoint>();
            _securePoints = new List<SketchPoint>();
            _polygons = new List<SketchPolygon>();
            _grid = new List<SketchLine>();
            // A capacity of 3 fits the three axis lines AddOrigin appends; it is not a size limit.
            _originCross = new List<SketchLine>(3);
        }

        public IList<SketchPoint> Points
        {
            get => _points; 
            set => _points = value;
        }

        public IList<SketchPoint> SecurePoints
        {
            get => _securePoints; 
            set => _securePoints = value;
        }

        public IList<SketchPolygon> Polygons
        {
            get => _polygons; 
            set => _polygons = value;
        }

        public IList<SketchLine> Grid
        {
            get => _grid;
            set => _grid = value;
        }

        public IList<SketchLine> OriginCross
        {
            get => _originCross;
            set => _originCross = value;
        }

        public SketchType SketchType => _sketchType;

        /// <summary>
        /// Appends three segments of length 1 centered on the origin, one per axis from -0.5 to
        /// 0.5. It does not check for existing lines, so a second call appends duplicates.
        /// </summary>
        public void AddOrigin()
        {
            OriginCross.Add(new SketchLine(
                new SketchPoint() { X = -0.5, Y = 0, Z = 0 },
                new SketchPoint() { X = 0.5, Y = 0, Z = 0 }));
            OriginCross.Add(new SketchLine(
                new SketchPoint() { X = 0, Y = -0.5, Z = 0 },
                new SketchPoint() { X = 0, Y = 0.5, Z = 0 }));
            OriginCross.Add(new SketchLine(
                new SketchPoint() { X = 0, Y = 0, Z = -0.5 },
                new SketchPoint() { X = 0, Y = 0, Z = 0.5 }));
        }

        public Box3D GetBoundingBox(bool addSecurePoints = false)
        {
            Box3D bounds = new Box3D();

            // Only line endpoints are added, so a polygon without lines contributes nothing.
            foreach (SketchPolygon poly in _polygons)
            {
                foreach (SketchLine line in poly.PolyLines)
                {
                    bounds.AddLine(line.StartPoint, line.EndPoint);
                }
            }

            foreach (SketchPoint item in _points)
            {
                bounds.AddPoint(item);
            }

            // Secure points are left out by default, so the default box covers only polygons and
            // free points.
            if (addSecurePoints)
            {
                foreach (SketchPoint item in _securePoints)
                {
                    bounds.AddPoint(item);
                }
            }

            return bounds;
        }
    }
}
