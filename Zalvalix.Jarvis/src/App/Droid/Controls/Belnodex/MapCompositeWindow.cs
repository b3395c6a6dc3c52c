/*
 * A composite window that shows a 2D map through a camera and sends commands to the service
 * singleton under this window's Id. Configure serialises commands to JSON and sends them in order:
 * no projection, antialiasing off, a map layer, then a map geometry. Scroll, zoom, render and
 * resize are handed to Camera, which is updated after each move or zoom. The two distance helpers
 * turn on-screen millimetres into pixels or world units using the display's horizontal DPI.
 */
using AndroidX.Core.Content;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using Android.App;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class MapCompositeWindow : CompositeWindow
    {
        /// <summary>
        /// SearchRadiusInMm and MapLayerId are available to derived classes. The geometry id is
        /// derived as MapLayerId + 1, which is 4, so it never equals the layer id.
        /// </summary>
        protected const int SearchRadiusInMm = 2;
        protected const int MapLayerId = 3;
        private const int MapGeometryId = MapLayerId + 1;
        /// <summary>
        /// Divides DPI to get pixels per millimetre.
        /// </summary>
        private const double MmPerInch = 25.4;

        public MapCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor) : base(compositeId, position, width, height, executor)
        {
            // The default camera is orthogonal and starts on a view area built from the ranges 0
            // to 2800 and 0 to 1600.
            Camera = new OrthogonalCameraModel(executor, compositeId, new ViewArea(0, 2.8 * 1000, 0, 1.6 * 1000));
        }

        public MapCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor, CameraModel camera) : base(compositeId, position, width, height, executor)
        {
            Camera = camera;
        }

        public override void Configure()
        {

            CreateMap();
        }

        /// <summary>
        /// The commands run in source order against Id: projection, render options, map layer, map
        /// geometry.
        /// </summary>
        private void CreateMap()
        {
            string setProjectionJson = new CmdSetProjection
            {
                SetProjection = new Telrenex.Api.Service.DataModel.Camera.SetProjection
                {
                    Projection = "NONE"
                }
            }.ToJson();

            TelrenexService.Instance.Execute(Id, setProjectionJson);

            // Switch of the opengl antialiasing option always (only for android)
            var disableAaJson = new CmdSetRenderOptions
            {
                SetRenderOptions = new AntialiasingOption()
                {
                    Enabled = false
                }
            }.ToJson();

            TelrenexService.Instance.Execute(Id, disableAaJson);

            //// Create map layer
            Layer mapLayer = CommandHelper.CreateMapLayer(MapLayerId);
            TelrenexService.Instance.Execute(Id, mapLayer);

            //// Create map geometry
            Layer mapGeometry = CommandHelper.CreateMapGeometry(MapGeometryId);
            TelrenexService.Instance.Execute(Id, mapGeometry);
        }

        public override void OnScroll(World2DPoint screenPos, World2DPoint toPosition)
        {
            // Only the target position is passed to the camera; screenPos is not used.
            Camera.HandleMoveEvent(toPosition.X, toPosition.Y);
            Camera.UpdateCamera();
        }

        public override World2DPoint GetWorldCenter(World2DPoint screenPos)
        {
            // Returns a copy of the camera centre whatever screen point is given.
            return new World2DPoint(Camera.CenterPosition.X, Camera.CenterPosition.Y);
        }

        public override void OnZoomEvent(World2DPoint screenPos, float delta)
        {
            // Zoom is anchored on the world point under the finger, so the screen position is
            // converted to map coordinates before HandleZoom runs.
            var mapCoordinate = Camera.GetPositionAtScreenPosition(screenPos);
            Camera.HandleZoom(delta, mapCoordinate.X, mapCoordinate.Y);
            Camera.UpdateCamera();
        }

        public override void Render()
        {
            Camera.UpdateCamera();
        }

        public override void OnSizeChanged(int width, int height)
        {
            Camera.OnSizeChanged(width, height);
        }

        /// <summary>
        /// Parameters come in blue, green, red order and are assigned to the matching properties.
        /// </summary>
        protected void SetClearColor(double blue, double green, double red)
        {
            var cmd = new SetClearColorConfigure
            {
                Configure = new ClearColorConfigure
                {
                    Blue = blue,
                    Green = green,
                    Red = red
                }
            };

            TelrenexService.Instance.Execute(Id, cmd.ToJson());
        }

        /// <summary>
        /// The result is scaled by the full display width in pixels, not by this window's width.
        /// Example: Xdpi 400, display 1000 px wide, 2 mm gives 400 / 25.4 ≈ 15.75 px/mm, which is
        /// 31.5 px, or 0.0315 of the display width; with a world width of 2800 that is about 88.2
        /// world units. The cast throws InvalidCastException if Camera is a CameraModel that is not
        /// orthogonal.
        /// </summary>
        public double GetInWorldDistance(double distanceInMm)
        {
            var screenWidth = Application.Context.Resources.DisplayMetrics.WidthPixels;
            var viewPos = ((OrthogonalCameraModel)Camera);
            var worldWidth = viewPos.GetWorldBoundingBox().Width;
            var distanceToWidthScreen = ((Application.Context.Resources.DisplayMetrics.Xdpi / MmPerInch) * distanceInMm) / screenWidth;

            return worldWidth * distanceToWidthScreen;
        }

        /// <summary>
        /// Example: 2 mm at 320 dpi gives 320 / 25.4 × 2 ≈ 25.2 px.
        /// </summary>
        protected double GetPixelDistance(int distanceInMm)
        {
            return (Application.Context.Resources.DisplayMetrics.Xdpi / MmPerInch) * distanceInMm;
        }
    }
}
