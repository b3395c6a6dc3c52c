/*
 * One metadata key/value pair; MetaDataCollection reads and writes items with its own XML code
 * rather than through these attributes.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System.Xml.Serialization;

    public class MetaDataItem
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlElement(IsNullable = true)]
        public string Value { get; set; }
    }
}
