/*
 * Loads one XML file from the app's assets and deserializes it into T. The serializer is built
 * once in the constructor, and each Deserialize call reopens the asset. Malformed XML or an I/O
 * failure is logged and yields default(T), so callers get null for reference types.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Android.Content.Res;
using Zalvatia.Framework.Logging;
using Java.IO;

namespace Zalvalix.Common.Droid.Modules.MyDevices
{
    public class XmlAssetsFileDeserializer<T>
    {
        /// <summary>
        /// The open generic type is used, so every T logs under the same logger.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(XmlAssetsFileDeserializer<>));
        private readonly AssetManager _assets;
        private readonly string _fileName;

        private readonly XmlSerializer _serializer;

        public XmlAssetsFileDeserializer(AssetManager assets, string fileName)
        {
            _assets = assets;
            _fileName = fileName;

            _serializer = new XmlSerializer(typeof(T));
        }

        public T Deserialize()
        {
            var result = default(T);

            try
            {
                using (var stream = _assets.Open(_fileName))
                {
                    result = (T)_serializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error("Deserialization failed.", ex);
            }
            catch (Java.IO.IOException ex)
            {
                Logger.Error("Deserialization failed.", ex);
            }

            return result;
        }
    }
}
