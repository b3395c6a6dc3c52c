/*
 * A project made of an id, a tag list and a MetaDataCollection. Name, ProjectDescription, Adress,
 * CompanyName and CompanyContact keep no fields of their own; each reads and writes a metadata
 * entry, so their values travel with MetaData when it is serialized. The parameterless constructor
 * names the project from the local time.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System;
    using System.Xml.Serialization;

    public class Project
    {
        /// <summary>
        /// The time part has no separators, so two projects made in the same second get the same
        /// default name.
        /// </summary>
        private const string DefaultNameFormat = "Project {0:yyyy-MM-dd HHmmss}";
        private IdType _id;
        private MetaDataCollection _metaData;
        private XmlSerializableList<String> _tags;

        /// <summary>
        /// Uses local time here, while the TimeStamp entry written by MetaDataCollection.Create is
        /// in UTC.
        /// </summary>
        public Project() : this(string.Format(DefaultNameFormat, System.DateTime.Now))
        {
        }
        
        public Project(string name)
        {
            _id = new IdType();

            _tags = new XmlSerializableList<String>();

            // Create seeds the Name and TimeStamp entries, so Name is readable straight after
            // construction.
            _metaData = MetaDataCollection.Create(name);
            // Assigns a second new list, which replaces the one created at the top of the
            // constructor.
            this.Tags = new XmlSerializableList<string>();
        }
        
        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Returns "" when no name entry exists. Setting null or empty is ignored by SetValue, so
        /// the name cannot be cleared this way.
        /// </summary>
        public string Name
        {
            get { return MetaData.GetValue(MetaDataCollection.NameKey); }
            set { MetaData.SetValue(MetaDataCollection.NameKey, value); }
        }

        public MetaDataCollection MetaData
        {
            get { return _metaData; }
            set { _metaData = value; }
        }

        public XmlSerializableList<string> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        #region Properties stored in metadata

        /// <summary>
        /// XmlIgnore stops the value being written twice, since it already lives in MetaData. The
        /// getter returns "empty" when the key is missing.
        /// </summary>
        [XmlIgnore]
        public string ProjectDescription
        {
            get { return MetaDataHelper.GetValueFromMetadata(MetaData, MetaDataCollection.DescriptionKey); }
            set { MetaData.SetValue(MetaDataCollection.DescriptionKey, value); }
        }

        [XmlIgnore]
        public string Adress
        {
            // Stored under the key "Adress", the value of UserCompanyAdress.
            get { return MetaDataHelper.GetValueFromMetadata(MetaData, MetaDataCollection.UserCompanyAdress); }
            set { MetaData.SetValue(MetaDataCollection.UserCompanyAdress, value); }
        }

        [XmlIgnore]
        public string CompanyName
        {
            // Uses the ClientCompany key, not UserCompanyName.
            get { return MetaDataHelper.GetValueFromMetadata(MetaData, MetaDataCollection.ClientCompanyKey); }
            set { MetaData.SetValue(MetaDataCollection.ClientCompanyKey, value); }
        }

        [XmlIgnore]
        public string CompanyContact
        {
            get { return MetaDataHelper.GetValueFromMetadata(MetaData, MetaDataCollection.ClientContactNameKey); }
            set { MetaData.SetValue(MetaDataCollection.ClientContactNameKey, value); }
        }

        #endregion

        public void AddTag(string tag)
        {
            _tags.Add(tag);
        }

        public void RemoveTag(string tag)
        {
            _tags.Remove(tag);
        }
    }
}
