using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController
{
    /// <summary>
    /// The application controller as the app sees it: the module registry, the active module and
    /// the navigation history.
    /// </summary>
    public interface IAppController
    {
        ModuleRegistry Registry { get; }

        ModuleModel ActiveModule { get; }

        IList<NavigationStackEntry> NavigationStackEntries { get; }

        void Start();

        void Stop();

        ModuleModel GetModule(Type type);

        void ResetNavigationStack();
    }
}
