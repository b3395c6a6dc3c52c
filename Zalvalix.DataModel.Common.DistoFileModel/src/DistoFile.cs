/*
 * Models one disto file as an XML root that holds a project, scenes, measurements, documents and
 * an image group, with the Content attribute naming which of these is the file's main item.
 * Content steers ContentId, ContentMetaData and ContentTags, and every typed metadata property and
 * tag method goes through them, so each read or write lands in the metadata of the current main
 * item. ReadXml and WriteXml do custom serialization: the three root attributes come first, then
 * child elements in a fixed order, with Project and ImageGroup handled by cached XmlSerializer
 * instances and the lists writing themselves. Content should be set, and its matching item
 * present, before metadata or tags are used.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Represents a disto file. Custom properties that are explicitly defined in the data model are that are used often are
    /// available as typed properties, while other properties are avaiable as property bag properties
    /// </summary>
    public class DistoFile
        : IXmlSerializable
    {
        #region members

        public const string DefaultDateTimeFormat = "yyyy-MM-dd HHmmss";
        public const int MaxSupportedMajor = 1;
        /// <summary>
        /// The constructor writes this value, and it is also the fallback when a file being read
        /// has no usable version attribute.
        /// </summary>
        public const string CurrentDistoFileVersion = "1.4";

        // serializer instances.
        private static readonly XmlSerializer ProjectSerializer = new XmlSerializer(typeof(Project));
        /// <summary>
        /// Built once and shared by every instance, for reading and writing the Project and
        /// ImageGroup child elements.
        /// </summary>
        private static readonly XmlSerializer ImageGroupSerializer = new XmlSerializer(typeof(ImageGroup));
        private const string Extension = "xml";
        private const string FileNameFormat = "{0}.xml";

        #endregion

        #region constructor

        /// <summary>
        /// Starts with empty scene, measurement and document lists and with no project or image
        /// group. Content keeps the enum's default value, so it must be set before the
        /// content-dependent properties are used.
        /// </summary>
        public DistoFile()
        {
            DistoFileVersion = CurrentDistoFileVersion;
            CreatorApp = "Not defined";
            Scenes = new XmlSerializableList<Scene>();
            Measurements = new XmlSerializableList<MeasurementBase>();
            Documents = new XmlSerializableList<Document>();
        }

        #endregion

        #region properties

        /// <summary>
        /// Version of this file
        /// </summary>
        public string DistoFileVersion { get; set; }

        /// <summary>
        /// String identifying the app that created this file
        /// </summary>
        public string CreatorApp { get; set; }

        /// <summary>
        /// Contents of the document
        /// </summary>
        public DistoFileContents Content { get; set; }

        public Project Project { get; set; }
        public XmlSerializableList<Scene> Scenes { get; set; }
        public XmlSerializableList<Document> Documents { get; set; }
        public ImageGroup ImageGroup { get; set; }
        /// <summary>
        /// Shortcut to the first entry of Documents. Reading an empty list gives null, and the
        /// setter replaces the first entry rather than adding one, so a document must already be
        /// present.
        /// </summary>
        [XmlIgnore]
        public Document Document
        {
            get { return Documents.FirstOrDefault(); }
            set { Documents[0] = value; }
        }

        public XmlSerializableList<MeasurementBase> Measurements { get; set; }

        /// <summary>
        /// Not serialized. GetDirectoryName and Equals both rely on it.
        /// </summary>
        [XmlIgnore]
        public string LocalPath { get; set; }

        /// <summary>
        /// Returns the file size of the disto file.
        /// </summary>
        [XmlIgnore]
        public double FileSize { get; set; }

        /// <summary>
        /// Return the id of the project, scene or documents.
        /// </summary>
        [XmlIgnore]
        public IdType ContentId
        {
            get
            {
                // Plan and Document both resolve to the first document, and Scene takes the first
                // scene. Any other Content value, None included, throws, and the chosen item must
                // be non-null.
                switch (Content)
                {
                    case DistoFileContents.Plan:
                    case DistoFileContents.Document:
                        return Document.Id;
                    case DistoFileContents.Project:
                        return Project.Id;
                    case DistoFileContents.Scene:
                        return Scenes.First().Id;
                    case DistoFileContents.ImageGroup:
                        return ImageGroup.Id;
                    default:
                        throw new Exception("Can't get Id. Content is not set correctly");
                }
            }
        }

        /// <summary>
        /// Returns the name of the file
        /// </summary>
        /// <returns>Name of the file</returns>
        public string GetFileName()
        {
            // A Name of "Kitchen" gives "Kitchen.xml".
            return string.Format(FileNameFormat, Name);
        }

        /// <summary>
        /// Returns the directory name of this distoFile instance
        /// </summary>
        /// <returns>Directory name of the file</returns>
        public string GetDirectoryName()
        {
            // Gives the directory part of LocalPath; a null LocalPath yields null.
            return Path.GetDirectoryName(LocalPath);
        }

        /// <summary>
        /// Name of this disto file
        /// </summary>
        public string Name
        {
            // Stored under the "Name" key of the current main item's metadata rather than in a
            // field, so the value read changes when Content changes.
            get { return GetMetaData("Name"); }
            set { SetMetaData("Name", value); }
        }

        [XmlIgnore]
        public MetaDataCollection ContentMetaData
        {
            get
            {
                // Plan and Document share the first document's metadata, and Scene uses the first
                // scene's.
                switch (Content)
                {
                    //it can be "none" if creating a new disto file.
                    case DistoFileContents.None:
                        // The new collection is not kept anywhere, so values written through
                        // SetMetaData while Content is None are discarded.
                        return new MetaDataCollection();
                    //project will return project MetaData.
                    case DistoFileContents.Project:
                        return Project.MetaData;
                    //scene  will return scene MetaData.
                    case DistoFileContents.Scene:
                        return Scenes[0].MetaData;
                    case DistoFileContents.Plan:
                    case DistoFileContents.Document:
                        return Documents[0].MetaData;
                    case DistoFileContents.ImageGroup:
                        return ImageGroup.MetaData;
                    default:
                        // An undefined enum value throws here, and so does every metadata property
                        // built on this one.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        [XmlIgnore]
        public XmlSerializableList<string> ContentTags
        {
            get
            {
                // None and ImageGroup have no tag list of their own, so a fresh list is returned
                // and anything added to it through AddTag is lost.
                switch (Content)
                {
                    case DistoFileContents.None:
                    case DistoFileContents.ImageGroup:
                        return new XmlSerializableList<string>();

                    case DistoFileContents.Project:        
                        return Project.Tags;

                    case DistoFileContents.Scene:
                        return Scenes[0].Tags;

                    case DistoFileContents.Plan:
                    case DistoFileContents.Document:
                        return Documents[0].Tags;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                // Mirrors the getter: assignments are silently ignored for None and ImageGroup,
                // while undefined values throw.
                switch (Content)
                {
                    case DistoFileContents.Project:
                        Project.Tags = value;
                        break;

                    case DistoFileContents.Scene:
                        Scenes[0].Tags = value;
                        break;

                    case DistoFileContents.Plan:
                    case DistoFileContents.Document:
                        Documents[0].Tags = value;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                    case DistoFileContents.None:
                    case DistoFileContents.ImageGroup:
                        break;
                }
            }
        }

        [XmlIgnore]
        public string ProjectDescription
        {
            // Reads ContentMetaData directly, which is the same lookup GetMetaData performs.
            get { return ContentMetaData.GetValue("Description"); }
            set { SetMetaData("Description", value); }
        }

        [XmlIgnore]
        public string UserCompanyAdress
        {
            // Metadata keys are matched as exact strings, so the spelling here decides which entry
            // is read and written.
            get { return GetMetaData("Adress"); }
            set { SetMetaData("Adress", value); }
        }

        [XmlIgnore]
        public string ClientCompanyName
        {
            get { return GetMetaData("ClientCompany"); }
            set { SetMetaData("ClientCompany", value); }
        }

        /// <summary>
        /// Contact person at client company
        /// </summary>
        [XmlIgnore]
        public string ClientCompanyContact
        {
            get { return GetMetaData("ClientContactName"); }
            set { SetMetaData("ClientContactName", value); }
        }

        /// <summary>
        /// Gets or sets the creator of the file
        /// </summary>
        [XmlIgnore]
        public string CreatedBy
        {
            get { return GetMetaData("CreatedBy"); }
            set { SetMetaData("CreatedBy", value); }
        }

        /// <summary>
        /// Gets or sets the last person that modified the file.
        /// </summary>
        [XmlIgnore]
        public string LastModifiedBy
        {
            get { return GetMetaData("LastModifiedBy"); }
            set { SetMetaData("LastModifiedBy", value); }
        }

        [XmlIgnore]
        public string LastModified
        {
            get
            {
                // An empty collection, such as the one returned while Content is None, gives the
                // fixed text instead.
                if (ContentMetaData.Items.Count > 0)
                {
                    if (!ContentMetaData.Contains("LastModified"))
                    {
                        // This getter writes: on the first read with no LastModified entry, it
                        // copies the TimeStamp value into one, so the creation time stands in
                        // until UpdateLastModifiedDate runs.
                        ContentMetaData.SetValue("LastModified", ContentMetaData.GetValue("TimeStamp"));
                    }

                    return ContentMetaData.GetValue("LastModified");
                }
                else
                {
                    return "not available";
                }
            }
        }

        [XmlIgnore]
        public string CreatedTimeStamp
        {
            // Uses the same TimeStamp key that LastModified falls back to, and offers no setter.
            get { return GetMetaData("TimeStamp"); }
        }

        [XmlIgnore]
        public string UserEmail
        {
            get { return GetMetaData("UserEmail"); }
            set { SetMetaData("UserEmail", value); }
        }

        [XmlIgnore]
        public string UserCompanyName
        {
            get { return GetMetaData("UserCompanyName"); }
            set { SetMetaData("UserCompanyName", value); }
        }

        [XmlIgnore]
        public string UserPosition
        {
            get { return GetMetaData("UserPosition"); }
            set { SetMetaData("UserPosition", value); }
        }

        [XmlIgnore]
        public string LocationAdress
        {
            get { return GetMetaData("LocationAdress"); }
            set { SetMetaData("LocationAdress", value); }
        }

        /// <summary>
        /// Runtime flags excluded from XML, so they are false after every load.
        /// </summary>
        [XmlIgnore]
        public bool ReferencedByDocument { get; set; }

        [XmlIgnore]
        public bool ReferencedByProject { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Update the LastModified property of the doc.
        /// </summary>
        public void UpdateLastModifiedDate()
        {
           // Uses UTC in the round-trip "O" format: ISO 8601 text with seven fractional digits and
           // a trailing Z, which is unlike DefaultDateTimeFormat.
           SetMetaData("LastModified", DateTime.UtcNow.ToString("O"));
        }

        /// <summary>
        /// Given a key, returns the value of the MetaData
        /// </summary>
        /// <param name="key">MetaData key</param>
        /// <returns>value of the MetaData with the given key</returns>
        public string GetMetaData(string key)
        {
            // Resolved against the current Content on every call; ContentMetaData decides which
            // item answers.
            return ContentMetaData.GetValue(key);
        }

        /// <summary>
        ///  Given a key and value, it updates to the given value the value of the MetaData associated to the given key
        /// </summary>
        /// <param name="key">MetaData key</param>
        /// <param name="value">New value of the MetaData </param>
        public void SetMetaData(string key, string value)
        {
            // Writes into the current main item's metadata; while Content is None, the write goes
            // to a collection that is discarded.
            ContentMetaData.SetValue(key, value);
        }

        /// <summary>
        /// Returns the schema for serialization/deserialization.
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        /// <summary>
        /// A custom method required by the IXMLSerializable interface
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // read the attributes first
            DistoFileVersion = ReadVersion(reader);
            // The attributes are read while the reader still sits on the root element; once Read
            // advances it, GetAttribute would look at a different node.
            CreatorApp = ReadCreator(reader);
            Content = ReadContent(reader);

            //...then follows the content objects.
            while (reader.Read())
            {
                // Only start elements are dispatched; end tags, text and whitespace are skipped.
                if (!reader.IsStartElement())
                    continue;

                // use appropriate serializer to deserialize an object based on the object's name
                if (reader.Name == "Project")
                {
                    Project = (Project)ProjectSerializer.Deserialize(reader);
                }

                // The checks are separate ifs in write order. If a deserialization leaves the
                // reader on the next element, that element is still tested in the same pass.
                if (reader.Name == "Scenes")
                {
                    // Each list element replaces the list the constructor built, and the new list
                    // then reads its own children.
                    Scenes = new XmlSerializableList<Scene>();
                    Scenes.ReadXml(reader);
                }

                if (reader.Name == "Measurements")
                {
                    Measurements = new XmlSerializableList<MeasurementBase>();
                    Measurements.ReadXml(reader);
                }

                if (reader.Name == "Documents")
                {
                    Documents = new XmlSerializableList<Document>();
                    Documents.ReadXml(reader);
                }

                if (reader.Name == "ImageGroup")
                {
                    ImageGroup = (ImageGroup) ImageGroupSerializer.Deserialize(reader);
                }
            }
        }

        /// <summary>
        /// A missing, empty or unreadable version attribute falls back to CurrentDistoFileVersion,
        /// so a file without the attribute is treated as current.
        /// </summary>
        private static string ReadVersion(XmlReader reader)
        {
            try
            {
                var version = reader.GetAttribute("DistoFileVersion");
                if (string.IsNullOrEmpty(version))
                {
                    return CurrentDistoFileVersion;
                }
                return version;
            }
            catch
            {
                return CurrentDistoFileVersion;
            }
        }

        /// <summary>
        /// Falls back to the same "Not defined" text the constructor uses.
        /// </summary>
        private static string ReadCreator(XmlReader reader)
        {
            try
            {
                var creator = reader.GetAttribute("CreatorApp");
                if (string.IsNullOrEmpty(creator))
                {
                    return "Not defined";
                }
                return creator;
            }
            catch
            {
                return "Not defined";
            }
        }

        /// <summary>
        /// A missing attribute, which passes null to Enum.Parse, or an unknown name throws inside
        /// and yields None. Names are matched case-sensitively.
        /// </summary>
        private static DistoFileContents ReadContent(XmlReader reader)
        {
            try
            {
                return (DistoFileContents)Enum.Parse(typeof(DistoFileContents), reader.GetAttribute("Content"));
            }
            catch
            {
                return DistoFileContents.None;
            }
        }

        /// <summary>
        /// The serializer has already opened the root element. Attributes must be written before
        /// any child element, and the child order matches what ReadXml expects.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            //write the attributes first
            WriteAttribute(writer, "DistoFileVersion", DistoFileVersion);
            WriteAttribute(writer, "CreatorApp", CreatorApp);
            // Content is written by name, which is the form ReadContent parses.
            WriteAttribute(writer, "Content", Content.ToString());

            //then the objects
            WriteXml(writer, ProjectSerializer, Project);
            // The three lists always produce a wrapper element, even when empty, while Project and
            // ImageGroup are left out when null.
            WriteXml(writer, "Scenes", Scenes);
            WriteXml(writer, "Measurements", Measurements);
            WriteXml(writer, "Documents", Documents);
            WriteXml(writer, ImageGroupSerializer, ImageGroup);
        }

        private static void WriteAttribute(XmlWriter writer, string attributeName, string value)
        {
            writer.WriteAttributeString(attributeName, value);
        }

        private static void WriteXml(XmlWriter writer, string elementName, IXmlSerializable element)
        {
            writer.WriteStartElement(elementName);
            element.WriteXml(writer);
            writer.WriteEndElement();
        }

        private static void WriteXml(XmlWriter writer, XmlSerializer serializer, object obj)
        {
            // Registering one empty prefix stops XmlSerializer from adding xmlns:xsi and xmlns:xsd
            // declarations to each child element; a null object writes nothing.
            if (obj != null)
            {
                var emptyNamepsaces = new XmlSerializerNamespaces();
                emptyNamepsaces.Add(string.Empty, string.Empty);
                serializer.Serialize(writer, obj, emptyNamepsaces);
            }
        }

        public void AddTag(string projectTag)
        {
            ContentTags.Add(projectTag);
        }

        /// <summary>
        /// Returns the list's Remove result; under None or ImageGroup it works on a fresh list.
        /// </summary>
        public bool RemoveTag(string projectTag)
        {
            return ContentTags.Remove(projectTag);
        }

        /// <summary>
        /// Identity is the file path alone: two instances with the same LocalPath, including two
        /// null paths, are equal whatever their content. The argument must not be null. This
        /// overload does not override Equals(object) or GetHashCode.
        /// </summary>
        public bool Equals(DistoFile file)
        {
            return file.LocalPath == LocalPath;
        }

        #endregion
    }
}
