/*
 * Keeps string key/value metadata pairs in a list and reads and writes them as XML elements named
 * MetaDataItem, each with a Key attribute. SetValue inserts a new key or updates an existing one,
 * and GetValue, Contains and TryGetValue look keys up; all of these, plus ReadXml and WriteXml,
 * lock on one private object. Create builds a collection already holding a name and a UTC
 * round-trip timestamp. ReadXml adds to the list that is already there, so reading into a filled
 * collection keeps the earlier entries.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class MetaDataCollection : IXmlSerializable
    {
        /// <summary>
        /// Every method that reads or changes _items locks on this object; the Items property hands
        /// out the list itself, so work done through it is outside the lock.
        /// </summary>
        private object thisLock = new object();
        private IList<MetaDataItem> _items;
        
        
        /// <summary>
        /// Element name WriteXml writes for each entry and ReadXml looks for.
        /// </summary>
        private const string MetaDataItemTag = "MetaDataItem";

        /// <summary>
        /// Attribute that carries the entry's key.
        /// </summary>
        private const string KeyTag = "Key";

        /// <summary>
        /// Keys used with SetValue and GetValue. The string value of each constant is what appears
        /// in the XML Key attribute, not the constant's name; for example UserCompanyAdress is
        /// stored as "Adress".
        /// </summary>
        public const string NameKey = "Name";

        public const string DescriptionKey = "Description";

        public const string LocationKey = "Location";

        public const string LocationAdressKey = "LocationAdress";

        public const string TimeStampKey = "TimeStamp";

        public const string LastModifiedTimeStampKey = "LastModified";

        public const string ThumbnailKey = "Thumbnail";

        public const string LastFreeFallDate = "LastFreeFall";

        public const string LastCalibrationCheckDate = "LastCalibrationCheckDate";

        public const string LastCalibrationAdjustmentDate = "LastCalibrationAdjustmentDate";

        public const string CreatedByNameKey = "CreatedBy";

        public const string LastModifiedByNameKey = "LastModifiedBy";

        public const string UserPosition = "UserPosition";

        public const string UserEmail = "UserEmail";

        public const string UserCompanyName = "UserCompanyName";
        
        public const string UserCompanyAdress = "Adress";

        public const string UserCompanyLogo = "UserCompanyLogo";

        public const string ClientCompanyKey = "ClientCompany";

        public const string ClientContactNameKey = "ClientContactName";

        public const string ApplicationVersionName = "ApplicationVersionName";

        public const string ApplicationVersionCode = "ApplicationVersionCode";

        public const string DistoCoreVersion = "DistoCoreVersion";

        public const string ImagingVersion = "ImagingVersion";

        public const string BspVersion = "BspVersion";

        public const string AndroidVersion = "AndroidVersion";

        public const string DeviceSerialNumber = "DeviceSerialNumber";

        public const string LantatecSceneCounter = "LantatecSceneCounter";

        public MetaDataCollection()
        {
            _items = new List<MetaDataItem>();
        }

        
        public IList<MetaDataItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// A null or empty value makes the method return at once, so it cannot clear an entry that
        /// already exists. Only the first item with a matching key is updated, and a new key is
        /// added at the end of the list.
        /// </summary>
        public void SetValue(string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            lock (thisLock)
            {
                var itemToUpdate = Items.FirstOrDefault(i => i.Key == key);

                if (itemToUpdate == null)
                {
                    Items.Add(new MetaDataItem() { Key = key, Value = value });
                }
                else
                {
                    itemToUpdate.Value = value;
                }
            }
        }

        /// <summary>
        /// Returns the first matching item's value, or string.Empty when no item has the key.
        /// </summary>
        public string GetValue(string key)
        {
            lock (thisLock)
            {
                return this.Items.Any(item => item.Key == key) ? this.Items
                    .First(i => i.Key == key).Value : string.Empty;
            }
        }

        /// <summary>
        /// Is true only when the item also has a non-empty value. TryGetValue, by contrast,
        /// succeeds for an item whose value is empty, such as one read from an empty XML element.
        /// </summary>
        public bool Contains(string key)
        {
            lock (thisLock)
            {
                return Items.Any(i => i.Key == key && !string.IsNullOrEmpty(i.Value));
            }
        }

        /// <summary>
        /// GetValue takes the same lock again while this one is held; C# locks are reentrant on the
        /// same thread, so this does not block.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            lock (thisLock)
            {
                if (Items.Any(i => i.Key == key))
                {
                    value = GetValue(key);
                    return true;
                }

                value = null;
                return false;
            }
        }

        /// <summary>
        /// SpecifyKind only relabels the kind, without converting the time. A local time passed in
        /// is therefore stored as though it were already UTC, and "O" writes it in round-trip form
        /// with a trailing Z.
        /// </summary>
        public void SetDateValue(string key, System.DateTime value)
        {
            var dateTyped = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
            SetValue(key, dateTyped.ToString("O"));
        }

        /// <summary>
        /// The object initializer replaces the list made by the constructor. The two entries are
        /// added directly, not through SetValue, so a null or empty name is still stored.
        /// </summary>
        public static MetaDataCollection Create(string name)
        {
            return new MetaDataCollection
                {
                    _items =
                        new List<MetaDataItem>
                            {
                                new MetaDataItem {Key = MetaDataCollection.NameKey, Value = name},
                                new MetaDataItem {Key = MetaDataCollection.TimeStampKey, Value = System.DateTime.UtcNow.ToString("O")}
                            }
                };
        }

        /// <summary>
        /// Returns null, which is what IXmlSerializable expects of implementers.
        /// </summary>
        public XmlSchema  GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader starts on the wrapper element. For a non-empty wrapper it moves node by node
        /// and passes each MetaDataItem element to ReadItem. The first node of any other name, such
        /// as the wrapper's end tag, stops the loop. An empty wrapper is consumed with
        /// ReadStartElement.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            lock (thisLock)
            {
                bool wasRead = false;
                if (!reader.IsEmptyElement)
                {
                    while (!wasRead && reader.Read())
                    {
                        if (reader.Name == MetaDataCollection.MetaDataItemTag)
                        {
                            // ReadItem leaves the reader on the item's end tag, or on the empty
                            // item itself, so the next Read reaches the following sibling.
                            MetaDataItem item = this.ReadItem(reader);
                            Items.Add(item);
                        }
                        else
                        {
                            wasRead = true;
                            //This case protect us from partial serialization or empty element error
                            if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                // Steps past the wrapper's end tag, so the caller goes on at the
                                // next node.
                                reader.Read();
                            }
                        }
                    }
                }
                else
                {
                    reader.ReadStartElement();
                }
            }
        }

        /// <summary>
        /// The key is read from the attribute before the reader moves. An empty element gives an
        /// empty value. Otherwise one Read lands on the text node, whose value is trimmed, and a
        /// second Read reaches the end tag. For &lt;MetaDataItem Key="k"&gt;&lt;/MetaDataItem&gt;
        /// the first Read already lands on the end tag; HasValue is false there, so the value is ""
        /// and the reader stays put.
        /// </summary>
        private MetaDataItem ReadItem(XmlReader reader)
        {
            var key = reader[MetaDataCollection.KeyTag];
            if (reader.IsEmptyElement)
            {
                return new MetaDataItem { Key = key, Value = string.Empty };
            }

            // go to value.
            reader.Read();
            var value = reader.Value.Trim();
            // Go to the EndItem.
            if (reader.HasValue)
            {
                reader.Read();
            }

            return new MetaDataItem { Key = key, Value = value };
        }

        /// <summary>
        /// Writes only the item elements. The enclosing element is written by the caller, as
        /// IXmlSerializable requires. Each item becomes a Key attribute plus text content.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            lock (thisLock)
            {
                foreach (var item in this.Items)
                {
                    writer.WriteStartElement(MetaDataCollection.MetaDataItemTag);
                    writer.WriteAttributeString(MetaDataCollection.KeyTag, item.Key);
                    writer.WriteValue(item.Value);
                    writer.WriteEndElement();
                }
            }
        }
    }
}
