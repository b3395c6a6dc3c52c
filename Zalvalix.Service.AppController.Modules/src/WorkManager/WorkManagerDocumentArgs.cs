using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    /// <summary>
    /// Arguments for opening the scenes and documents inside one item; CallerType records which
    /// list the item was opened from.
    /// </summary>
    public class WorkManagerDocumentArgs : ActivationArgs
    {
        public WorkManagerListItem DocumentItem { get; }
        public WorkManagerListType CallerType { get; }

        public WorkManagerDocumentArgs(WorkManagerListItem item, WorkManagerListType callerType)
        {
            DocumentItem = item;
            CallerType = callerType;
        }
    }
}
