/*
 * Holds the shared state of cameras that send their matrices to a composite through an
 * ICommandExecutor. Size and position changes only set the projection or view dirty flag; in
 * OrthogonalCameraModel, UpdateCamera later reads those flags and sends commands, so nothing
 * reaches the executor until it runs.
 */
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public abstract class CameraModel
    {
        protected int CompositeId;
        protected bool CameraProjectionChanged;
        protected bool CameraViewChanged;
        protected readonly ICommandExecutor Executor;
        /// <summary>
        /// Window width and height as given to OnSizeChanged; both stay 0 until that call, so zoom
        /// and projection math that divides by them needs a size first.
        /// </summary>
        protected double WindowsSizeX;
        protected double WindowsSizeY;
        protected World3DPoint Position = new World3DPoint(0, 0, 0);

        /// <summary>
        /// Returns the same Position object, since callers can assign its X and Y; writes through
        /// it move the camera without setting CameraViewChanged.
        /// </summary>
        public World3DPoint CenterPosition => Position;

        protected CameraModel(ICommandExecutor executor, int compositeId)
        {
            Executor = executor;
            CompositeId = compositeId;
            CameraProjectionChanged = false;
            CameraViewChanged = false;
        }

        public void UpdateCompositeId(int compositeId)
        {
            CompositeId = compositeId;
        }

        public void OnSizeChanged(int width, int height)
        {
            WindowsSizeX = width;
            WindowsSizeY = height;
            CameraProjectionChanged = true;
        }

        public virtual void SetPosition(double x, double y)
        {
            Position.X = x;
            Position.Y = y;
            CameraViewChanged = true;
        }

        public virtual World2DPoint GetWorldCenterPosition()
        {
            return new World2DPoint(CenterPosition.X, CenterPosition.Y);
        }

        public virtual void HandleRotate(double delta)
        {

        }

        public virtual void HandleTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
        {
        }

        public virtual void SetBoundingBox(Box3D boundingBox)
        {
        }

        public abstract void UpdateCamera();
        public abstract void HandleMoveEvent(double deltaX, double deltaY);
        public abstract void HandleZoom(float zoomFactor, double worldX, double worldY);
        public abstract World2DPoint GetPositionAtScreenPosition(World2DPoint position);
    }
}
