/*
 * Pair of picture points. The parameterless constructor leaves both points null, while the other
 * constructor stores the instances it is given, not copies.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class PictureLine
    {
        private PicturePoint _startPoint;
        private PicturePoint _endPoint;

        /// <summary>
        /// Both points stay null until they are assigned.
        /// </summary>
        public PictureLine()
        {
        }

        public PictureLine(PicturePoint startPoint, PicturePoint endPoint)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        public PicturePoint StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }
        public PicturePoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }
    }
}
