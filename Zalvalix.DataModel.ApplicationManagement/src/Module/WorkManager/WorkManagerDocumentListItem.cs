using System;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// List entry for a file holding a document (a sketch, plan or sketch on photo). Its id and
    /// thumbnail are those of the file's first document.
    /// </summary>
    public class WorkManagerDocumentListItem : WorkManagerListItem
    {
        public WorkManagerDocumentListItem(DistoFile file, ISystemIo systemIo, WorkManagerListType listType)
            : base(file, systemIo, listType)
        {
        }

        public override IdType Id => File.Document?.Id;

        protected override byte[] GetThumbnail()
        {
            return ThumbnailReader.Read(File.Document?.MetaData);
        }
    }
}
