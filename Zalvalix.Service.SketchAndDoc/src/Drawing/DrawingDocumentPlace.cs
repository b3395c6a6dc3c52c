/*
 * Places a document marker in drawing space, either floating at a fixed point or attached to a
 * sketch line. When attached, it also keeps an inside/outside sign that depends on the polygon's
 * winding direction. The first constructor builds the marker from a stored DocumentPlace. The
 * second builds an empty placeholder with its own line. SetLinePosition and SetFloatingPosition
 * move it later, and Detach turns it back into a floating marker.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingDocumentPlace : DrawingElement
    {
        #region ( Fields )
        private readonly int _placeIndex;
        private readonly int _polygonIndex;
        private readonly DocumentPlace _place;
        private World2DPoint _position;
        private DrawingSketchLine _line;
        private EPolygonDirection _direction;
        private int _sign;
        private PlacePositionType _type;
        #endregion

        #region ( Constructor )
        public DrawingDocumentPlace(DocumentPlace place, int placeIndex, int polygonIndex, DrawingSketchLine line, EPolygonDirection direction)
        {
            _place = place;
            _placeIndex = placeIndex;
            _polygonIndex = polygonIndex;
            _direction = direction;
            _type = place.Type;
            // Must run after _type and _direction are assigned, because the sign is derived from
            // both.
            SetSign();

            // A floating place keeps _line null even when a line was passed in.
            if (!_place.IsAttachedToLine)
            {
                _position = new World2DPoint(place.Position.X, place.Position.Y);
            }
            else
            {
                _line = line;
                // PositionOnLine is a fraction scaled by the projected length. For example, 0.25
                // on a line of length 8 passes a distance of 2 measured from the start point.
                var factor = _place.PositionOnLine;
                var startPoint = line.StartPoint.Position;
                var endPoint = line.EndPoint.Position;
                _position = LineCalculationHelper.GetPointOnLineRadius(startPoint, endPoint, factor * line.ProjectedLength);
            }

            NestedElements = new ElementCollection();
            Id = GetPlaceId();
        }

        /// <summary>
        /// Placeholder with no DocumentPlace: Place stays null, and Type and Direction keep their
        /// default enum values. A polygon index of -1 leaves the poly prefix out of the Id.
        /// </summary>
        public DrawingDocumentPlace(int placeIndex, ICoordinateConverter coordinateConverter)
        {
            _placeIndex = placeIndex;
            _polygonIndex = -1;
            _position = new World2DPoint();
            _line = new DrawingSketchLine(_placeIndex, coordinateConverter);
            NestedElements = new ElementCollection();
            Id = GetPlaceId();
        }

        #endregion

        #region ( Methods )

        public void SetFloatingPosition(World2DPoint position)
        {
            _position = position;
            Detach();
        }

        /// <summary>
        /// The caller supplies the already computed position and sign; the type is then re-derived
        /// from the sign.
        /// </summary>
        public void SetLinePosition(DrawingSketchLine line, EPolygonDirection direction, World2DPoint position, int sign)
        {
            _line = line;
            _direction = direction;
            _position = position;
            SetSign(sign);
        }

        /// <summary>
        /// The raw sign is stored as given, and only the local copy is flipped for
        /// counter-clockwise polygons before choosing the type. For example, sign 1 with
        /// CounterClockwise gives Outside. Any sign other than 1 after the flip, including 0,
        /// yields Outside.
        /// </summary>
        private void SetSign(int sign)
        {
            _sign = sign;
            if (Direction == EPolygonDirection.CounterClockwise) sign *= -1;
            _type = sign == 1 ? PlacePositionType.Inside : PlacePositionType.Outside;
        }

        /// <summary>
        /// Inside maps to 1, Outside to -1, and any other type to 0. The result is then negated for
        /// counter-clockwise polygons, so Inside on a counter-clockwise polygon gives -1.
        /// </summary>
        private void SetSign()
        {
            _sign = 0;
            if (_type == PlacePositionType.Inside)
                _sign = 1;
            else if (_type == PlacePositionType.Outside)
                _sign = -1;
            if (Direction == EPolygonDirection.CounterClockwise) _sign *= -1;
        }

        public void Detach()
        {
            _type = PlacePositionType.Floating;
            _line = null;
            _sign = 0;
        }

        /// <summary>
        /// Polygon 2, place 5 gives "poly2_place_5"; a negative polygon index gives "place_5".
        /// </summary>
        private string GetPlaceId()
        {
            var polygonPart = "";
            if (PolygonIndex >= 0)
            {
                polygonPart = $"poly{PolygonIndex}_";
            }

            return $"{polygonPart}place_{_placeIndex}";
        }
        #endregion

        #region ( Properties )
        public PlacePositionType Type
        {
            get { return _type; }
        }

        public int Sign
        {
            get { return _sign; }
        }

        public DocumentPlace Place
        {
            get { return _place; }
        }

        public World2DPoint Position
        {
            get { return _position; }
        }

        public DrawingSketchLine Line
        {
            get { return _line; }
        }

        public EPolygonDirection Direction
        {
            get { return _direction; }
        }

        public int PolygonIndex
        {
            get { return _polygonIndex; }
        }
        #endregion
    }
}
