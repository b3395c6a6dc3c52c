/*
 * Application-wide contract that extends IDistoDroidApplication and IDistoApplication with the
 * services view models reach through IViewModel: device info, settings, in-app billing, sounds,
 * user review and the app controller. It also covers startup through InitializeApplication,
 * navigation by module and page type with ActivationArgs, and a handler for the not-purchased
 * case.
 */
using System;
using Zalvalix.Common.Droid;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvatia.Framework.Common;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController;
using Zalvalix.Service.InAppBilling;

namespace Zalvalix.Jarvis.Shared;

public interface IDistoJarvisApplication : IDistoDroidApplication, IDistoApplication
{
    IDeviceInfoHelper DeviceInfoHelper { get; }
    ISettingsService SettingsService { get; }
    IInAppBillingService InAppBillingService { get; }
    ISoundsUtility SoundsUtility { get; }
    IUserReviewViewModelHelper UserReviewHelper { get; }

    IAppController AppController { get; }
    DeviceModelInfo GetDeviceModelInfo(DeviceEntry deviceEntry);

    void InitializeApplication();
        
    void TryActivateModulePage(Type module, Type page, ActivationArgs args);
        
    void TryActivateModule(Type module, ActivationArgs args);
    /// <summary>
    /// addToStack is optional and defaults to true.
    /// </summary>
    void TryActivatePage(Type page, ActivationArgs args, bool addToStack = true);

    void DoOnNotPurchased();
}
