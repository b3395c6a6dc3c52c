/*
 * Lets the user place a matching point for conflicting points between stereo frames. The
 * activation arguments decide which conflict controller handles the request: unresolved matches or
 * points in unmeasurable areas. The fixed point image, the matching point image and the epipolar
 * line overlay are drawn from that controller's state. Controller events redraw the matching side
 * as the frame or position changes. HandleConflict submits the placed point, and GenerateResponse
 * packages the results under the request's query id.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using System;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageMatchingPointModel : PageModel
    {
        private readonly StereoService _service;
        private readonly DrawingMatchingPointModel _drawingModel;
        /// <summary>
        /// Replaced on every activation, so bindings and drawings always refer to the controller
        /// from the latest request.
        /// </summary>
        private IConflictController _controller;
        private readonly ISettingsService _settingsService;
        private Guid _querryId;
        private bool _isInCheckMode;
        private bool _shouldShowOnboardings;
        private bool _isEditEnabled;

        public StereoService Service => _service;

        public DrawingMatchingPointModel DrawingModel => _drawingModel;

        public IConflictController Controller => _controller;

        public Guid QuerryId => _querryId;

        public bool IsLastConflict => _controller.IsLastConflict;

        public bool EditEnabled => _isEditEnabled;

        public bool HasMultipleFrames => _controller.HasMultipleFrames;

        public bool AreOnboardingsEnabled {
            get => _settingsService.GetSettingBoolValue("onboarding.reality_capture.matching_point");
            set => _settingsService.SetSettingValue("onboarding.reality_capture.matching_point", value);
        }

        public bool ShouldShowOnboardings {
            get => _shouldShowOnboardings;
            set => _shouldShowOnboardings = value;
        }

        /// <summary>
        /// Exact type match; a subclass of UnmeasurableAreaPointController would not count.
        /// </summary>
        public bool IsPointInUnmeasurableAreaConflict => _controller.GetType() == typeof(UnmeasurableAreaPointController);

        public PageMatchingPointModel(StereoService service, ISettingsService settingsService)
        {
            _service = service;
            _drawingModel = new DrawingMatchingPointModel();
            _settingsService = settingsService;
            _shouldShowOnboardings = false;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Both argument kinds set the same fields; editing and onboardings are enabled only
            // outside check mode.
            if (args is MatchPointArgs matchPointArgs)
            {
                _querryId = matchPointArgs.QueryId;
                _isInCheckMode = matchPointArgs.CheckMode;
                _isEditEnabled = !matchPointArgs.CheckMode;
                _shouldShowOnboardings = !matchPointArgs.CheckMode;
                _controller = new UnresolvedPointController(_service, matchPointArgs.Conflicts);
            }
            else  if(args is PointInUnmeasurableAreaArgs unmeasurablePointArgs)
            {
                _querryId = unmeasurablePointArgs.QueryId;
                _isInCheckMode = unmeasurablePointArgs.CheckMode;
                _isEditEnabled = !unmeasurablePointArgs.CheckMode;
                _shouldShowOnboardings = !unmeasurablePointArgs.CheckMode;
                _controller = new UnmeasurableAreaPointController(unmeasurablePointArgs.Conflicts);
            }
            else
            {
                // Thrown before any binding is made, so nothing needs releasing.
                throw new ArgumentException("Invalid activation args");
            }

            // Drawings are built before events are bound, so the first redraw does not wait for a
            // controller event.
            UpdateEpipolarLine();
            UpdateMatchingPointImage();
            UpdateFixedPointImage();
            SetupBinding();
        }

        private void SetupBinding()
        {
            Controller.ImageIndexChanged += OnImageIndexChanged;
            Controller.PositionChanged += OnPositionChanged;
        }

        /// <summary>
        /// Unbinds from the current controller before base deactivation; this relies on OnActivate
        /// having set a controller.
        /// </summary>
        public override void OnDeactivate(Type newModule, Type newPage)
        {
            ReleaseBinding();
            base.OnDeactivate(newModule, newPage);
        }

        /// <summary>
        /// Converts the placed drawing position to a picture point on the controller's current
        /// frame and matched view, without snapping, then reports whether every conflict is now
        /// resolved.
        /// </summary>
        public bool HandleConflict()
        {
            Controller.Done(GetMatchingPoint());
            return _controller.AllConflictsSolved;
        }

        /// <summary>
        /// Unmeasurable-area conflicts always return their resolved list, even in check mode.
        /// </summary>
        public MatchingPointResponseArgs GenerateResponse()
        {
            //in check mode we don't need to return resolved conflicts, so return an empty list
            if (_isInCheckMode && !IsPointInUnmeasurableAreaConflict)
                return new MatchingPointResponseArgs(_querryId, new System.Collections.Generic.List<HandledConflict>());

            return new MatchingPointResponseArgs(_querryId, _controller.ResolvedConflicts);
        }

        public void Next()
        {
            _controller.NextFrame();
        }

        private void ReleaseBinding()
        {
            Controller.ImageIndexChanged -= OnImageIndexChanged;
            Controller.PositionChanged -= OnPositionChanged;
        }

        private void OnPositionChanged(object sender, EventArgs e)
        {
            UpdateEpipolarLine();
        }

        private void UpdateEpipolarLine()
        {
            // Redraws the fixed point, the matched point, the epipolar line ends and the
            // intersections together so the overlay stays consistent.
            _drawingModel.Update(_controller.FixedPoint, _controller.MatchedPoint,_controller.EpiPolarLineStartPoint,  Controller.EpiPolarLineEndPoint, _controller.Intersections);
        }

        /// <summary>
        /// Draws from the primary tile cache as it is; this method does not cache anything into it
        /// first.
        /// </summary>
        private void UpdateFixedPointImage()
        {
            Logger.Info("Updating fixed point image");
            _drawingModel.FixedPointImage.Update(
                _service.DatasetReady,
                Service.Info.ImageWidth,
                Service.Info.ImageHeight,
                (int)EDistoImageTileCache.Primary);
        }

        private PicturePoint GetMatchingPoint()
        {
            return CoordinateConverter.Convert(_drawingModel.MatchingDrawingLayer.MatchingPosition,
                _controller.FrameIndex, _controller.MatchedViewPoint, SnappingType.No);
        }

        private void UpdateMatchingPointImage()
        {
            Logger.Info("Updating matching point image");
            // The matched frame goes into the temporary cache so the primary cache, which holds
            // the fixed image, is left untouched.
            Service.CachePreviewImage(_controller.FrameIndex, _controller.MatchedViewPoint, EDistoImageTileCache.TemporaryImageData);
            _drawingModel.MatchingPointImage.Update(
                _service.DatasetReady,
                Service.Info.ImageWidth,
                Service.Info.ImageHeight,
                1);
        }

        /// <summary>
        /// A frame change needs both a new image and a new line, since the line depends on the
        /// frame.
        /// </summary>
        private void OnImageIndexChanged(object sender, EventArgs e)
        {
            UpdateMatchingPointImage();
            UpdateEpipolarLine();
        }
    }
}
