/*
 * A point in a picture, given by X, Y, picture index, view point and snapping type, along with a
 * list of matching points. Only the matching list is created in the constructor; every other
 * member keeps its type's default until set. ScenePoint, SceneArea, lines, markers and labels all
 * build on this type.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class PicturePoint
    {
        private XmlSerializableList<MatchingPoint> _matchingPoint;
        private SnappingType _snappingType;
        private double _x;
        private double _y;
        private int _pictureIndex;
        private StereoViewPoint _viewPoint;

        public PicturePoint()
        {
            // The list is created so that code adding matches never meets null on a new point.
            _matchingPoint = new XmlSerializableList<MatchingPoint>();
        }

        public XmlSerializableList<MatchingPoint> MatchingPoints
        {
            get { return _matchingPoint; }
            set { _matchingPoint = value; }
        }
        public SnappingType SnappingType
        {
            get { return _snappingType; }
            set { _snappingType = value; }
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public int PictureIndex
        {
            get { return _pictureIndex; }
            set { _pictureIndex = value; }
        }

        public StereoViewPoint ViewPoint
        {
            get { return _viewPoint; }
            set { _viewPoint = value; }
        }

        /// <summary>
        /// Text for logs and debugging; the matching points are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PicturePoint X={0}, Y={1}, PictureIndex={2}, ViewPoint={3}, SnappingType={4}", X, Y, PictureIndex, ViewPoint, SnappingType);
        }
    }
}
