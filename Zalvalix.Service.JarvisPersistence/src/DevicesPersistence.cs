/*
 * Keeps an in-memory list of device entries mirrored to an XML file in the app storage folder,
 * reading the file once at construction and rewriting the whole file after each change. Each
 * method that changes the list edits it first and then serializes all of it, so the list can hold
 * changes the file lacks when a write fails. A flag set by a failed read makes adding and deleting
 * retry the load before they change anything. Every method returns the live list field itself, not
 * a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvatia.Framework.Logging;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.JarvisPersistence
{
    public class DevicesPersistence : IDevicesPersistence
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DevicesPersistence));
        private const string FileName = "Devices.xml";

        private readonly ISystemIo _systemIo;
        private readonly string _filePath;
        private readonly XmlSerializer _serializer;
        private readonly IList<DeviceEntry> _deviceEntries;
        /// <summary>
        /// Set when the file exists but cannot be read or parsed, and cleared by the next
        /// successful read; AddDevices does not consult it because it replaces the whole list.
        /// </summary>
        private bool _loadFailed;

        public DevicesPersistence(ISystemIo systemIo)
        {
            this._systemIo = systemIo;
            this._filePath = _systemIo.CombinePath(_systemIo.AppStoragePath, FileName);
            this._serializer = new XmlSerializer(typeof(List<DeviceEntry>));
            this._deviceEntries = new List<DeviceEntry>();
            // A missing file leaves the list empty without setting the failure flag.
            LoadDevices();
        }

        public IList<DeviceEntry> AddDevice(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
            {
                Logger.Info("Skip Device save -> Provided DeviceEntry is null");
                return _deviceEntries;
            }
            
            // Retrying the load here means the new entry is appended to the stored devices rather
            // than to a list that may be stale; if the retry fails too, the current list is used.
            if (_loadFailed)
            {
                LoadDevices();
            }

            try
            {
                // The entry is added before the write, so if writing throws, it stays in memory
                // but is absent from the file.
                this._deviceEntries.Add(deviceEntry);
                using (var file = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(file, _deviceEntries);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to save devices", e);
            }

            return _deviceEntries;
        }

        public IList<DeviceEntry> AddDevices(IList<DeviceEntry> deviceEntries)
        {
            // An empty list is skipped just like null, so this method cannot wipe the stored
            // devices; ClearDevices does that.
            if (deviceEntries == null || !deviceEntries.Any())
            {
                Logger.Info("Skip Device save -> Provided DeviceEntry is null");
                return _deviceEntries;
            }

            try
            {
                // This replaces rather than merges: with three stored entries and two passed in,
                // the list and the file end up holding only those two.
                this._deviceEntries.Clear();
                foreach (var entry in deviceEntries)
                {
                    _deviceEntries.Add(entry);
                }
                
                using (var file = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(file, _deviceEntries);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to save devices", e);
            }

            return _deviceEntries;
        }

        public IList<DeviceEntry> DeleteDevice(DeviceEntry device)
        {
            if (device == null)
            {
                Logger.Info("Skip Device delete -> Provided DeviceEntry is null");
                return _deviceEntries;
            }
            
            if (_loadFailed)
            {
                LoadDevices();
            }

            // A linear scan by serial number that stops at the first match, so only one entry is
            // removed even when several share a serial.
            var index = 0;
            foreach (var entry in _deviceEntries)
            {
                if (entry.SerialNumber.Equals(device.SerialNumber))
                {
                    break;
                }

                index++;
            }
            
            // With serials A, B, C and device B, the index stops at 1 and B is removed; when
            // nothing matches, the index equals Count, nothing is removed, and the file is still
            // rewritten.
            if (index < _deviceEntries.Count)
            {
                _deviceEntries.RemoveAt(index);
            }
            try
            {
                if (_systemIo.FileExists(_filePath))
                {
                    _systemIo.Delete(_filePath);
                }
                using (var file = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(file, _deviceEntries);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to delete device", e);
            }
            
            return _deviceEntries;
        }

        public IList<DeviceEntry> LoadDevices()
        {
            object deserializeObject = null;
            if (_systemIo.FileExists(_filePath))
            {
                try
                {
                    // The list is cleared only after a successful read, so a read or parse failure
                    // keeps the current entries.
                    using (var file = _systemIo.OpenFile(_filePath))
                    {
                        deserializeObject = _serializer.Deserialize(file);
                    }
                    _loadFailed = false;
                }
                catch (Exception e)
                {
                    _loadFailed = true;
                    Logger.Error("Failed to load devices", e);
                }
            } 

            // A null result, from a missing file or a failed read, fails this pattern and leaves
            // the current entries untouched.
            if (deserializeObject is List<DeviceEntry> devices)
            {
                _deviceEntries.Clear();
                foreach (var device in devices)
                {
                    _deviceEntries.Add(device);
                }     
            }
            
            return _deviceEntries;
        }

        /// <summary>
        /// The list is emptied only when the file exists; otherwise the in-memory entries remain.
        /// </summary>
        public void ClearDevices()
        {
            if (_systemIo.FileExists(_filePath))
            {
                _systemIo.Delete(_filePath);
                _deviceEntries.Clear();
            }
        }
    }
}
