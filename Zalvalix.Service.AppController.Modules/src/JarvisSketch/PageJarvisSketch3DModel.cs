/*
 * 3D sketch page model that adds two relocation-based checks and a navigation guard. Both
 * relocation properties catch any exception and report false. A missing active sketch or a failing
 * relocation query therefore reads as not allowed instead of throwing.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.P2P;
using System;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageJarvisSketch3DModel : PageSketch3DModel
    {
        #region Fields

        private IDevicesService _devicesService;

        private readonly IRelocation _relocation;

        #endregion Fields

        #region Properties
        public IDevicesService DevicesService
        {
            get
            {
                return _devicesService;
            }
        }

        /// <summary>
        /// Editing is blocked only for a reopened sketch whose sensor position is undefined and
        /// where relocation is not selected. Selecting the secure-point function overrides that
        /// block. Example: reopened, no position, no relocation and secure point off gives false;
        /// turning secure point on gives true.
        /// </summary>
        public bool CanEditP2pSketch
        {
            get
            {
                try
                {
                    return !(SketchService.ActiveSketch.IsReopened && !_relocation.IsSensorPositionDefined
                        && !_relocation.RelocationFunctionSelected)
                        || _relocation.SecurePointFunctionSelected;
                }
                catch { return false; }
            }
        }

        public bool RelocationPossible
        {
            get
            {
                try
                {
                    return _relocation.CanDoRelocation;
                }
                catch { return false; }
            }
        }
        #endregion Properties

        public PageJarvisSketch3DModel(ISketchService service, IDevicesService deviceService,
            IRelocation relocation)
            : base(service)
        {
            _devicesService = deviceService;
            _relocation = relocation;
        }

        /// <summary>
        /// Navigation is free for sketch types other than 3D, 2D and photo sketching, and for an
        /// empty sketch. Otherwise only the listed page types pass, matched by exact type. Example:
        /// a non-empty 2D sketch may go to the devices overview but not to the licensing overview.
        /// </summary>
        public bool IsPageAllowedToNavigate(Type newPage)
        {
            if (SketchService.ActiveSketch.SketchType != SketchType.Sketch3D &&
                SketchService.ActiveSketch.SketchType != SketchType.Sketch2D &&
                SketchService.ActiveSketch.SketchType != SketchType.PhotoSketching)
            {
                return true;
            }

            //navigation to about/settings allowed at any time if sketch is empty
            if (SketchService.IsSketchEmpty)
            {
                return true;
            }

            if (newPage == typeof(PageSettingsUserModel) ||
                newPage == typeof(PageSettingsDrawModel) ||
                newPage == typeof(PageDevicesOverviewModel) ||
                newPage == typeof(PageSketch3DModel) ||
                newPage == typeof(PageSketchP2PModel) ||
                newPage == typeof(PageJarvisSketch3DModel) ||
                newPage == typeof(PageJarvisP2PModel) ||
                newPage == typeof(PageJarvisSketchModel) ||
                newPage == typeof(PageSketchOnPlanModel))
            {
                return true;
            }

            return false;
        }
    }
}
