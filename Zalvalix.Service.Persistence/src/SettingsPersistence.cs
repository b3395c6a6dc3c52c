/*
 * Keeps string settings in an in-memory dictionary that mirrors an XML file in the app storage
 * folder. The constructor reads the file once, and each update or DeleteAll writes the whole
 * dictionary back. Read and write failures are logged, not thrown, so callers carry on with the
 * in-memory values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Zalvalix.DataModel.Common.Settings;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Persistence
{
    public class SettingsPersistence : ISettingsPersistence
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SettingsPersistence));

        private const string FileName = "Settings.xml";

        // Key: Setting key
        // Value: Setting value
        private IDictionary<string, string> _values;
        private readonly ISystemIo _systemIo;
        private readonly string _filePath;
        private readonly XmlSerializer _serializer;

        public SettingsPersistence(ISystemIo systemIo)
        {
            _values = new Dictionary<string, string>();
            _systemIo = systemIo;
            _filePath = _systemIo.CombinePath(_systemIo.AppStoragePath, FileName);
            // The serializer takes an array of id/value pairs because XmlSerializer cannot
            // serialize an IDictionary directly.
            _serializer = new XmlSerializer(typeof(PersistenceContainer[]));
            Load();
        }

        private void Load()
        {
            try
            {
                if (_systemIo.FileExists(_filePath))
                {
                    using (Stream stream = _systemIo.OpenFile(_filePath))
                    {
                        // _values is replaced only after the whole conversion succeeds. A
                        // duplicate id makes ToDictionary throw, and the catch then leaves the
                        // constructor's empty dictionary in place.
                        _values = ((PersistenceContainer[]) _serializer.Deserialize(stream)).ToDictionary(i => i.id, i => i.value);
                    }
                }
                else
                {
                    Logger.Info("Settings Persistence file not found.");
                }
            }
            catch (Exception e)
            {
                Logger.Error("Deserialization of the Settings Persistence file failed.", e);
            }
        }

        private void Store()
        {
            try
            {
                using (Stream stream = _systemIo.CreateFile(_filePath))
                {
                    // Every setting is written, not only the one that changed.
                    var persistence = _values.Select(kv => new PersistenceContainer
                    {
                        id = kv.Key,
                        value = kv.Value
                    });

                    _serializer.Serialize(stream, persistence.ToArray());
                }
            }
            catch (Exception e)
            {
                Logger.Error("Serialization of the Settings Persistence file failed.", e);
            }
        }

        public string GetValue(string settingId)
        {
            if (settingId == null)
            {
                throw new ArgumentNullException(nameof(settingId));
            }
            if (!_values.ContainsKey(settingId))
            {
                Logger.Warn("SettingPersistence.GetValue(): No setting stored for the key: " + settingId);
                // A missing key and a key stored with a null value both return null.
                return null;
            }
            return _values[settingId];
        }

        public void UpdateValue(string settingId, string value)
        {
            if (settingId == null)
            {
                throw new ArgumentNullException(nameof(settingId));
            }
            // The indexer adds a new key or overwrites an existing one, so ids stay unique.
            _values[settingId] = value;
            Store();
        }

        public void DeleteAll()
        {
            _values.Clear();
            // Writes an empty array, so the next Load starts with no settings.
            Store();
        }
    }

    public class PersistenceContainer
    {
        /// <summary>
        /// These field names become the XML element names, so renaming them changes the file
        /// format.
        /// </summary>
        public string id;
        public string value;
    }
}
