/*
 * Holds an axis-aligned rectangle given by left, right, bottom and top, plus a zoom value, a
 * zoom-to-fit flag and a last orientation. The parameterless constructor and SetToDefaultValues
 * give a 20 by 20 square centred on the origin. Invaliate sets all four bounds to NaN, which
 * IsValid then reports as unusable. Update copies another area's bounds, flag and orientation but
 * leaves Zoom unchanged.
 */
using Zalvalix.Core.DistoMath.Spatial;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class ViewArea 
    {
        const string Format = "left={0}, right={1}, bottom={2}, top={3}";

        private const double DefaultLeft = -10.0;
        private const double DefaultRight = 10.0;
        private const double DefaultBottom = -10.0;
        private const double DefaultTop = 10.0;

        double _left;
        double _right;
        double _bottom;
        double _top;
        /// <summary>
        /// Neither constructor sets this, so it stays 0 until Zoom is assigned.
        /// </summary>
        double _zoom;
        bool _zoomToFitRequired;
        int _lastOrientation;

        public double Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public double Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public double Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        public double Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public double Width
        {
            get
            {
                return Right - Left;
            }
        }

        public double Height
        {
            get
            {
                return Top - Bottom;
            }
        }

        public bool ZoomToFitRequired
        {
            get { return _zoomToFitRequired; }
            set { _zoomToFitRequired = value; }
        }

        public int LastOrientation
        {
            get { return _lastOrientation; }
            set { _lastOrientation = value; }
        }

        public bool IsValid
        {
            get
            {
                // Returns false if any bound is NaN or if width or height is not positive. For
                // example, left 5 with right 5 gives width 0, so the area is invalid.
                return !double.IsNaN(_left) && !double.IsNaN(_right) && !double.IsNaN(_top) && !double.IsNaN(_bottom) &&
                       !(Width <= 0) && !(Height <= 0);
            }

        }

        public double Zoom
        {
            get
            {
                return _zoom;
            }

            set
            {
                _zoom = value;
            }
        }

        /// <summary>
        /// Bounds are stored unchecked, so passing a left greater than right gives a negative Width
        /// and IsValid returns false.
        /// </summary>
        public ViewArea(double left, double right, double bottom, double top)
        {
            _left = left;
            _right = right;
            _bottom = bottom;
            _top = top;
        }

        public ViewArea()
        {
            SetToDefaultValues();
        }
        public void SetToDefaultValues()
        {
            _left = DefaultLeft;
            _right = DefaultRight;
            _bottom = DefaultBottom;
            _top = DefaultTop;
        }
        public void Invaliate()
        {
            _left = double.NaN;
            _right = double.NaN;
            _bottom = double.NaN;
            _top = double.NaN;
        }

        public void Update(ViewArea area)
        {
            _left = area.Left;
            _right = area._right;
            _bottom = area.Bottom;
            _top = area.Top;
            _zoomToFitRequired = area.ZoomToFitRequired;
            _lastOrientation = area.LastOrientation;
        }

        public bool IsInside(double x, double y)
        {
            // Edges count as inside. With NaN bounds every comparison fails, so an invalidated
            // area contains no point.
            return (x >= _left && x <= _right && y >= _bottom && y <= _top);
        }

        public override string ToString()
        {					
			// Only the four bounds are printed, in left, right, bottom, top order.
			return string.Format(Format, new object[]
				{
					_left,
					_right,					
					_bottom,
					_top,
				});
        }
    }
}
