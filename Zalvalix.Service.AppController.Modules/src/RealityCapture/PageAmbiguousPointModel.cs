/*
 * Drives the page where the user resolves ambiguous points, one conflict at a time. Activation
 * requires AmbiguousPointArgs: it keeps the query id, builds a fresh controller over the conflicts
 * and draws the current one. The UI selects the first or second candidate, then HandleConflict
 * calls the controller's Done and redraws while conflicts remain. Once all are solved,
 * GenerateResponse packages the resolved conflicts under the same query id. Onboarding visibility
 * is a page-local flag, while the enabled setting is read from and written to the settings
 * service.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageAmbiguousPointModel : PageModel
    {
        private readonly StereoService _service;
        private readonly DrawingAmbiguousPointModel _drawingModel;
        /// <summary>
        /// Replaced on each activation and null until the first one, so HandleConflict,
        /// GenerateResponse and the point-selection methods need a prior activation.
        /// </summary>
        private AmbiguousPointController _controller;
        private readonly ISettingsService _settingsService;
        private Guid _querryId;
        private bool _shouldShowOnboardings;

        public StereoService Service => _service;
        public DrawingAmbiguousPointModel DrawingModel => _drawingModel;
        public AmbiguousPointController Controller => _controller;
        public Guid QuerryId => _querryId;
        
        public bool AreOnboardingsEnabled
        {
            // Backed directly by the settings service under the matching-point onboarding key, so
            // every read and write goes through settings.
            get => _settingsService.GetSettingBoolValue(
                "onboarding.reality_capture.matching_point");
            set => _settingsService.SetSettingValue(
                "onboarding.reality_capture.matching_point", 
                value);
        }

        public bool ShouldShowOnboardings
        {
            get => _shouldShowOnboardings;
            set => _shouldShowOnboardings = value;
        }

        public PageAmbiguousPointModel(StereoService service, ISettingsService settingsService)
        {
            _service = service;
            _drawingModel = new DrawingAmbiguousPointModel();
            _settingsService = settingsService;
            _shouldShowOnboardings = false;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            var ambiguousPointArgs = args as AmbiguousPointArgs;

            if (ambiguousPointArgs != null)
            {
                _shouldShowOnboardings = false;
                _querryId = ambiguousPointArgs.QueryId;
                _controller = new AmbiguousPointController(ambiguousPointArgs.Conflicts);
                UpdateLayers();
            }
            else
            {
                // Any other args type, including null, is rejected.
                throw new ArgumentException("Invalid activation args");
            }
        }

        /// <summary>
        /// Returns true once no conflicts remain; the layers are redrawn only when another conflict
        /// is still to be shown.
        /// </summary>
        public bool HandleConflict()
        {
            Controller.Done();
            if (!_controller.AllConflictsSolved)
            {
                UpdateLayers();
            }
            return _controller.AllConflictsSolved;
        }

        public MatchingPointResponseArgs GenerateResponse()
        {
            return new
                MatchingPointResponseArgs(_querryId, _controller.ResolvedConflicts);
        }

        public void UseFirstPoint()
        {
            _controller.SelectedAmbiguousPointSolution = EAmbiguousPointSolution.FirstSolution;
        }

        public void UseSecondPoint()
        {
            _controller.SelectedAmbiguousPointSolution = EAmbiguousPointSolution.SecondSolution;
        }

        private void UpdateFirstAmbiguousPointImage()
        {
             Logger.Info("Updating first point image");
                // First caches the first candidate's preview from its frame and view point into
                // the FirstAmbiguousPoint tile cache. The image layer is then pointed at that same
                // cache id, with the dataset's image size.
                this.Service.CachePreviewImage(_controller.FirstConflictFrameIndex, _controller.FirstViewPoint, 
                global::Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.EDistoImageTileCache.FirstAmbiguousPoint);

             _drawingModel.FirstAmbiguousPointImage.Update(
                _service.DatasetReady, this.Service.Info.ImageWidth, this.Service.Info.ImageHeight, 
                    (int) global::Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.EDistoImageTileCache.FirstAmbiguousPoint);
           
        }

        private void UpdateSecondAmbiguousPointImage()
        {
            Logger.Info("Updating second point image");
             this.Service.CachePreviewImage(_controller.SecondConflictFrameIndex, _controller.SecondViewPoint,
                global::Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.EDistoImageTileCache.SecondAmbiguousPoint);

                _drawingModel.SecondAmbiguousPointImage.Update(
                    _service.DatasetReady, this.Service.Info.ImageWidth, this.Service.Info.ImageHeight,                     
                (int) global::Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.EDistoImageTileCache.SecondAmbiguousPoint
                );
           
        }

        /// <summary>
        /// The drawing model gets both candidate points before the two images are refreshed from
        /// the controller's current conflict.
        /// </summary>
        private void UpdateLayers()
        {
            _drawingModel.Update(_controller.FirstPoint, _controller.SecondPoint);
            UpdateFirstAmbiguousPointImage();
            UpdateSecondAmbiguousPointImage();
        }
    }
}
