using System.Xml.Serialization;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// One entry of the recents list. Only the folder name, name, id and type are stored; the file
    /// is loaded again from FileFolderName.
    /// </summary>
    public class RecentsItem
    {
        [XmlIgnore]
        public DistoFile DistoFile { get; set; }

        public string FileFolderName { get; set; }

        public string Name { get; set; }

        public IdType Id { get; set; }

        public WorkManagerListType Type { get; set; }
    }
}
