/*
 * Keeps a set of FunctionalityEntry items in memory and mirrors it to Store.xml in app storage
 * through XmlSerializer. Loading fills the set from the file. Each add or delete changes the set
 * and then writes the whole set back to the file. Every method returns a fresh list copy of the
 * set. Exceptions are logged and swallowed, so the returned list can differ from the file after a
 * failed write. Writes contain only what is in memory, so entries on disk that were never loaded
 * are not part of what gets written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Persistence
{
    public class StorePersistence : IStorePersistence
    {
        private const string FileName = "Store.xml";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(StorePersistence));
        private readonly ISystemIo _systemIo;
        private readonly string _filePath;
        private readonly XmlSerializer _serializer;
        /// <summary>
        /// Shared state for every method; FunctionalityEntry equality decides which entries count
        /// as duplicates.
        /// </summary>
        private readonly HashSet<FunctionalityEntry> _functionalitySet;

        public StorePersistence(ISystemIo systemIo)
        {
            _systemIo = systemIo;
            _filePath = _systemIo.CombinePath(_systemIo.AppStoragePath, FileName);
            _serializer = new XmlSerializer(typeof(HashSet<FunctionalityEntry>));
            _functionalitySet = new HashSet<FunctionalityEntry>();
        }

        public IList<FunctionalityEntry> LoadStorePersistance()
        {
            object obj = null;

            if (_systemIo.FileExists(_filePath))
            {
                try
                {
                    // The set is cleared only when the file exists; if deserializing then fails,
                    // the set stays empty and an empty list is returned.
                    _functionalitySet.Clear();
                    using (var stream = _systemIo.OpenFile(_filePath))
                    {
                        obj = _serializer.Deserialize(stream);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to load store persistance", e);
                }
            }

            // A null result, from a missing file or a failed read, or an empty set leaves the
            // in-memory set unchanged.
            if (obj is HashSet<FunctionalityEntry> inAppFunctionality && inAppFunctionality.Any())
            {
                _functionalitySet.UnionWith(inAppFunctionality);
            }

            return _functionalitySet.ToList();
        }

        public IList<FunctionalityEntry> AddFunctionality(FunctionalityEntry entry)
        {
            if (entry == null)
            {
                Logger.Info("Skip save -> Provided entry is null");
                return _functionalitySet.ToList();
            }

            try
            {
                var result = _functionalitySet.Add(entry);
                // Add returns false when an equal entry is already present; removing and re-adding
                // stores the new instance, so values outside equality are updated.
                if (!result)
                {
                    _functionalitySet.Remove(entry);
                    _functionalitySet.Add(entry);
                }

                using (var stream = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(stream, _functionalitySet);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to save entry", e);
            }

            return _functionalitySet.ToList();
        }

        public IList<FunctionalityEntry> AddFunctionalities(IList<FunctionalityEntry> entries)
        {
            // An empty list is skipped like null, so it cannot be used to empty the store; Clear
            // does that.
            if (entries == null || !entries.Any())
            {
                Logger.Info("Skip save -> Provided list is null");
                return _functionalitySet.ToList();
            }

            try
            {
                // Replaces the contents rather than merging; when entries holds equal items, the
                // first one is kept.
                _functionalitySet.Clear();
                foreach (var entry in entries)
                {
                    _functionalitySet.Add(entry);
                }

                using (var stream = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(stream, _functionalitySet);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to save entries", e);
            }

            return _functionalitySet.ToList();
        }

        public IList<FunctionalityEntry> DeleteFunctionality(FunctionalityEntry entry)
        {
            if (entry == null)
            {
                Logger.Info("Skip delete -> Provided entry is null");
                return _functionalitySet.ToList();
            }

            // Done outside the try, so the entry is gone from memory even if rewriting the file
            // fails.
            _functionalitySet.Remove(entry);
            try
            {
                // Wipe the file, to ensure there are not specific remains
                if (_systemIo.FileExists(_filePath))
                {
                    _systemIo.Delete(_filePath);
                }

                using (var stream = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(stream, _functionalitySet);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to delete device", e);
            }

            return _functionalitySet.ToList();
        }

        public void Clear()
        {
            // The in-memory set is cleared only when the file exists, so entries held in memory
            // survive a call made while no file exists.
            if (_systemIo.FileExists(_filePath))
            {
                _systemIo.Delete(_filePath);
                _functionalitySet.Clear();
            }
        }
    }
}
