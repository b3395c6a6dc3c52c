/*
 * Holder of four scene points named for the left, right, top and bottom image borders; each
 * property is a plain get and set with no checks, and any side left unset reads as null.
 */
using Zalvalix.Service.RealityCapture.Drawing;

namespace Zalvalix.Service.RealityCapture
{
    public class SceneLineImageIntersections
    {
        private DrawingScenePoint _leftIntersection;
        private DrawingScenePoint _rightIntersection;
        private DrawingScenePoint _topIntersection;
        private DrawingScenePoint _bottomIntersection;

        public DrawingScenePoint LeftIntersection
        {
            get { return _leftIntersection; }
            set { _leftIntersection = value; }
        }

        public DrawingScenePoint RightIntersection
        {
            get { return _rightIntersection; }
            set { _rightIntersection = value; }
        }

        public DrawingScenePoint TopIntersection
        {
            get { return _topIntersection; }
            set { _topIntersection = value; }
        }

        public DrawingScenePoint BottomIntersection
        {
            get { return _bottomIntersection; }
            set { _bottomIntersection = value; }
        }
    }
}
