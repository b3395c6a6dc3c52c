/*
 * Abstract base for a work manager list entry built around a DistoFile, with subclasses supplying
 * the Id and the thumbnail bytes. Name reads and writes through to the file, and FolderName,
 * derived from Name via ISystemIo.GetName, decides whether GetThumbnail is called at all. Dates
 * are parsed from the file's string fields, and equality and hashing both rest only on Id so items
 * can be matched across lists.
 */
using System;
using System.IO;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    public abstract class WorkManagerListItem : IExportItem
    {
        private readonly ISystemIo _systemIo;
        private bool _isSelected;
        private WorkManagerListType _listType;
        private readonly DistoFile _file;
        /// <summary>
        /// Captured once in the constructor, so FileContent keeps the object file.Content returned
        /// then rather than reading it again.
        /// </summary>
        private readonly DistoFileContents _fileContent;

        protected WorkManagerListItem(DistoFile file, ISystemIo systemIo, WorkManagerListType listType)
        {
            _file = file;
            _fileContent = file.Content;
            _systemIo = systemIo;
            _listType = listType;
        }
        public abstract IdType Id { get; }

        public WorkManagerListType ListType
        {
            get { return _listType; }
            set { _listType = value; }
        }
        public DistoFile File
        {
            get { return _file; }
        }

        public virtual string Name
        {
            get { return File.Name; }
            // Writing renames the underlying file object, which also changes what FolderName
            // derives.
            set { File.Name = value; }
        }

        public byte[] Thumbnail
        {
            // Never returns null: with no FolderName, or when GetThumbnail yields null, callers
            // get an empty array.
            get
            {
                byte[] thumbnail = null;
                if (FolderName != null)
                {
                    thumbnail = GetThumbnail();
                }
                if (thumbnail != null)
                {
                    return thumbnail;
                }

                return new byte[0];
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public virtual DateTime LastModified
        {
            get
            {
                DateTime date;
                // TryParse uses the current culture; a null or unparseable string such as "n/a"
                // gives DateTime.MinValue instead of throwing.
                if (DateTime.TryParse(File.LastModified, out date))
                {
                    return date;
                }

                return DateTime.MinValue;
            }
        }
        public virtual DateTime CreatedTimeStamp
        {
            get
            {
                DateTime dateTime;
                if (DateTime.TryParse(File.CreatedTimeStamp, out dateTime))
                {
                    return dateTime;
                }

                return DateTime.MinValue;
            }
        }
        protected abstract byte[] GetThumbnail();

        /// <summary>
        /// Compares only Id, not subclass or LocalPath; two items whose Ids are both null count as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var wItem = obj as WorkManagerListItem;
            if (wItem == null)
            {
                return false;
            }

            if (wItem.Id == null)
            {
                return Id == null;                
            }

            return Id == null ? wItem.Id == null : Id.Equals(wItem.Id);
        }

        public string FolderName
        {
            get
            {
                if (Name != null)
                {
                    return _systemIo.GetName(Name);
                }

                return null;
            }
        }
        public DistoFileContents FileContent
        {
            get { return _fileContent; }
        }
        public string LocalPath
        {
            get { return _file.LocalPath; }
        }
        public ISystemIo SystemIo
        {
            get { return _systemIo; }
        }
        /// <summary>
        /// Matches Equals: a null Id hashes to 0, so equal items always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        /// <summary>
        /// Stricter than Equals: items at different LocalPaths differ even when their Ids match.
        /// </summary>
        public bool IsSameItem(WorkManagerListItem item)
        {
            if (item.File.LocalPath != File.LocalPath)
            {
                return false;
            }

            return Equals(item);
        }
        /// <summary>
        /// Checks Id alone, ignoring LocalPath.
        /// </summary>
        public bool IsSameItem(IdType id)
        {
            return Id.Equals(id);
        }

        /// <summary>
        /// Base items never match a project; the method is virtual so subclasses can supply a match
        /// for their own file.
        /// </summary>
        public virtual bool IsSameProject(DistoFile file)
        {
            return false;
        }
    }
}
