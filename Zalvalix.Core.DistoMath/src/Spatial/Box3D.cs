using System;

namespace Zalvalix.Core.DistoMath.Spatial
{
    /// <summary>
    /// Axis aligned bounding box in space: Width along X, Depth along Y, Height along Z. A new box
    /// is empty and grows with every point added; an empty box reports 0 for its limits and size.
    /// </summary>
    public class Box3D
    {
        /// <summary>
        /// Edge length of the DefaultBox cube
        /// </summary>
        private const double DefaultSize = 10.0;

        private bool _isEmpty = true;

        #region Properties

        private double MinX { get; set; }

        private double MinY { get; set; }

        public double MinZ { get; private set; }

        private double MaxX { get; set; }

        private double MaxY { get; set; }

        private double MaxZ { get; set; }

        /// <summary>
        /// Extent along the X-axis
        /// </summary>
        public double Width => MaxX - MinX;

        /// <summary>
        /// Extent along the Y-axis
        /// </summary>
        public double Depth => MaxY - MinY;

        /// <summary>
        /// Extent along the Z-axis
        /// </summary>
        public double Height => MaxZ - MinZ;

        /// <summary>
        /// True until the first point is added
        /// </summary>
        public bool IsEmpty => _isEmpty;

        /// <summary>
        /// True when the box extends along at least one axis
        /// </summary>
        public bool HasDimension => Width > 0 || Depth > 0 || Height > 0;

        /// <summary>
        /// Position of the center, as a vector from the origin
        /// </summary>
        public Vector Center => new Vector((MinX + MaxX) / 2, (MinY + MaxY) / 2, (MinZ + MaxZ) / 2);

        /// <summary>
        /// Distance from the center to the corners: half the diagonal
        /// </summary>
        public double MaxCenterDistance => Math.Sqrt(Width * Width + Depth * Depth + Height * Height) / 2;

        #endregion

        #region Methods

        /// <summary>
        /// Grows the box so it contains the point
        /// </summary>
        public void AddPoint(IPoint3D point)
        {
            if (_isEmpty)
            {
                MinX = MaxX = point.X;
                MinY = MaxY = point.Y;
                MinZ = MaxZ = point.Z;
                _isEmpty = false;
                return;
            }
            MinX = Math.Min(MinX, point.X);
            MinY = Math.Min(MinY, point.Y);
            MinZ = Math.Min(MinZ, point.Z);
            MaxX = Math.Max(MaxX, point.X);
            MaxY = Math.Max(MaxY, point.Y);
            MaxZ = Math.Max(MaxZ, point.Z);
        }

        /// <summary>
        /// Grows the box so it contains both ends of the line
        /// </summary>
        public void AddLine(IPoint3D startPoint, IPoint3D endPoint)
        {
            AddPoint(startPoint);
            AddPoint(endPoint);
        }

        /// <summary>
        /// New box grown by padding on every side along every axis
        /// </summary>
        public Box3D GetBoxWithPadding(double padding)
        {
            Box3D box = new Box3D();
            box.AddPoint(new Point3D(MinX - padding, MinY - padding, MinZ - padding));
            box.AddPoint(new Point3D(MaxX + padding, MaxY + padding, MaxZ + padding));
            return box;
        }

        #endregion

        #region Static

        /// <summary>
        /// Box from the origin to (width, depth, height)
        /// </summary>
        public static Box3D Create(double width, double depth, double height)
        {
            Box3D box = new Box3D();
            box.AddPoint(new Point3D(0, 0, 0));
            box.AddPoint(new Point3D(width, depth, height));
            return box;
        }

        /// <summary>
        /// Box used when there is nothing to frame: a cube of 10 from the origin
        /// </summary>
        public static Box3D DefaultBox => Create(DefaultSize, DefaultSize, DefaultSize);

        #endregion
    }
}
