/*
 * Connects a sketch view to its drawing model, controller, sketch service and settings, and builds
 * the composite view model that receives the map handler and view area. SetModel must run first:
 * until then the layer, builder, font size and bounds members read null fields and throw. A host
 * can register a callback that reports screen width the sketch cannot use, read back through
 * GetUnuseableScreenWidth.
 */
using System;
using DistoAppKia.Helpers;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Android.Views;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchViewModel : ViewModelBase
    {
        protected SketchCompositeViewModel _compositeViewModel;
        protected SketchModel _sketchModel;
        
        protected DrawingSketchModel _model;

        protected ISketchController _controller;

        protected ISketchService _sketchService;

        private Func<double> _getUnuseableScreenWidthFunction;

        protected ISettingsService _settingsService;

        public SketchCompositeViewModel CompositeViewModel => _compositeViewModel;

        /// <summary>
        /// SketchLayer and LineLayer both request layer 10 from the drawing model.
        /// </summary>
        public DrawingSketchLayer SketchLayer => _model.GetLayer(10);

        public SketchModel Model => _sketchModel;

        public DrawingSketchBuilder ActiveBuilder => _controller.SketchDrawController.ActiveBuilder;

        public DrawingSketchLayer LineLayer => _model.GetLayer(10);

        public FontSizes FontSize
        {
            get
            {
                // Parsed case-insensitively from the reality_capture.font_size setting; a missing
                // or unrecognized value falls back to FontSizes.Default.
                if (!Enum.TryParse(_settingsService.GetSettingValue("reality_capture.font_size"), true,
                    out FontSizes fontSize))
                {
                    return FontSizes.Default;
                }
                return fontSize;
            }
        }

        public void SetModel(MapHandler mapHandler, DrawingSketchModel model, ISketchService sketchService,
            ISketchController controller, ISettingsService settingsService, SketchModel sketchModel,
            ViewArea viewArea)
        {
            _model = model;
            _sketchService = sketchService;
            _controller = controller;
            _sketchModel = sketchModel;
            _settingsService = settingsService;
            // Runs after _model is assigned because LineLayer reads it; the composite also
            // receives this instance.
            _compositeViewModel = new SketchCompositeViewModel(mapHandler, LineLayer, _sketchService, _controller,
                viewArea, this);
        }

        public void RestrictImageLayerBounds(int imageWidth, int imageHeight,
            bool limitWorldToImageBounds, bool disableMovementOnSmallerBounds)
        {
            _compositeViewModel.RestrictImageLayerBounds(imageWidth, imageHeight,
                limitWorldToImageBounds, disableMovementOnSmallerBounds);
        }

        public double GetUnuseableScreenWidth()
        {
            // Zero until a function is registered; registering null restores this result.
            if (_getUnuseableScreenWidthFunction == null)
            {
                return 0;
            }

            return _getUnuseableScreenWidthFunction();
        }

        public void RegisterUnuseableScreenWidthFunction(Func<double> getUnuseableScreenWidthFunction)
        {
            _getUnuseableScreenWidthFunction = getUnuseableScreenWidthFunction;
        }
    }
}
