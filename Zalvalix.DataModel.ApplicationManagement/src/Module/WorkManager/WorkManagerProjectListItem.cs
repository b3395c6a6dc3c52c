using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// List entry for a project file. The counts and the size over the project's items are filled
    /// in by the work manager; the item claims the project stored at the same local path.
    /// </summary>
    public class WorkManagerProjectListItem : WorkManagerListItem
    {
        public WorkManagerProjectListItem(DistoFile file, ISystemIo systemIo, WorkManagerListType listType)
            : base(file, systemIo, listType)
        {
        }

        public override IdType Id => File.Project?.Id;

        public int NumberOfDocuments { get; set; }

        public int NumberOfScenes { get; set; }

        public int NumberOfSketchOnPhoto { get; set; }

        /// <summary>
        /// The project's own file size plus the sizes of its loaded items, in the unit of FileSize.
        /// </summary>
        public double ProjectSize { get; set; }

        public override bool IsSameProject(DistoFile file)
        {
            return file != null && File.LocalPath == file.LocalPath;
        }

        protected override byte[] GetThumbnail()
        {
            return ThumbnailReader.Read(File.Project?.MetaData);
        }
    }
}
