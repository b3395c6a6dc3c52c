/*
 * Turns objects into XML strings and back for the memento history. It keeps one XmlSerializer per
 * type, so each serializer is built only once.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalvalix.DataModel.Common.DistoFileSerialization;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class MementoSerializer : ISerializer
    {
        /// <summary>
        /// Filled lazily by GetSerializer; entries are never removed.
        /// </summary>
        private readonly Dictionary<Type, XmlSerializer> _serializerDictionary;

        public MementoSerializer()
        {
            _serializerDictionary = new Dictionary<Type, XmlSerializer>();
        }

        public string Serialize<TObject>(TObject objectToSerialize)
        {
            XmlSerializer serializer = GetSerializer<TObject>();

            // Writes XML without namespace declarations, using the cached serializer for TObject.
            return XmlSerializerHelper.SerializeWithoutNamespace(serializer, objectToSerialize);
        }

        public TObject Deserialize<TObject>(string objectAsString)
        {
            XmlSerializer serializer = GetSerializer<TObject>();

            return XmlSerializerHelper.Deserialize<TObject>(serializer, objectAsString);
        }

        /// <summary>
        /// Keyed on the static type argument, not the object's runtime type, so a derived instance
        /// passed as its base type uses the base type's serializer.
        /// </summary>
        private XmlSerializer GetSerializer<TObject>()
        {
            if (_serializerDictionary.ContainsKey(typeof(TObject)) == false)
            {
                _serializerDictionary.Add(typeof(TObject), new XmlSerializer(typeof(TObject)));
            }

            return _serializerDictionary[typeof(TObject)];
        }
    }
}
