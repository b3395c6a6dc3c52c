/*
 * A List<T> that writes each item as its own child element through one XmlSerializer shared by all
 * lists of the same T. ReadXml steps into the wrapper element and appends items until its end tag;
 * WriteXml emits only the items inside the wrapper element the caller opens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class XmlSerializableList<T> : List<T>, IXmlSerializable
    {
        private static readonly XmlSerializer ItemSerializer = new XmlSerializer(typeof (T));

        /// <summary>
        /// Needed to protect enumeration within lock
        /// </summary>
        private readonly object _thisLock = new object();

        /// <summary>
        /// Default ctor
        /// </summary>
        public XmlSerializableList()
        {
        }

        /// <summary>
        /// Enumerable list ctor
        /// </summary>
        /// <param name="collection">Items to add to list</param>
        public XmlSerializableList(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Capacity list ctor
        /// </summary>
        /// <param name="capacity">Capacity of list</param>
        public XmlSerializableList(int capacity)
            : base(capacity)
        {
        }

        #region IXmlSerializable members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A self-closing element has no end tag, so the else branch just steps past it.
            if (!reader.IsEmptyElement)
            {
                // <collection>
                reader.ReadStartElement();

                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    // Deserialize consumes one whole item element; items are appended after any
                    // already in the list.
                    var item = (T) ItemSerializer.Deserialize(reader);
                    Add(item);
                }

                // </collection>
                reader.ReadEndElement();
            }
            else
            {
                reader.ReadStartElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            lock (_thisLock)
            {
                // Iterates a copy, and the lock is taken only here, so it serializes concurrent
                // WriteXml calls on this list but not Add or Remove.
                foreach (var item in new XmlSerializableList<T>(this))
                {
                    var ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops xsi and xsd
                    // declarations on every item.
                    ns.Add(string.Empty, string.Empty);
                    ItemSerializer.Serialize(writer, item, ns);
                }
            }
        }

        #endregion
    }
}
