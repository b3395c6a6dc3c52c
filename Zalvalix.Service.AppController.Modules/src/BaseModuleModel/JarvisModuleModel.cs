/*
 * Base module model that holds the sketch, device and settings services and a list of taken
 * measurement values, and decides when a module needs a fresh sketch document. LoadNewSketchAndDoc
 * takes optional activation args and either sets up a project document from the args' file or
 * creates a new single document when the current one does not fit. It then stamps the requested
 * sketch type on the active sketch and drops the args. The measurement list is cleared whenever a
 * document is set up and whenever the length unit setting changes. The settings subscription is
 * only made in OnActivate, so unit changes before the first activation are not seen.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.Common.Devices;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;

namespace Zalvalix.Service.AppController.Modules.BaseModuleModel
{
    public class JarvisModuleModel : ModuleModel
    {
        #region constructor

        public JarvisModuleModel(string name, int index, bool isHomeScreenModule, ISketchService sketchSetvice,
            IDevicesService deviceService, ISettingsService settingsService, ProgressContainerModel progressContainerModel)
            : base(name, index, isHomeScreenModule, progressContainerModel)
        {
            _takenMeasurements = new List<double>();
            _sketchService = sketchSetvice;
            _devicesService = deviceService;
            _settingsService = settingsService;
        }
        #endregion

        #region attributes        

        private readonly ISketchService         _sketchService;
        private readonly IDevicesService        _devicesService;
        private readonly ISettingsService       _settingsService;
        /// <summary>
        /// Protected so subclasses can fill it; it is cleared both for a new document and for a
        /// length unit change, so values from a previous document or unit do not carry over.
        /// </summary>
        protected readonly IList<double>        _takenMeasurements;

        private ActivateSketchArgs              _sketchArgs;
        #endregion

        #region properties

        public ISketchService SketchService
        {
            get { return _sketchService; }
        }

        public IDevicesService DevicesService
        {
            get { return _devicesService; }
        }

        public ISettingsService SettingsService
        {
            get { return _settingsService; }
        }

        public bool HasActiveDocument => _sketchService.ActiveDocument != null;

        public SketchType CurrentSketchType
        {
            get
            {
                // Assumes the sketch service has an active sketch; there is no null check here.
                return _sketchService.ActiveSketch.SketchType;
            }
        }
        #endregion

        #region base override

        protected override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Every sketch has its own SettingsService instance which contains
            // the actual settings of given sketch. So MUST update when it changes!
            _settingsService.SettingsChanged += OnSettingsChanged;
        }
        #endregion

        #region methods 

        private void OnSettingsChanged(object sender, SettingsChangedEventArgs eventArgs)
        {
            var setting = eventArgs.Setting;
            // Only the length unit setting matters here; any other setting id leaves the list
            // untouched.
            if(setting.Id.Equals("unit.length"))
            {
                _takenMeasurements.Clear();
            }
        }
        
        public bool LoadNewSketchAndDoc(SketchType sketchType, ActivateSketchArgs sketchArgs = null)
        {
            if (_sketchArgs == null)
            {
                _sketchArgs = sketchArgs;
            }

            bool hasCreatedNewDocument = false;

            // Project branch: args are given and did not come from the organiser. With a null File
            // nothing is set up and the current document stays, and in either case the method
            // reports false.
            if (_sketchArgs != null && !_sketchArgs.OpenNewSketchFromOrganiser)
            {
                if (_sketchArgs.File != null)
                {
                    _sketchService.SetupNewProjectDocument(_sketchArgs.File);

                    OnSetupNewDocument();
                }
            }
            else if (
                _sketchService.ActiveDocument == null 
                || _sketchService.ActiveSketch.SketchType != sketchType 
                || (_sketchArgs != null && _sketchArgs.OpenNewSketchFromOrganiser)
                || sketchType == SketchType.ReferenceElevation
                || this is ModuleJarvisHomeModel
                || this is ModuleJarvisWorkManagerModel)
            {
                // Reached when there is no active document, the sketch type differs, the organiser
                // asked for a new sketch, the type is ReferenceElevation, or this is the home or
                // work manager module. Example: an active document of the same type, no args and a
                // different module type skips this branch and reuses the document.
                _sketchService.SetupNewSingleDocument();

                hasCreatedNewDocument = true;

                OnSetupNewDocument();
            }

            // Runs after either branch, so a project document set up above also takes the
            // requested sketch type.
            _sketchService.ActiveSketch.IsReopened = false;
            _sketchService.ActiveSketch.SketchType = sketchType;

            _sketchArgs = null;

            // True only when SetupNewSingleDocument ran; the project-file branch returns false.
            return hasCreatedNewDocument;
        }

        private void OnSetupNewDocument()
        {
            // clear always, if a new document is created
            _takenMeasurements.Clear();
        }
        #endregion
    }
}
