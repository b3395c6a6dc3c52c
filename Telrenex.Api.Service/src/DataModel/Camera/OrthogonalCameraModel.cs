/*
 * Drives a top-down 2D camera: the view is a pure translation to the center and the projection an
 * orthographic box of window size times zoom, where zoom is world units per window unit, so a
 * larger zoom shows more. Pan and zoom calls change the center and zoom, optionally clamped to a
 * world rectangle, and only set dirty flags; UpdateCamera later sends the view and projection
 * commands. With LimitWorldAtCenter the clamping rectangle is the world grown by half the visible
 * size, so the center can reach each edge.
 */
using System;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class OrthogonalCameraModel : CameraModel
    {
        private const double HeightOffset = 200.0;
        private const double FarPlane = 1000.0;
        /// <summary>
        /// Passed to MakeOrthogonal as n and f, so f - n is 2000 and the projection's z scale is
        /// -0.001.
        /// </summary>
        private const double NearPlane = -1000.0;
        /// <summary>
        /// World units per window unit; dividing by a zoom factor above 1 zooms in.
        /// </summary>
        private double _zoom;
        /// <summary>
        /// Effective clamping rectangle, equal to _worldDimensionUnmodified or, when
        /// _limitWorldAtCenter is on, grown by half the visible extent; it is recomputed after zoom
        /// or world changes.
        /// </summary>
        private ViewArea _worldDimension;
        private ViewArea _worldDimensionUnmodified;
        private bool _limitWorldAtCenter;
        private bool _limitWorld;
        private EViewAreaFitMode _fitMode;

        /// <summary>
        /// With limits on and a view wider or taller than the world, true stops movement on that
        /// axis; false lets the view move while still covering the whole world.
        /// </summary>
        public bool DisableMovementOnSmallerWorld { get; set; }

        public double Zoom => _zoom;

        public OrthogonalCameraModel(ICommandExecutor executor, int compositeId, ViewArea worldDimension) : base(executor, compositeId)
        {
            _zoom = 1.0;

            _worldDimensionUnmodified = worldDimension;
            _worldDimension = GetWorldDimension(_zoom);
        }

        public bool LimitWorldAtCenter
        {
            get
            {
                return _limitWorldAtCenter;
            }
            set
            {
                _limitWorldAtCenter = value;
                // Recomputes the limit first, then runs a factor-1 zoom and a zero move so the
                // current zoom and center are clamped under the new rule and both dirty flags are
                // set.
                _worldDimension = GetWorldDimension(_zoom);
                HandleZoom(1f, 0, 0);
                HandleMoveEvent(0, 0);
            }
        }

        public bool LimitWorld
        {
            get
            {
                return _limitWorld;
            }
            set
            {
                // Setting this does not re-clamp; the rule first applies on the next zoom or move.
                _limitWorld = value;
            }
        }

        public override void UpdateCamera()
        {
            if (CameraViewChanged || CameraProjectionChanged)
            {
                CommitCamera();
            }
        }

        public override void HandleMoveEvent(double deltaX, double deltaY)
        {
            // Deltas are scaled by zoom: a delta of 10 at zoom 2 moves the center 20 world units,
            // in the same direction as the delta.
            if (_limitWorld || _limitWorldAtCenter)
            {
                LimitMovement(deltaX, deltaY);
            }
            else
            {
                CenterPosition.X += deltaX * _zoom;
                CenterPosition.Y += deltaY * _zoom;
            }
            CameraViewChanged = true;
        }

        public override void HandleZoom(float zoomFactor, double worldX, double worldY)
        {
            // Zoom changes leave the center where it is; with limits off, zoom 1 and factor 2 give
            // 0.5, which halves the visible width.
            if (_limitWorld || _limitWorldAtCenter)
            {
                LimitZoom(zoomFactor);
            }
            else
            {
                _zoom /= zoomFactor;
            }

            if (_limitWorld)
            {
                LimitWorldIfRequired();
            }

            // In center-limit mode the clamping rectangle depends on zoom, so it has to be
            // recomputed after every zoom change.
            _worldDimension = GetWorldDimension(_zoom);
            CameraProjectionChanged = true;
        }

        /// <summary>
        /// Clips the visible box edge by edge to the clamping rectangle and, if any edge was cut,
        /// refits the camera to the clipped box; for example world 0..1000 and visible -100..500
        /// give 0..500, so the center moves to 250 and zoom is refit to that width.
        /// </summary>
        private void LimitWorldIfRequired()
        {
            var viewAreaChanged = false;
            var newViewArea = new ViewArea();
            var viewArea = GetWorldDimension();
            var boundingBox = GetWorldBoundingBox();

            if (boundingBox.Left < viewArea.Left)
            {
                newViewArea.Left = viewArea.Left;
                viewAreaChanged = true;
            }
            else
            {
                newViewArea.Left = boundingBox.Left;
            }

            if (boundingBox.Bottom < viewArea.Bottom)
            {
                newViewArea.Bottom = viewArea.Bottom;
                viewAreaChanged = true;
            }
            else
            {
                newViewArea.Bottom = boundingBox.Bottom;
            }

            if (boundingBox.Top > viewArea.Top)
            {
                newViewArea.Top = viewArea.Top;
                viewAreaChanged = true;
            }
            else
            {
                newViewArea.Top = boundingBox.Top;
            }

            if (boundingBox.Right > viewArea.Right)
            {
                newViewArea.Right = viewArea.Right;
                viewAreaChanged = true;
            }
            else
            {
                newViewArea.Right = boundingBox.Right;
            }

            if (viewAreaChanged)
            {
                SetDisplayBoundingBox(newViewArea, _fitMode);
            }
        }

        /// <summary>
        /// Sets zoom with no limit check and without moving the center.
        /// </summary>
        public void SetZoom(double zoom)
        {
            _zoom = zoom;
            _worldDimension = GetWorldDimension(_zoom);
            CameraProjectionChanged = true;
        }

        /// <summary>
        /// Centers on the area and takes the zoom from GetZoomLimit; area 0..1600 by 0..600 in an
        /// 800x600 window gives center (800, 300) and zoom 1 with FillScreen, which shows the full
        /// height, or zoom 2 otherwise, which shows the full width.
        /// </summary>
        public void SetDisplayBoundingBox(ViewArea area, EViewAreaFitMode fitMode)
        {
            // Stored before GetZoomLimit below, which reads it, and kept for later zoom clamping.
            _fitMode = fitMode;
            var w = area.Right - area.Left;
            var h = area.Top - area.Bottom;
            var x = area.Left + w / 2;
            var y = area.Bottom + h / 2;

            SetPosition(x, y);
            _zoom = GetZoomLimit(w, h);
            _worldDimension = GetWorldDimension(_zoom);

            CameraProjectionChanged = true;
        }

        /// <summary>
        /// Zoom 2, a window of 800x600 and center (0, 0) give -800..800 by -600..600.
        /// </summary>
        public ViewArea GetWorldBoundingBox()
        {
            var boundingWidth = _zoom * WindowsSizeX;
            var boundingHeight = _zoom * WindowsSizeY;

            return new ViewArea(
                CenterPosition.X - boundingWidth / 2,
                CenterPosition.X + boundingWidth / 2,
                CenterPosition.Y - boundingHeight / 2,
                CenterPosition.Y + boundingHeight / 2
            );
        }

        /// <summary>
        /// Clamps a requested center so the visible box stays within 0..Width and 0..Height of the
        /// clamping rectangle, and centers an axis where the world is smaller than the view; Width
        /// 1000, visible width 400 and x 900 give 800.
        /// </summary>
        public void LimitPosition(double xPos, double yPos)
        {
            var boundingBox = GetWorldBoundingBox();
            var cameraXPos = xPos;
            var cameraYPos = yPos;

            if (_worldDimension.Width >= boundingBox.Width)
            {
                cameraXPos = Math.Min(cameraXPos, _worldDimension.Width - boundingBox.Width / 2);
                cameraXPos = Math.Max(boundingBox.Width / 2, cameraXPos);
            }
            else
            {
                cameraXPos = _worldDimension.Width / 2;
            }

            if (_worldDimension.Height >= boundingBox.Height)
            {
                cameraYPos = Math.Min(cameraYPos, _worldDimension.Height - boundingBox.Height / 2);
                cameraYPos = Math.Max(boundingBox.Height / 2, cameraYPos);
            }
            else
            {
                cameraYPos = _worldDimension.Height / 2;
            }

            base.SetPosition(cameraXPos, cameraYPos);
        }

        public bool CanPan
        {
            get
            {
                var boundingBox = GetWorldBoundingBox();
                return boundingBox.Height <= _worldDimension.Height && boundingBox.Width <= _worldDimension.Width;
            }
        }

        public ViewArea WorldDimension => _worldDimension;

        /// <summary>
        /// An axis is clamped only when the box at the current center already crosses 0 or the far
        /// edge; otherwise the requested coordinate is kept as given.
        /// </summary>
        public void LimitPan(double xPos, double yPos)
        {
            var boundingBox = GetWorldBoundingBox();
            var cameraXPos = xPos;
            var cameraYPos = yPos;

            if (boundingBox.Left < 0.0 || boundingBox.Right > _worldDimension.Width)
            {
                cameraXPos = Math.Min(cameraXPos, _worldDimension.Width - boundingBox.Width / 2);
                cameraXPos = Math.Max(boundingBox.Width / 2, cameraXPos);
            }

            if (boundingBox.Bottom < 0.0 || boundingBox.Top > _worldDimension.Height)
            {
                cameraYPos = Math.Min(cameraYPos, _worldDimension.Height - boundingBox.Height / 2);
                cameraYPos = Math.Max(boundingBox.Height / 2, cameraYPos);
            }

            base.SetPosition(cameraXPos, cameraYPos);
        }

        /// <summary>
        /// Neither re-clamps the camera nor sets a dirty flag.
        /// </summary>
        public void SetWorldDimension(ViewArea worldDimension)
        {
            _worldDimensionUnmodified = worldDimension;
            _worldDimension = GetWorldDimension(_zoom);
        }

        private ViewArea GetWorldDimension()
        {
            return _limitWorldAtCenter ? CalculateCenterWorldLimit(_zoom) : _worldDimensionUnmodified;
        }

        private ViewArea GetWorldDimension(double zoom)
        {
            return _limitWorldAtCenter ? CalculateCenterWorldLimit(zoom) : _worldDimensionUnmodified;
        }

        /// <summary>
        /// Lets the visible box hang half outside on each side; world 0..1000, window width 800 and
        /// zoom 1 give -400..1400.
        /// </summary>
        private ViewArea CalculateCenterWorldLimit(double zoom)
        {
            var left = _worldDimensionUnmodified.Left - (zoom * WindowsSizeX) / 2;
            var right = _worldDimensionUnmodified.Right + (zoom * WindowsSizeX) / 2;

            var top = _worldDimensionUnmodified.Top + (zoom * WindowsSizeY) / 2;
            var bottom = _worldDimensionUnmodified.Bottom - (zoom * WindowsSizeY) / 2;

            return new ViewArea(left, right, bottom, top);
        }

        /// <summary>
        /// Screen coordinates count from the visible box's left-bottom corner with y upward; zoom
        /// 2, center (0, 0), an 800x600 window and screen (100, 50) give world (-600, -500).
        /// </summary>
        public override World2DPoint GetPositionAtScreenPosition(World2DPoint position)
        {
            var boundingBox = GetWorldBoundingBox();

            return new World2DPoint
            {
                X = boundingBox.Left + position.X * _zoom,
                Y = boundingBox.Bottom + position.Y * _zoom
            };
        }

        /// <summary>
        /// Caps only zooming out, using the clamping rectangle at zoom 1, so zooming in has no
        /// floor; a zoomFactor of 0 makes newZoom infinite, so zoom lands on the cap.
        /// </summary>
        private void LimitZoom(float zoomFactor)
        {
            var worldDimension = GetWorldDimension(1.0);
            var zoomLimit = GetZoomLimit(worldDimension.Width, worldDimension.Height);
            var newZoom = _zoom / zoomFactor;
            if (newZoom < zoomLimit)
            {
                _zoom = newZoom;
            }
            else
            {
                _zoom = zoomLimit;
            }
        }

        /// <summary>
        /// Zoom at which width and height just fit the window on each axis; 2000x1000 in 800x600
        /// gives 2.5 and about 1.67, and FillScreen takes the smaller so the view is covered, other
        /// modes the larger so everything shows; a zero window size divides by zero.
        /// </summary>
        private double GetZoomLimit(double width, double height)
        {
            var zoomLimitX = width / WindowsSizeX;
            var zoomLimitY = height / WindowsSizeY;

            return _fitMode == EViewAreaFitMode.FillScreen
                ? Math.Min(zoomLimitX, zoomLimitY)
                : Math.Max(zoomLimitX, zoomLimitY);
        }

        /// <summary>
        /// Moves the center by the scaled delta on each axis, but snaps the edge that would cross
        /// the clamping rectangle; world 0..1000, box 200..600 and delta -300 at zoom 1 put the box
        /// at 0..400.
        /// </summary>
        private void LimitMovement(double deltaX, double deltaY)
        {
            var neededBoundingBox = GetWorldBoundingBox();
            if (neededBoundingBox.Width > _worldDimension.Width)
            {
                if (!DisableMovementOnSmallerWorld)
                {
                    // Both checks test the box after the move, which must still reach past the
                    // world's edges; box -200..1400 over world 0..1000 with delta 300 fails the
                    // left check, and the box snaps to 0..1600.
                    var canMoveLeft = _worldDimension.Left - deltaX * _zoom > neededBoundingBox.Left;
                    var canMoveRight = neededBoundingBox.Right > _worldDimension.Right - deltaX * _zoom;
                    if (canMoveLeft && canMoveRight)
                    {
                        CenterPosition.X += deltaX * _zoom;
                    }
                    else if (!canMoveLeft && canMoveRight)
                    {
                        CenterPosition.X += _worldDimension.Left - neededBoundingBox.Left;
                    }
                    else if (canMoveLeft && !canMoveRight)
                    {
                        CenterPosition.X += _worldDimension.Right - neededBoundingBox.Right;
                    }
                }
            }
            else if (neededBoundingBox.Left + deltaX * _zoom < _worldDimension.Left)
            {
                CenterPosition.X += _worldDimension.Left - neededBoundingBox.Left;
            }
            else if (neededBoundingBox.Right + deltaX * _zoom > _worldDimension.Right)
            {
                CenterPosition.X += _worldDimension.Right - neededBoundingBox.Right;
            }
            else
            {
                CenterPosition.X += deltaX * _zoom;
            }

            if (neededBoundingBox.Height > _worldDimension.Height)
            {
                if (!DisableMovementOnSmallerWorld)
                {
                    var canMoveDown = _worldDimension.Bottom - deltaY * _zoom > neededBoundingBox.Bottom;
                    var canMoveUp = _worldDimension.Top - deltaY * _zoom < neededBoundingBox.Top;
                    if (canMoveDown && canMoveUp)
                    {
                        CenterPosition.Y += deltaY * _zoom;
                    }
                    else if (!canMoveDown && canMoveUp)
                    {
                        CenterPosition.Y += _worldDimension.Bottom - neededBoundingBox.Bottom;
                    }
                    else if (canMoveDown && !canMoveUp)
                    {
                        CenterPosition.Y += _worldDimension.Top - neededBoundingBox.Top;
                    }
                }
            }
            else
            {
                if (neededBoundingBox.Bottom + deltaY * _zoom < _worldDimension.Bottom)
                {
                    CenterPosition.Y += _worldDimension.Bottom - neededBoundingBox.Bottom;
                }
                else if (neededBoundingBox.Top + deltaY * _zoom > _worldDimension.Top)
                {
                    CenterPosition.Y += _worldDimension.Top - neededBoundingBox.Top;
                }
                else
                {
                    CenterPosition.Y += deltaY * _zoom;
                }
            }
        }

        /// <summary>
        /// The view is sent before the projection, and each flag is cleared only after its command
        /// has gone to the executor.
        /// </summary>
        private void CommitCamera()
        {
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
            // Translation-only, column-major view: the last four entries shift by the negated
            // center and by -HeightOffset, so no rotation is applied.
            var setCameraViewMatrixCmd = new CmdSetCameraViewMatrix
            {
                CameraViewMatrix = new CameraViewMatrix
                {
                    View = new[]
                    {
                        1.0, 0, 0, 0,
                        0, 1.0, 0, 0,
                        0, 0, 1.0f, 0,
                        -CenterPosition.X, -CenterPosition.Y, -HeightOffset, 1
                    }
                }
            };
            Executor.ExecuteCompositeCommand(setCameraViewMatrixCmd, CompositeId, false);
        }

        private void SetCameraProjection()
        {
            // Symmetric box around the center that is scaled by zoom below; 800x600 at zoom 2
            // gives l -800, r 800, b -600, t 600.
            double l = -WindowsSizeX / 2;
            double r = WindowsSizeX / 2;
            double t = WindowsSizeY / 2;
            double b = -WindowsSizeY / 2;

            var projMatrix = CameraMatrix.MakeOrthogonal(l * _zoom, r * _zoom, b * _zoom, t * _zoom,
                NearPlane, FarPlane);

            var setCameraProjectionMatrixCmd = new CmdSetCameraProjectionMatrix
            {
                CameraViewMatrix = new CameraProjection
                {
                    Projection = projMatrix
                }
            };

            Executor.ExecuteCompositeCommand(setCameraProjectionMatrixCmd, CompositeId, false);
        }
    }
}
