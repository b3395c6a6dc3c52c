using System;

namespace Zalvalix.Core.DistoMath.Spatial
{
    /// <summary>
    /// Axis aligned bounding box in the plane. A new box is empty and grows with every point
    /// added; an empty box reports 0 for its limits and size.
    /// </summary>
    public class Box2D
    {
        private bool _isEmpty = true;

        #region Properties

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }

        /// <summary>
        /// Extent along the X-axis
        /// </summary>
        public double Width => MaxX - MinX;

        /// <summary>
        /// Extent along the Y-axis
        /// </summary>
        public double Height => MaxY - MinY;

        /// <summary>
        /// True until the first point is added
        /// </summary>
        public bool IsEmpty => _isEmpty;

        /// <summary>
        /// True when the box extends along at least one axis
        /// </summary>
        public bool HasDimension => Width > 0 || Height > 0;

        public Point2D Center => new Point2D((MinX + MaxX) / 2, (MinY + MaxY) / 2);

        #endregion

        #region Methods

        /// <summary>
        /// Grows the box so it contains the point
        /// </summary>
        public void AddPoint(Point2D point)
        {
            if (_isEmpty)
            {
                MinX = MaxX = point.X;
                MinY = MaxY = point.Y;
                _isEmpty = false;
                return;
            }
            MinX = Math.Min(MinX, point.X);
            MinY = Math.Min(MinY, point.Y);
            MaxX = Math.Max(MaxX, point.X);
            MaxY = Math.Max(MaxY, point.Y);
        }

        public Box2D Clone()
        {
            return (Box2D)MemberwiseClone();
        }

        /// <summary>
        /// New box grown by paddingX on the left and right and by paddingY at top and bottom
        /// </summary>
        public Box2D GetBoxWithPadding(double paddingX, double paddingY)
        {
            Box2D box = new Box2D();
            box.AddPoint(new Point2D(MinX - paddingX, MinY - paddingY));
            box.AddPoint(new Point2D(MaxX + paddingX, MaxY + paddingY));
            return box;
        }

        #endregion

        #region Static

        /// <summary>
        /// Box from the origin to (width, height)
        /// </summary>
        public static Box2D Create(double width, double height)
        {
            Box2D box = new Box2D();
            box.AddPoint(new Point2D(0, 0));
            box.AddPoint(new Point2D(width, height));
            return box;
        }

        #endregion
    }
}
