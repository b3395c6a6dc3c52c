/*
 * Orbits a perspective camera around a centre point and sends its pose to the renderer as
 * composite commands. The pose is held as a distance _z plus pitch and yaw angles. Input handlers
 * and SetPerspective only change those values and raise the CameraViewChanged or
 * CameraProjectionChanged flags. Nothing is sent until UpdateCamera runs, and SetBoundingBox calls
 * it itself. CommitCamera then issues a look-at command and a projection-matrix command, clearing
 * each flag after its command is executed.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class PerspectiveCameraModel : CameraModel
    {
        private const double BelnoDexLimitation = 0.0001;
        private const double ZFactor = 4;
        private const double MinPitch = 0.0001;
        /// <summary>
        /// This is 0.0001 below pi/2. With MinPitch it keeps the camera off the Z axis, where the
        /// view direction would be parallel to the +Z up vector. It also keeps the camera above the
        /// centre's height.
        /// </summary>
        private const double MaxPitch = 1.5706963267948966;
        private const double NearPlane = 0.001;
        private const double FarPlane = 20000.000;

        private readonly double _fov;
        private readonly double _rotationSpeed;
        /// <summary>
        /// Camera distance from the centre. It stays 0 until SetBoundingBox, so until then the
        /// camera sits on the point it looks at.
        /// </summary>
        private double _z;
        /// <summary>
        /// Pitch is the angle from +Z in radians, where 0 looks straight down. Yaw is the heading
        /// around Z, as SetCameraView uses them.
        /// </summary>
        double _pitch;
        double _yaw;

        private static readonly World3DPoint ZVector = new World3DPoint(0, 0, 1);
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PerspectiveCameraModel));

        public PerspectiveCameraModel(ICommandExecutor executor, int compositeId) : base(executor, compositeId)
        {
            _fov = UnitConverter.GradToRad(45.0);
            _rotationSpeed = 0.005;
            CenterPosition.X = 0;
            CenterPosition.Y = 0;
            CenterPosition.Z = 0;
            SetPerspective(PerspectiveFactory.GetPerspective(EPredefinedPerspectives.Home));
        }


        /// <summary>
        /// Only the orientation changes, so the view is flagged and the projection flag is cleared.
        /// Preset pitches are stored as given, not passed through GetValidPitch, and reach the
        /// renderer on the next UpdateCamera.
        /// </summary>
        public void SetPerspective(CameraPerspective perspective)
        {
            _pitch = perspective.Pitch;
            _yaw = perspective.Yaw;
            CameraProjectionChanged = false;
            CameraViewChanged = true;
        }

        public override void HandleMoveEvent(double deltaX, double deltaY)
        {
            Logger.Info($"On two finger drag dX={deltaX}, dY={deltaY}");
            // Each unit of drag turns 0.005 rad, so deltaX = 100 adds 0.5 rad of yaw. A positive
            // deltaY lowers pitch here, the opposite sign of HandleTwoFingerDrag.
            _pitch = GetValidPitch(Angle.NormalRelative(_pitch - deltaY * _rotationSpeed));
            _yaw = Angle.NormalAbsolute(_yaw + deltaX * _rotationSpeed);
            CameraViewChanged = true;
        }

        /// <summary>
        /// Clamps to [MinPitch, MaxPitch]. For example, -0.2 becomes 0.0001 and 2.0 becomes
        /// 1.5706963...
        /// </summary>
        private double GetValidPitch(double desiredValue)
        {
            double maxRightRotation = Math.Max(MinPitch, desiredValue);
            return Math.Min(MaxPitch, maxRightRotation);
        }

        public override void SetBoundingBox(Box3D boundingBox)
        {
            CenterPosition.X = boundingBox.Center.X;
            CenterPosition.Y = boundingBox.Center.Y;
            CenterPosition.Z = boundingBox.Center.Z;
            // MaxCenterDistance 50 puts the camera 200 units out. Above 5000, the centre lies
            // beyond FarPlane.
            _z = boundingBox.MaxCenterDistance * ZFactor;
            CameraProjectionChanged = true;
            CameraViewChanged = true;
            // Unlike the input handlers, this commits at once and sends both the view and the
            // projection.
            UpdateCamera();
        }

        public override void HandleRotate(double delta)
        {
            // Adds delta to yaw directly, with no _rotationSpeed factor.
            _yaw = Angle.NormalAbsolute(_yaw + delta);
            CameraViewChanged = true;
        }

        public override void HandleTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
        {
            Logger.Info($"On two finger drag dX={deltaX}, dY={deltaY}");
            // Pitch is normalised and then clamped to the same range that HandleMoveEvent keeps.
            _pitch = GetValidPitch(Angle.NormalRelative(_pitch + deltaY * _rotationSpeed));
            CameraViewChanged = true;
        }

        public override void HandleZoom(float zoomFactor, double worldX, double worldY)
        {
            // A factor of 2 halves _z and moves the camera twice as close. Factors below 1 move it
            // away.
            _z /= zoomFactor;
            CameraProjectionChanged = true;
            CameraViewChanged = true;
        }

        public override void UpdateCamera()
        {
            // When neither flag is set, no command is sent, so repeated calls without changes cost
            // nothing.
            if (CameraViewChanged || CameraProjectionChanged)
            {
                CommitCamera();
            }
        }

        public override World2DPoint GetWorldCenterPosition()
        {
            return new World2DPoint(CenterPosition.X, CenterPosition.Y);
        }

        /// <summary>
        /// Shifts the given point by the camera's horizontal offset from the centre, using the same
        /// X/Y terms as SetCameraView. No screen projection is involved.
        /// </summary>
        public override World2DPoint GetPositionAtScreenPosition(World2DPoint position)
        {
            var targetPos = new World2DPoint
            {
                X = Math.Sin(_pitch) * Math.Cos(_yaw) * _z + position.X,
                Y = Math.Sin(_pitch) * Math.Sin(_yaw) * _z + position.Y
            };
            return targetPos;
        }

        private void CommitCamera()
        {
            // The view is sent before the projection, and each flag is reset only after its
            // command has been executed.
            if (CameraViewChanged)
            {
                SetCameraView();
                CameraViewChanged = false;
            }

            if (CameraProjectionChanged)
            {
                SetCameraProjection();
                CameraProjectionChanged = false;
            }
        }

        private void SetCameraView()
        {
            // Converts spherical to Cartesian coordinates around the centre. For example, pitch
            // pi/4, yaw 0, _z 200 and centre at the origin give (141.4, 0, 141.4).
            var cPos = new World3DPoint();
            cPos.X = Math.Sin(_pitch) * Math.Cos(_yaw) * _z + CenterPosition.X;
            cPos.Y = Math.Sin(_pitch) * Math.Sin(_yaw) * _z + CenterPosition.Y;
            cPos.Z = Math.Cos(_pitch) * _z + CenterPosition.Z;

            // Up is always +Z and the target is always CenterPosition.
            var cmd = new CmdSetCameraLookAt
            {
                CameraLookAt = new CameraLookAt
                {
                    Position = cPos,
                    Up = ZVector,
                    Target = CenterPosition
                }
            };
            Executor.ExecuteCompositeCommand(cmd, CompositeId, false);
        }

        private void SetCameraProjection()
        {
            // The aspect ratio widens the frustum sideways; a ratio of 1.5 makes right 1.5 times
            // top.
            var aspectRatio = WindowsSizeX / WindowsSizeY;

            // This is the frustum's half-height at the near plane, taken from half the field of
            // view. The frustum is symmetric about the view axis.
            var top = NearPlane * Math.Tan(_fov / 2);
            var right = top * aspectRatio;

            var matrix = CameraMatrix.MakePerspective(-right, right, -top, top, NearPlane, FarPlane);

            var cmd = new CmdSetCameraProjectionMatrix
            {
                CameraViewMatrix = new CameraProjection
                {
                    Projection = matrix
                }
            };
            Executor.ExecuteCompositeCommand(cmd, CompositeId, false);
        }
    }
}
