using System.Linq;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// List entry for a file holding a scene. Its id and thumbnail are those of the file's first
    /// scene.
    /// </summary>
    public class WorkManagerSceneListItem : WorkManagerListItem
    {
        public WorkManagerSceneListItem(DistoFile file, ISystemIo systemIo, WorkManagerListType listType)
            : base(file, systemIo, listType)
        {
        }

        public override IdType Id => File.Scenes?.FirstOrDefault()?.Id;

        protected override byte[] GetThumbnail()
        {
            return ThumbnailReader.Read(File.Scenes?.FirstOrDefault()?.MetaData);
        }
    }
}
