using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;

namespace Zalvalix.Service.AppController.Modules.WorkManager.Base
{
    /// <summary>
    /// The work manager overview page: the recently used items and the list filter.
    /// </summary>
    public interface IPageWorkManagerOverviewModel : IPageModel
    {
        event EventHandler<EventArgs> RecentsChanged;

        IList<WorkManagerListItem> Recents { get; }

        void SetFilterForList(WorkManagerListType type);

        void UpdateRecents();
    }
}
