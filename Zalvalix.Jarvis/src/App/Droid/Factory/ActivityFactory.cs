using System;
using System.Collections.Generic;
using Android.Content;
using Zalvalix.Jarvis.App.Droid.Modules.About;
using Zalvalix.Jarvis.App.Droid.Modules.Help;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices;
using Zalvalix.Jarvis.App.Droid.Modules.Settings;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager;
using Zalvalix.Service.AppController.Modules.About;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.App.Droid.Factory
{
    /// <summary>
    /// Maps each registered module to the activity that hosts it and starts that activity when the
    /// module becomes active.
    /// </summary>
    public class ActivityFactory
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ActivityFactory));

        private static readonly Dictionary<Type, Type> Activities = new Dictionary<Type, Type>
        {
            {typeof(ModuleJarvisHomeModel), typeof(HomeActivity)},
            {typeof(ModuleJarvisSketchModel), typeof(JarvisSketchActivity)},
            {typeof(ModuleJarvisWorkManagerModel), typeof(WorkManagerActivity)},
            {typeof(ModuleMyDevicesModel), typeof(MyDevicesActivity)},
            {typeof(ModuleJarvisSettingsModel), typeof(SettingsActivity)},
            {typeof(ModuleInAppPurchaseModel), typeof(InAppPurchaseActivity)},
            {typeof(ModuleJarvisHelpModel), typeof(HelpActivity)},
            {typeof(ModuleJarvisAboutModel), typeof(AboutActivity)}
        };

        private readonly Context _context;

        public ActivityFactory(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// True when the given activity type is the one that hosts the module.
        /// </summary>
        public bool CheckActivity(Type module, Type activity)
        {
            return module != null && Activities.TryGetValue(module, out var activityType) && activityType == activity;
        }

        /// <summary>
        /// Starts the activity of the module. The activities are single task, so an activity that
        /// already runs is brought to the front rather than created again.
        /// </summary>
        public void CreateActivity(Type module)
        {
            if (module == null || !Activities.TryGetValue(module, out var activityType))
            {
                Logger.Error($"No activity for module {module}");
                return;
            }

            Logger.Info($"Create activity {activityType} for module {module}");
            var intent = new Intent(_context, activityType);
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }
    }
}
