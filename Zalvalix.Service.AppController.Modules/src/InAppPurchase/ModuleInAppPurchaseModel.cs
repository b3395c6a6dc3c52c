/*
 * Module for in-app purchases that registers one purchase page and keeps a reference to it. On
 * each activation it tells that page whether the user opened it from the side menu. The page
 * receives the notification manager, through which it stores purchases and reschedules
 * notifications.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;

namespace Zalvalix.Service.AppController.Modules.InAppPurchase
{
    public class ModuleInAppPurchaseModel : JarvisModuleModel
    {
        private const string ModuleName = "in_app_purchase";
        private const int Index = 0;
        private readonly INotificationManager _notificationManager;

        public PageInAppPurchaseModel PageInAppPurchaseModel => _pageInAppPurchaseModel;

        public ModuleInAppPurchaseModel(INotificationManager notificationManager,
            ISketchService sketchService,
            IDevicesService devicesService,
            ISettingsService settingsService,
            ProgressContainerModel progressContainerModel)
            : base(ModuleName, Index, false, sketchService, devicesService, settingsService, progressContainerModel)
        {
            _notificationManager = notificationManager;

            _pageInAppPurchaseModel = new PageInAppPurchaseModel(_notificationManager);
            Pages.Add(typeof(PageInAppPurchaseModel), _pageInAppPurchaseModel);
        }

        /// <summary>
        /// Runs on every activation. The flag is true only for MenuActivationArgs and false for any
        /// other args, including null.
        /// </summary>
        protected override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _pageInAppPurchaseModel.IsFromSideMenu = args is MenuActivationArgs;
        }

        /// <summary>
        /// Holds the same instance that was added to Pages, so the flag set in OnActivate reaches
        /// the page the view uses.
        /// </summary>
        private PageInAppPurchaseModel _pageInAppPurchaseModel;
    }
}
