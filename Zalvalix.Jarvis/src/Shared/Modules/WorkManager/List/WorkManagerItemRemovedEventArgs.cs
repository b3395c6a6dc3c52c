using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List
{
    /// <summary>
    /// Names the work manager item that was removed from the list.
    /// </summary>
    public class WorkManagerItemRemovedEventArgs : EventArgs
    {
        public IdType Id { get; }

        public WorkManagerItemRemovedEventArgs(IdType id)
        {
            Id = id;
        }
    }
}
