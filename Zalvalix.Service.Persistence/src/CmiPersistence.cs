/*
 * Stores and loads .cmi archives, each holding a DistoFile.xml model plus stereo folders, photos
 * and previews, under a base data directory where projects and documents are folders containing
 * Project.cmi or Plan.cmi. Loading extracts and deserializes the XML, checks and repairs it, then
 * derives the reference flags from the file's location. Saving copies user settings into metadata
 * and writes the XML back into the archive. Moves, renames and deletes copy then delete, then
 * refresh the file index with the affected paths. Data-change events from the shared context
 * trigger automatic saves, and archive access in the load, save, photo, preview and stereo methods
 * runs under one re-entrant lock.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileSerialization;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Disto;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Service.Persistence
{
    /// <summary>
    /// Implements all functions for handling the disto file in the persistence layer
    /// </summary>
    public class CmiPersistence : ICmiPersistence
    {
        /// <summary>
        /// Shared by all instances; records load failures, conversion progress and the timing of
        /// stereo compression and extraction.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(CmiPersistence));

        // This is for the filename e.g Project_2017-11-21T133656.cmi
        // This string is only used to create the default filename
        private const string DefaultNameFormat = "Project_{0:yyyy-MM-ddTHHmmss}";
        /// <summary>
        /// Archive entry name for a scene preview; the scene id fills the placeholder, so each
        /// scene has its own root-level entry, written by CompressPreview and read by
        /// ExtractPreview.
        /// </summary>
        private const string PreviewNameFormat = "{0}.preview.jpg";

        // Used to find the Project.cmi of the project folder.
        private const string ProjectFileName = "Project.cmi";
        /// <summary>
        /// Marks a document folder: a cmi in a folder that also holds this file counts as
        /// referenced by a document, and ConvertToDocument stores a converted plan under this name.
        /// </summary>
        private const string DocumentFileName = "Plan.cmi";

        // Used for export of the 2D and 3D-Sketch, search only the current project
        public const string SketchPhotoName = "SketchFoto.jpg";
        /// <summary>
        /// Both photo names serve twice: as the file name in app storage and as the entry name
        /// inside the archive folder named by the document id.
        /// </summary>
        public const string P2PMeasure3DPhotoName = "P2PMeasure3D.jpg";

        // Used for file search and create filename.
        private const string CmiFileExtension = "cmi";
        /// <summary>
        /// Composite format used by GetFileName; the sanitized name replaces the placeholder and
        /// the extension follows it.
        /// </summary>
        private const string CmiFileFormat = "{0}.cmi";

        /// <summary>
        /// Folders with this suffix under BasePath are the inputs of ConvertStereoDirectories.
        /// </summary>
        private const string DirectorySearchPattern = "*.stereo";
        private const string CmiFileSearchPattern = "*.cmi";

        // File in Disto.File xml format (DistoFile)
        private const string DistoFileXmlName = "DistoFile.xml";

        /// <summary>
        /// File system access, including the base data directory, the app storage path and the file
        /// index that is refreshed after moves, renames and deletes.
        /// </summary>
        private readonly ISystemIo _systemIo;
        private readonly IBitmapUtility _bitmapUtility;
        /// <summary>
        /// Reads and writes entries inside a cmi archive; each call here passes the archive path
        /// explicitly.
        /// </summary>
        private readonly IFileCompression _fileCompression;
        /// <summary>
        /// Shared application state: raises DataChanged, holds the working stereo directory, and
        /// holds the active document and scene whose paths are updated on rename and delete.
        /// </summary>
        private readonly DataContext _dataContext;
        /// <summary>
        /// Source of the user and company values copied into the metadata of every saved file.
        /// </summary>
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// One serializer instance is created here and reused for every load and save.
        /// </summary>
        private readonly DistoFileSerializer _serializer;

        /// <summary>
        /// Guards archive access; a C# lock is re-entrant on the same thread, which LoadDistoFile
        /// relies on when the naming repair calls SaveDistoFile, and SaveDistoFile relies on when
        /// AddDistoFileModel locks again.
        /// </summary>
        private readonly object _fileLock = new object();

        /// <summary>
        /// Creates a class with the capabilities for handling the disto file (cmi)
        /// </summary>
        /// <param name="systemIo">interface for system file handling</param>
        /// <param name="fileCompression">interface for all file compression operations</param>
        /// <param name="dataContext"></param>
        /// <param name="settingsService"> interface for all settings</param>
        /// <param name="bitmapUtility"> interface for all bitmap operations</param>
        public CmiPersistence(ISystemIo systemIo, IFileCompression fileCompression, DataContext dataContext,
            ISettingsService settingsService, IBitmapUtility bitmapUtility)
        {
            _systemIo = systemIo;
            _fileCompression = fileCompression;
            _dataContext = dataContext;
            _settingsService = settingsService;
            _bitmapUtility = bitmapUtility;
            // Subscribing in the constructor means every data change in the context triggers a
            // save through DataContextOnDataChanged while this object stays subscribed.
            _dataContext.DataChanged += DataContextOnDataChanged;

            _serializer = new DistoFileSerializer();
        }

        /// <summary>
        /// Default locations hang off this directory: unsaved files, detached scenes, new projects
        /// and the target of the stereo conversion.
        /// </summary>
        private string BasePath => _systemIo.AlrinorDataDirectory;

        /// <summary>
        /// Nothing is saved while no file is open. A sketch change writes the XML model and
        /// recompresses the active scene's stereo folder; any other change writes only the XML.
        /// </summary>
        private void DataContextOnDataChanged(object sender, DataChangeEventArgs dataChangeEventArgs)
        {
            if (_dataContext.File != null)
            {
                if (dataChangeEventArgs.DataType == ChangedDataType.Sketch)
                {
                    /* Save automatically when the 3D sketch has changed: */
                    // SketchModel - Included in DistoFile.xml
                    // StereoModel - Not included in DistoFile.xml
                    SaveDistoFile(_dataContext.File);
                    // Stereo data lives outside DistoFile.xml, so it is compressed separately from
                    // the working stereo directory; this needs ActiveScene to be set whenever a
                    // sketch change is raised.
                    SaveStereoData(_dataContext.File, _dataContext.ActiveScene.Scene.Id);
                }
                else
                {
                    SaveDistoFile(_dataContext.File);
                }
            }
        }

        /// <inheritdoc />
        public ISettingsService SettingsService => _settingsService;

        #region FileHandling

        /// <inheritdoc />
        public IList<string> GetCmiFilePaths()
        {
            // Passes 0 as count, the same value GetProjectItemsPaths and GetDocumentItemsPaths
            // pass; how ISystemIo reads that value decides the size of the list.
            var allUncheckedSceneDataDirs = GetMostRecentCmiFilePaths(0).ToList();
            return allUncheckedSceneDataDirs;
        }

        /// <inheritdoc />
        public IList<string> GetProjectItemsPaths(DistoFile project)
        {
            // Lists the project's cmi files, Project.cmi included, which is removed below.
            var result = _systemIo.GetMostRecentDirectoryContentFiles(project.LocalPath, CmiFileSearchPattern, 0);
            var projectFolderPath = _systemIo.GetDirectory(project.LocalPath);

            var projectFilePath = _systemIo.CombinePath(projectFolderPath, ProjectFileName);
            // Remove both drops Project.cmi from the item list and tells whether the folder is a
            // project; when it was absent the whole list is discarded and an empty one returned.
            if (result.Remove(projectFilePath))
                return result;

            Logger.Error("No Project file found in " + project.LocalPath);
            return new List<string>();
        }

        /// <inheritdoc />
        public IList<string> GetDocumentItemsPaths(DistoFile document)
        {
            // Same listing as for projects, but nothing is filtered, so Plan.cmi itself stays in
            // the result.
            return _systemIo.GetMostRecentDirectoryContentFiles(document.LocalPath, CmiFileSearchPattern, 0);
        }

        /// <inheritdoc />
        public IList<string> GetMostRecentCmiFilePaths(int count)
        {
            // Searches the whole base directory; the count and the ordering are applied by
            // ISystemIo.
            return _systemIo.GetAllMostRecentFiles(BasePath, CmiFileSearchPattern, count);
        }

        /// <inheritdoc />
        public IList<string> GetMostRecentPlanCmiFilePaths(int count)
        {
            return _systemIo.GetMostRecentPlanFiles(BasePath, CmiFileSearchPattern, count);
        }

        /// <inheritdoc />
        public bool CmiFilePathExists(string documentPath, string sceneCmiFileName)
        {
            // sceneCmiFileName is expected without extension and is looked up next to the
            // document, e.g. a document at X/Kitchen/Plan.cmi and name Scan1 test
            // X/Kitchen/Scan1.cmi.
            return _systemIo.FileExists(_systemIo.CombinePath(_systemIo.GetDirectory(documentPath), sceneCmiFileName + ".cmi"));
        }

        /// <inheritdoc />
        public IList<string> GetMostRecentDocumentCaptureCmiFilePaths(DistoFile project, int count)
        {
            // Project-folder results come first, then project-less files from the base directory;
            // count applies to each call, so the list can hold up to twice count entries, and
            // nothing is de-duplicated.
            var captureList = new List<string>();

            // Project files
            if (project != null)
                captureList
                    .AddRange(_systemIo.GetMostRecentSingleCmiFiles(_systemIo.GetDirectory(project.LocalPath), CmiFileSearchPattern, count));

            // Project-less cmi
            captureList.AddRange(_systemIo.GetMostRecentSingleCmiFiles(BasePath, CmiFileSearchPattern, count));
            return captureList;
        }

        /// <inheritdoc />
        public IList<string> GetMostRecentCmiProjectsPaths(int count)
        {
            return _systemIo.GetMostRecentProjects(BasePath, CmiFileSearchPattern, count);
        }

        /// <inheritdoc />
        public DistoFile DetachSceneFromDocument(DistoFile document, DistoFile scene)
        {
            // The scene keeps its file name but moves to the base directory, e.g.
            // X/Kitchen/Scan1.cmi becomes BasePath/Scan1.cmi.
            var newFileName = _systemIo.GetName(scene.LocalPath);
            var newPath = _systemIo.CombinePath(BasePath, newFileName);
            var oldPath = scene.LocalPath;
            // It's not allowed to move the file as this triggers file watcher upon it and this messes things up.
            _systemIo.CopyFile(scene.LocalPath, newPath);
            _systemIo.Delete(scene.LocalPath);

            // The same object is updated and returned rather than reloaded, so
            // ReferencedByDocument and ReferencedByProject keep their old values until the next
            // load or save.
            scene.LocalPath = newPath;
            // Both paths are refreshed so the index drops the old entry and learns the new one.
            _systemIo.RefreshFileIndex(new[] { oldPath, newPath });
            return scene;
        }

        /// <inheritdoc />
        public DistoFile GetDocumentScene(DistoFile document, string sceneFileName)
        {
            var documentParentDirectory = _systemIo.GetDirectory(document.LocalPath);
            var fileName = _systemIo.CombinePath(documentParentDirectory, sceneFileName);
            // The extension is added here, so sceneFileName must come without it.
            return LoadDistoFile($@"{fileName}.{CmiFileExtension}");
        }

        /// <inheritdoc />
        public DistoFile LoadDistoFileForName(string name)
        {
            // Root is stereo DataPath
            var path = _systemIo.CombinePath(BasePath, name);
            // Relative to BasePath, so name is a file name with its extension, such as Scan1.cmi.
            return LoadDistoFile(path);
        }

        /// <inheritdoc />
        public DistoFile LoadDistoFile(string cmiFilePath)
        {
            // Loading may save through the naming repair, which takes this lock again on the same
            // thread; that nesting works because the lock is re-entrant.
            lock (_fileLock)
            {
                DistoFile distoFile = null;

                using (var memory = new MemoryStream())
                {
                    try
                    {
                        // Only the XML entry is read; stereo folders and photos stay packed in the
                        // archive.
                        _fileCompression.ExtractFile(cmiFilePath, DistoFileXmlName, memory);
                        // Rewinds so the deserializer starts at the first byte of the extracted
                        // XML.
                        memory.Seek(0, SeekOrigin.Begin);
                        distoFile = _serializer.Deserialize(memory);
                        // An unsupported version or missing content returns null; a passing check
                        // may already have removed bad openings and rewritten the name into the
                        // archive.
                        if (!ConsistencyCheck(distoFile, cmiFilePath))
                        {
                            return null;
                        }

                        // set generated data
                        distoFile.LocalPath = cmiFilePath;
                        distoFile.FileSize = _systemIo.FileSize(cmiFilePath);
                        distoFile.ReferencedByDocument = IsInDocument(distoFile);
                        distoFile.ReferencedByProject = IsInProject(distoFile);
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged and swallowed. A failure in extraction or
                        // deserialization yields null, while one after deserialization returns the
                        // object with whichever generated fields were already set.
                        Logger.Error($"Error reading the disto file at path: {cmiFilePath}.", ex);
                    }
                }

                return distoFile;
            }
        }

        /// <inheritdoc />
        public bool IsInDocument(DistoFile distoFile)
        {
            // A file directly in the base directory never belongs to a document; otherwise it does
            // when Plan.cmi sits in the same folder, e.g. BasePath/Kitchen/Scan1.cmi next to
            // BasePath/Kitchen/Plan.cmi. Plan.cmi itself also qualifies.
            string parentDirectory = _systemIo.GetDirectory(distoFile.LocalPath);
            if (parentDirectory != BasePath)
            {
                string ParentDirectoryDistoFile = _systemIo.CombinePath(parentDirectory, DocumentFileName);
                return _systemIo.FileExists(ParentDirectoryDistoFile);
            }

            return false;
        }

        /// <inheritdoc />
        public bool IsInProject(DistoFile distoFile)
        {
            // Project.cmi itself is never counted as inside a project.
            if(distoFile.Content == DistoFileContents.Project)
            {
                return false;
            }

            // Checks the file's own folder, then one level up, stopping at the base directory.
            // E.g. BasePath/Site/Kitchen/Scan1.cmi looks for BasePath/Site/Kitchen/Project.cmi,
            // then BasePath/Site/Project.cmi, which covers documents inside project subfolders.
            string parentDirectory = _systemIo.GetDirectory(distoFile.LocalPath);
            if (parentDirectory != BasePath)
            {
                string ParentDirectoryDistoFile = _systemIo.CombinePath(parentDirectory, ProjectFileName);
                if (_systemIo.FileExists(ParentDirectoryDistoFile))
                {
                    return true;
                }

                /* This is the case if an complete project is imported within a project.*/
                parentDirectory = _systemIo.GetDirectory(parentDirectory);
                if (parentDirectory != BasePath)
                {
                    ParentDirectoryDistoFile = _systemIo.CombinePath(parentDirectory, ProjectFileName);
                    if (_systemIo.FileExists(ParentDirectoryDistoFile))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the distoFile is consistent before using it.
        /// </summary>
        private bool ConsistencyCheck(DistoFile file, string cmiFilePath)
        {
            // The version is checked first, so a file with a newer major format is rejected before
            // its content is inspected.
            if (!CheckDistoFileVersion(file))
            {
                Logger.Error($"Disto file has wrong version: {file.DistoFileVersion}, allowed is major max: {1}");
                return false;
            }

            // Each content type must carry its payload: a project its Project, a scene at least
            // one scene, a plan at least one document; None always fails, and Document content
            // passes with no further check.
            if (file.Content == DistoFileContents.None ||
                (file.Content == DistoFileContents.Project && file.Project == null) ||
                (file.Content == DistoFileContents.Scene && !file.Scenes.Any()) ||
                (file.Content == DistoFileContents.Plan && !file.Documents.Any()))
            {
                return false;
            }

            // Repairs run only on files that passed, and the naming repair can write the file back
            // to disk.
            RemoveInvalidOpenings(file);
            CheckAndCorrectNaming(file, cmiFilePath);

            return true;
        }

        private bool CheckDistoFileVersion(DistoFile distoFile)
        {
            // Version.Parse throws on a missing or malformed string; in LoadDistoFile that ends in
            // the catch. E.g. "1.3" has major 1 and passes, "2.0" fails.
            var file = Version.Parse(distoFile.DistoFileVersion);

            return 1 >= file.Major;
        }

        private void CheckAndCorrectNaming(DistoFile file, string cmiFilePath)
        {
            // Projects and documents take their name from the folder holding Project.cmi or
            // Plan.cmi; other files take it from their own file name without extension. E.g.
            // BasePath/Kitchen/Plan.cmi named "Old" is renamed "Kitchen".
            if (file.Content == DistoFileContents.Project ||
                file.Content == DistoFileContents.Document)
            {
                var parentDirectory = _systemIo.GetDirectory(cmiFilePath);
                var parentDirectoryName = _systemIo.GetName(parentDirectory);
                if (file.Name != parentDirectoryName)
                {
                    file.Name = parentDirectoryName;
                    // LocalPath is set before saving because the load has not set it yet, and
                    // SaveDistoFile would otherwise pick a default path from the name.
                    file.LocalPath = cmiFilePath;
                    SaveDistoFile(file);
                }
            }
            else if (file.Content != DistoFileContents.None)
            {
                var fileName = GetName(cmiFilePath);
                if (file.Name != fileName)
                {
                    file.Name = fileName;
                    file.LocalPath = cmiFilePath;
                    SaveDistoFile(file);
                }
            }
        }

        /// <summary>
        /// This method removes wall openings which don't have a distance or position property.
        /// Some older wall openings have been saved without that values
        /// </summary>
        private void RemoveInvalidOpenings(DistoFile file)
        {
            // Only documents with a sketch are inspected; an opening is dropped only when distance
            // from end, distance from start and position on the line are all NaN.
            foreach (Document i in file.Documents)
            {
                if (i.Sketch != null)
                {
                    foreach (SketchPolygon polygon in i.Sketch.Polygons)
                    {
                        foreach (SketchLine polyLine in polygon.PolyLines)
                        {
                            // Openings are gathered first and removed afterwards, so the
                            // collection is not changed while it is being enumerated.
                            IList<SketchWallOpening> openingsToRemove = new List<SketchWallOpening>();
                            foreach (SketchWallOpening opening in polyLine.WallOpening)
                            {
                                if (Double.IsNaN(opening.DistanceFromEnd) &&
                                    Double.IsNaN(opening.DistanceFromStart) &&
                                    Double.IsNaN(opening.PositionOnLine))
                                {
                                    openingsToRemove.Add(opening);
                                }
                            }

                            foreach (SketchWallOpening opening in openingsToRemove)
                            {
                                polyLine.WallOpening.Remove(opening);
                            }
                        }
                    }
                }
            }
        }

        private void LogBuffer(MemoryStream stream)
        {
            // Rewinds and reads the whole buffer, then logs it as UTF-8 text at debug level; the
            // stream is left at its end.
            stream.Seek(0, SeekOrigin.Begin);
            var reader = new BinaryReader(stream);
            var data = reader.ReadBytes((int) stream.Length);

            var text = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            Logger.Debug(text);
        }

        /// <inheritdoc />
        public void SaveDistoFile(DistoFile distoFile)
        {
            lock (_fileLock)
            {
                // Set the path if the file was never saved before
                if (string.IsNullOrEmpty(distoFile.LocalPath))
                    distoFile.LocalPath = _systemIo.CombinePath(BasePath, GetFileName(distoFile.Name));

                // User settings are stamped into metadata on every save, so the archive carries
                // the values current at save time.
                CopyUserDataToFile(distoFile);
                // Writes only the XML entry; stereo data is saved separately through
                // SaveStereoData.
                AddDistoFileModel(distoFile, distoFile.LocalPath);

                // Flags are recomputed after writing because the path may have just been assigned.
                distoFile.ReferencedByDocument = IsInDocument(distoFile);
                distoFile.ReferencedByProject = IsInProject(distoFile);
            }
        }

        /// <summary>
        /// Copies the user/company and logo data to the distoFile object
        /// </summary>
        /// <param name="file">the distoFile object</param>
        public void CopyUserDataToFile(DistoFile file)
        {
            // Each key is both the settings key and the lookup key in UserToMeta, which gives the
            // metadata key the value is stored under.
            CopySettingsData("user.user_name", file);
            CopySettingsData("user.user_email", file);
            CopySettingsData("user.company_name", file);
            CopySettingsData("user.company_address", file);
            CopySettingsData("user.user_position", file);
            CopySettingsData("user.company_logo", file);
        }

        /// <summary>
        /// Copies the settingsService data to the given destination distoFile object
        /// </summary>
        private void CopySettingsData(string dataType, DistoFile destinationFile)
        {
            // Translates the settings key to a metadata key and stores the current setting value
            // under it.
            string metaDataKey = Zalvalix.DataModel.ApplicationManagement.Settings.SettingsConstants.UserToMeta[dataType];
            destinationFile.SetMetaData(metaDataKey, _settingsService.GetSettingValue(dataType));
        }

        /// <summary>
        /// Removes none valid file name chars.
        /// e.g /\:*?<>|^
        /// </summary>
        public string GetNameWithValidChars(string name)
        {
            // A null or empty name is replaced by the timestamped default name instead of failing.
            if (string.IsNullOrEmpty(name))
            {
                Logger.Warn("Empty project name!");
                return GetDefaultName();
            }
            // Each invalid character splits the name, the pieces are rejoined with underscores and
            // surrounding whitespace is trimmed; e.g. if '/' and ':' are invalid, "a/b:c " becomes
            // "a_b_c".
            return string.Join("_", name.Split(_systemIo.GetInvalidFileNameChars())).Trim();
        }

        /// <inheritdoc />
        public string GetName(string path)
        {
            // Drops the last four characters, the extension plus its dot: "Scan1.cmi" has 9
            // characters, 9 - 3 - 1 = 5 gives "Scan1". The path is assumed to end in .cmi; names
            // shorter than four characters make Substring throw.
            var fileName = _systemIo.GetName(path);
            // +1 because of the '.'
            return fileName.Substring(0, fileName.Length - CmiFileExtension.Length - 1);
        }

        public bool DistoFileExist(DistoFile file)
        {
            // Tests the path currently stored on the object, not a path derived from its name.
            return _systemIo.FileExists(file.LocalPath);
        }

        /// <inheritdoc />
        public string GetPath(string filePath)
        {
            return _systemIo.GetDirectory(filePath);
        }

        public string GetDirectoryName(string filePath)
        {
            return _systemIo.GetLastDirectoryName(filePath);
        }

        /// <inheritdoc />
        public string GetFileName(string metadataName)
        {
            // Sanitizes before formatting, so "My Room" gives "My Room.cmi" and an empty name
            // gives the timestamped default plus .cmi.
            var fileName = GetNameWithValidChars(metadataName);
            return string.Format($"{CmiFileFormat}", fileName);
        }

        /// <summary>
        /// Create a default name from timestamp
        /// e.g Project_2017-11-21T133556
        /// </summary>
        private string GetDefaultName()
        {
            // Uses local time at second precision, so two calls within the same second produce the
            // same name.
            return String.Format(DefaultNameFormat, DateTime.Now);
        }

        /// <inheritdoc />
        public string GetNewFilePath(string path, string newName)
        {
            // Builds a sibling of path: X/a.cmi with newName b.cmi gives X/b.cmi; a directory path
            // gives a sibling directory.
            var parentDirectory = _systemIo.GetDirectory(path);
            var docDirectoryPath = _systemIo.CombinePath(parentDirectory, newName);
            return docDirectoryPath;
        }

        /// <inheritdoc />
        public void CreateAlrinorDirectory()
        {
            _systemIo.CreateAlrinorDirectory();
        }

        /// <inheritdoc />
        public string GetNewDirectoryPath(string path, string newName)
        {
            // Checks with System.IO directly and throws when the directory is missing; otherwise
            // newName is joined below path.
            if (Directory.Exists(path))
            {
                return _systemIo.CombinePath(path, newName);
            }

            throw new Exception("Path not valid");
        }

        /// <summary>
        /// Converts all old stereo -> disto + cmi files that are located on the ProgramData folder on the tablet
        /// </summary>
        private void ConvertStereoDirectories()
        {
            // Each *.stereo folder is converted on its own; a failure is logged and the loop
            // continues with the next one.
            var allUncheckedSceneDataDirs = _systemIo.GetDirectories(BasePath, DirectorySearchPattern);

            foreach (var stereoPath in allUncheckedSceneDataDirs)
            {
                try
                {
                    ConvertStereoToDistoFile(stereoPath);
                }
                catch (Exception e)
                {
                    Logger.Warn($"Failed to convert stereo data {stereoPath} to ditso file", e);
                }
            }
        }

        /// <summary>
        /// Converts a stereo directory into a disto file, e.g: 8262cd19-7f06-49fa-af68-357cb43ea48c.stereo/StereoData/ -> 8262cd19-7f06-49fa-af68-357cb43ea48c.cmi/StereoData/
        /// </summary>
        internal void ConvertStereoToDistoFile(string stereoPath)
        {
            var folderName = _systemIo.GetName(stereoPath);
            // Strips the extension from the folder name: "abc.stereo" becomes "abc", which names
            // the scene metadata and the archive file.
            folderName = folderName.Substring(0, folderName.Length - _systemIo.GetExtension(folderName).Length);

            // Use the parent folder of the stereo data folder, this is used for the document/project folder concept.
            var path = _systemIo.GetDirectory(stereoPath);

            Logger.Info($"Convert {stereoPath} into disto file");

            //Create new distoFile
            var newDistoFile = new DistoFile();
            // The scene's StereoDirectory decides the folder name inside the archive, so the
            // source folder is renamed to it before compression.
            var scene = new Scene {UserPath = stereoPath, MetaData = MetaDataCollection.Create(folderName)};
            newDistoFile.Scenes.Add(scene);

            // renamed path to see as name in the cmi.
            var finalFilePath = _systemIo.CombinePath(path, scene.StereoDirectory);

            _systemIo.Rename(stereoPath, finalFilePath);
            // The archive is created in the base directory even when the stereo folder sat in a
            // subfolder.
            var distoFilePath = _systemIo.CombinePath(BasePath, folderName + ".cmi");
            if (!_fileCompression.CompressDirectory(finalFilePath, distoFilePath))
            {
                // On failure the folder stays under its new name and no XML model is written.
                Logger.Error($"Failed to compress folder {finalFilePath} to {distoFilePath}, stereo data kept");
                return;
            }

            // The renamed source folder is deleted only after compression reported success.
            _systemIo.Delete(finalFilePath);

            //Add in cmi
            AddDistoFileModel(newDistoFile, distoFilePath);
        }

        /// <summary>
        /// When some data has changed (for example: improve data optimization,
        /// measure result added, sketch) the new DistoFile is stored in the cmi file.
        /// </summary>
        private void AddDistoFileModel(DistoFile distoFile, string distoFilePath)
        {
            /*IMPORTANT: Do not remove this, because the next block saves the DistoFile.*/
            CheckDirectory(distoFilePath);
            // Serializes into memory first, then adds the bytes as the DistoFile.xml entry at the
            // archive root.
            using (var memoryStream = new MemoryStream())
            {
                _serializer.Serialize(distoFile, memoryStream);
                /*IMPORTANT: This is important so that the data in memoryStream can be used.*/
                memoryStream.Position = 0;
                // Only the archive write is locked; serialization runs before the lock is taken.
                lock (_fileLock)
                {
                    _fileCompression.AddFile(DistoFileXmlName, string.Empty, memoryStream, distoFilePath);
                }
            }
        }

        /// <summary>
        /// Creates the files in the directory if missing
        /// </summary>
        private void CheckDirectory(string distoFilePath)
        {
            var directory = _systemIo.GetDirectory(distoFilePath);

            if (!_systemIo.DirectoryExists(directory))
            {
                _systemIo.CreateFolder(directory);
            }
        }

        /// <inheritdoc />
        public Scene DeployStereoDataForImaging(DistoFile file, IdType sceneId)
        {
            // Returns null when no scene has that id; otherwise replaces the working stereo
            // directory with that scene's data.
            lock (_fileLock)
            {
                // Get stereo directory from Capture
                var scene = file.Scenes.FirstOrDefault(s => s.Id.Equals(sceneId));
                if (scene == null)
                {
                    // No matching scene given
                    return null;
                }

                var stereoDirPath = _dataContext.StereoDirectory;
                if (_systemIo.DirectoryExists(stereoDirPath))
                {
                    try
                    {
                        // Old imaging data is removed so extracted files don't mix with a previous
                        // scene's; a failed delete is logged and extraction still proceeds.
                        _systemIo.DeleteDirectory(stereoDirPath);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("Failed to delete previous imaging data!", e);
                    }
                }

                Logger.Info($"Extract stereo data from {file.LocalPath} to {stereoDirPath}/{scene.StereoDirectory}");

                var startTime = DateTime.Now;
                // Extracts the scene's folder entry into the working directory, giving
                // StereoDirectory/<scene folder>, the path SaveStereoData later compresses back.
                _fileCompression.ExtractFolder(file.LocalPath, scene.StereoDirectory, stereoDirPath);
                var duration = (DateTime.Now - startTime).TotalMilliseconds;

                Logger.Info($"... extract stereo data done, duration={duration}ms");
                return scene;
            }
        }

        /// <inheritdoc />
        public void SaveStereoData(DistoFile file, IdType sceneId)
        {
            lock (_fileLock)
            {
                // First throws when no scene matches, unlike DeployStereoDataForImaging, which
                // returns null.
                var scene = file.Scenes.First(s => s.Id.Equals(sceneId));

                // Reads from the folder DeployStereoDataForImaging fills, so that must have run
                // for this scene first.
                var stereoDirectoryPath = _systemIo.CombinePath(_dataContext.StereoDirectory, scene.StereoDirectory);

                // Updates only the stereo data section in the DistoFile
                CompressStereo(stereoDirectoryPath, file.LocalPath);
            }
        }

        private string GetNonEmptySplit(string[] splits, int index)
        {
            // Counts only non-empty entries, so the index skips blanks: for ["", "a", "", "b"]
            // index 1 returns "b"; an index past the last non-empty entry returns an empty string.
            var count = -1;
            for (int i = 0; i < splits.Length; i++)
            {
                if (!string.IsNullOrEmpty(splits[i]))
                {
                    count++;
                    if (count == index)
                        return splits[i];
                }
            }

            return string.Empty;
        }

        private void CompressStereo(string directory, string distoFilePath)
        {
            Logger.Info($"Start compress folder {directory} to {distoFilePath}");

            var startTime = DateTime.Now;
            // The result is only logged; callers cannot tell whether compression succeeded.
            var success = _fileCompression.CompressDirectory(directory, distoFilePath);
            double duration = (DateTime.Now - startTime).TotalMilliseconds;

            Logger.Info($"... compression success={success}, duration={duration}ms");
        }

        /// <inheritdoc />
        public void DecompressStereo(string compressedFilePath)
        {
            lock (_fileLock)
            {
                // The extracted contents go to the same path with its extension replaced by
                // "decompressed".
                var newFilePath = _systemIo.ChangeExtension(compressedFilePath, "decompressed");

                Logger.Info($"Start decompress file {compressedFilePath} to {newFilePath}");

                var startTime = DateTime.Now;
                _fileCompression.ExtractAll(compressedFilePath, newFilePath);
                var duration = (DateTime.Now - startTime).TotalMilliseconds;

                Logger.Info($"... decompression done, duration={duration}ms");
            }
        }

        /// <inheritdoc />
        public void CompressSketchFoto(DistoFile file, IdType documentId)
        {
            lock (_fileLock)
            {
                // A document id that isn't found, or a photo file that can't be opened, leaves the
                // archive unchanged.
                var document = file.Documents.FirstOrDefault(d => d.Id.Equals(documentId));
                if (document != null)
                {
                    var directoryName = document.Id.ToString();
                    // The photo is taken from app storage, where ExtractSketchFoto writes it, and
                    // stored in the archive under a folder named by the document id.
                    var jpgFilePath = _systemIo.CombinePath(_systemIo.AppStoragePath, SketchPhotoName); //don't add another / because combinepath is used
                    using (var jpgStream = _systemIo.OpenFile(jpgFilePath))
                    {
                        if (jpgStream != null)
                        {
                            _fileCompression.AddFile(SketchPhotoName, directoryName, jpgStream, file.LocalPath);
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public void CompressP2PMeasure3DPhoto(DistoFile file, IdType documentId, byte[] dataBytes)
        {
            lock (_fileLock)
            {
                // Errors are logged and swallowed, so a failed photo store does not interrupt the
                // caller.
                try
                {
                    // store the photo in the document od the sketch
                    var document = file.Documents.FirstOrDefault(d => d.Id.Equals(documentId));
                    if (document != null)
                    {
                        var directoryName = document.Id.ToString();
                        Logger.Info("Compressing sketch p2p 3d from " + file.LocalPath);
                        // The stream is read-only over the given bytes, which become the entry
                        // under the document's folder.
                        using (var stream = new MemoryStream(dataBytes, false))
                        {
                            _fileCompression.AddFile(P2PMeasure3DPhotoName, directoryName, stream, file.LocalPath);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Can't store p2p measure 3d photo", e);
                }
            }
        }

        /// <inheritdoc />
        public void ExtractSketchFoto(DistoFile file, IdType documentId)
        {
            lock (_fileLock)
            {
                var document = file.Documents.FirstOrDefault(d => d.Id.Equals(documentId));
                if (document != null)
                {
                    var directoryName = document.Id.ToString();
                    var jpgFileName = directoryName + "/" + SketchPhotoName;
                    var exportFilePath = _systemIo.CombinePath(_systemIo.AppStoragePath, SketchPhotoName); //systemio doesn't like slashes at beginning and end "/01.stereo/IMAGE/"
                    // Unlike the P2P variant, failures here are not caught and reach the caller.
                    using (var stream = _systemIo.CreateFile(exportFilePath))
                    {
                        _fileCompression.ExtractFile(file.LocalPath, jpgFileName, stream);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void ExtractP2PMeasure3DPhoto(DistoFile file, IdType documentId)
        {
            lock (_fileLock)
            {
                try
                {
                    var document = file.Documents.FirstOrDefault(d => d.Id.Equals(documentId));
                    if (document != null)
                    {
                        var directoryName = document.Id.ToString();
                        var jpgFileName = directoryName + "/" + P2PMeasure3DPhotoName;
                        // systemio doesn't like slashes at beginning and end "/01.stereo/IMAGE/"
                        var exportFilePath = _systemIo.CombinePath(_systemIo.AppStoragePath, P2PMeasure3DPhotoName);
                        Logger.Info("Extract p2p 3d photo from " + file.LocalPath + " to " + exportFilePath);

                        using (var stream = _systemIo.CreateFile(exportFilePath))
                        {
                            _fileCompression.ExtractFile(file.LocalPath, jpgFileName, stream);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Can't extract p2p measure 3d photo", e);
                }
            }
        }

        /// <inheritdoc />
        public void CompressPreview(DistoFile file, IdType sceneId, byte[] jpgData)
        {
            lock (_fileLock)
            {
                // generate the possible filename
                var fileName = string.Format(PreviewNameFormat, sceneId);

                using (var stream = new MemoryStream(jpgData))
                {
                    _fileCompression.AddFile(fileName, string.Empty, stream, file.LocalPath);
                }
            }
        }

        /// <inheritdoc />
        public byte[] ExtractPreview(DistoFile file, IdType sceneId)
        {
            lock (_fileLock)
            {
                // generate the possible filename
                var fileName = string.Format(PreviewNameFormat, sceneId);

                using (var memoryStream = new MemoryStream())
                {
                    try
                    {
                        // A missing preview surfaces as an exception and is reported as null, so
                        // callers must handle a null result.
                        _fileCompression.ExtractFile(file.LocalPath, fileName, memoryStream);
                        return memoryStream.ToArray();
                    }
                    catch (Exception e)
                    {
                        // no preview present
                        Logger.Warn("Failed to extract preview!", e);
                        return null;
                    }
                }
            }
        }

        #endregion FileHandling

        #region Project / Document Management

        /// <inheritdoc />
        public DistoFile CreateProject(string name)
        {
            // Only the in-memory object and its folder are created; nothing is written until
            // SaveDistoFile is called with it.
            var project = new DistoFile()
            {
                Content = DistoFileContents.Project,
                Project = new Project(name)
            };

            var projectDirectory = _systemIo.CombinePath(BasePath, GetNameWithValidChars(project.Name));
            // Creates a next available directory path if the path already exists.
            _systemIo.GetNextAvailableDirectoryPath(ref projectDirectory, "{0}({1})");
            _systemIo.CreateFolder(projectDirectory);
            // The project file sits in its folder as Project.cmi, which IsInProject and GetProject
            // look for.
            project.LocalPath = _systemIo.CombinePath(projectDirectory, ProjectFileName);

            return project;
        }

        /// <inheritdoc />
        public DistoFile ConvertToDocument(DistoFile file)
        {
            // Only plans can be converted; anything else throws before any change.
            if (file.Content != DistoFileContents.Plan)
            {
                throw new ArgumentException("Only a plan can be converted to a document");
            }

            file.Content = DistoFileContents.Document;

            string folderPath;

            // Uses the cached ReferencedByProject flag: a plan in a project gets its new folder
            // combined from BasePath, the plan's folder and the sanitized name, otherwise directly
            // under the base directory.
            if (BelongsToProject(file))
            {
                folderPath = _systemIo.CombinePath(BasePath, _systemIo.GetDirectory(file.LocalPath),
                    GetNameWithValidChars(file.Name));
                _systemIo.CreateFolder(folderPath);
            }
            else
            {
                folderPath = _systemIo.CombinePath(BasePath, GetNameWithValidChars(file.Name));
                _systemIo.CreateFolder(folderPath);
            }

            var path = _systemIo.CombinePath(folderPath, DocumentFileName);

            // Copy then delete instead of a move; the old path is refreshed, then SaveDistoFile
            // rewrites the XML with Document content and recomputes the flags at the new path.
            _systemIo.CopyFile(file.LocalPath, path);
            _systemIo.Delete(file.LocalPath);
            _systemIo.RefreshFileIndex(new[] { file.LocalPath });
            file.LocalPath = path;
            SaveDistoFile(file);
            return file;
        }

        /// <inheritdoc />
        public bool BelongsToProject(DistoFile file)
        {
            // Throws for unsaved files; for saved ones it returns the flag set at the last load or
            // save, without touching the disk.
            if (string.IsNullOrEmpty(file.LocalPath))
            {
                throw new Exception("The file " + file.Name + " is not stored, belongsToProject can't check unsaved files");
            }

            return file.ReferencedByProject;
        }

        /// <inheritdoc />
        public DistoFile GetProject(DistoFile file)
        {
            if (file.LocalPath == null)
            {
                return null;
            }

            // Files not in a project, without a Project object and not of Project content are
            // rejected.
            if (!BelongsToProject(file) && file.Project == null && file.Content != DistoFileContents.Project)
            {
                // not an project
                return null;
            }

            // A file carrying its own Project object is the project itself.
            if (file.Project != null)
                return file;

            var filePath = _systemIo.GetDirectory(file.LocalPath);

            // May load Plan.cmi from the file's folder to learn whether the scene sits inside a
            // document that belongs to a project.
            var document = GetDocumentFromScene(file);

            //to go to the outer parent directory
            if (filePath != BasePath && (file.Content == DistoFileContents.Document || (document != null && document.ReferencedByProject)))
            {
                filePath = _systemIo.GetDirectory(filePath);
            }

            // A missing or invalid Project.cmi yields null through LoadDistoFile.
            return LoadDistoFile(_systemIo.CombinePath(filePath, ProjectFileName));
        }

        /// <inheritdoc />
        public DistoFile GetDocumentFromScene(DistoFile file)
        {
            // Document files return themselves; files without scenes or without a path return
            // null; otherwise Plan.cmi in the same folder is loaded, giving null when there is
            // none.
            if (file.Content == DistoFileContents.Document)
            {
                return file;
            }
            else if (file.Scenes.FirstOrDefault() == null || file.LocalPath == null)
            {
                return null;
            }

            var parentPath = _systemIo.GetDirectory(file.LocalPath);
            return LoadDistoFile(_systemIo.CombinePath(parentPath, DocumentFileName));
        }

        /// <inheritdoc />
        public DistoFile MoveScene(DistoFile source, DistoFile destination)
        {
            // The destination must be a project or document and the source must hold at least one
            // scene; otherwise null is returned and nothing moves.
            if (!((destination.Content == DistoFileContents.Project || destination.Content == DistoFileContents.Document) && source.Scenes.Any()))
            {
                Logger.Error("Can't move scene - the destination item is not a project/document or no scenes to move");
                return null;
            }

            var fileName = _systemIo.GetName(source.LocalPath);
            var destinationDirectory = _systemIo.GetDirectory(destination.LocalPath);
            // The file keeps its name and lands in the destination's folder, e.g.
            // BasePath/Scan1.cmi to BasePath/Site/Scan1.cmi.
            var destinationPath = _systemIo.CombinePath(destinationDirectory, fileName);

            // It's not allowed to move the file as this triggers file watcher upon it and this messes things up.
            var oldFilePath = source.LocalPath;
            _systemIo.CopyFile(source.LocalPath, destinationPath);
            _systemIo.Delete(source.LocalPath);
            source.LocalPath = destinationPath;

            _systemIo.RefreshFileIndex(new[] { oldFilePath, destinationPath });
            // Reloads from the new path so name, size and reference flags reflect the new
            // location; the passed object only gets its path updated.
            return LoadDistoFile(source.LocalPath);
        }

        /// <inheritdoc />
        public DistoFile MoveDocumentPlan(DistoFile source, DistoFile destination)
        {
            // Needs a Project object on the destination and at least one document in the source.
            if (destination.Project == null || !source.Documents.Any())
            {
                Logger.Error("Can't move Document - the destination item is not a project or no documents to move");
                return null;
            }

            var fileName = _systemIo.GetName(source.LocalPath);
            var projectDirectory = _systemIo.GetDirectory(destination.LocalPath);
            var destinationPath = _systemIo.CombinePath(projectDirectory, fileName);

            // It's not allowed to move the file as this triggers file watcher upon it and this messes things up.
            var oldFilePath = source.LocalPath;
            _systemIo.CopyFile(source.LocalPath, destinationPath);
            _systemIo.Delete(source.LocalPath);
            source.LocalPath = destinationPath;

            // Both paths are refreshed; the second is rebuilt from the project folder and equals
            // destinationPath.
            _systemIo.RefreshFileIndex(new[] { oldFilePath, _systemIo.CombinePath(projectDirectory, fileName) });
            return LoadDistoFile(source.LocalPath);
        }

        /// <inheritdoc />
        public DistoFile MoveDocumentToProject(DistoFile source, DistoFile destination)
        {
            // Only the destination is checked; the source's whole folder moves.
            if (destination.Project == null)
            {
                Logger.Error("Can't move Document - the destination item is not a project");
                return null;
            }

            var fileName = _systemIo.GetName(source.LocalPath);
            var documentDirectoryPath = _systemIo.GetDirectory(source.LocalPath);
            var documentDirectoryName = _systemIo.GetName(documentDirectoryPath);
            var projectDirectory = _systemIo.GetDirectory(destination.LocalPath);
            // The document folder keeps its name under the project: BasePath/Kitchen/Plan.cmi
            // moved into BasePath/Site gives BasePath/Site/Kitchen/Plan.cmi.
            var destinationDirectoryPath = _systemIo.CombinePath(projectDirectory, documentDirectoryName);
            var destinationPath = _systemIo.CombinePath(destinationDirectoryPath, fileName);

            // The old file list is taken before the folder is deleted and materialized right away,
            // so it still holds the old paths after the delete.
            var oldFileList = Directory.EnumerateFiles(documentDirectoryPath).ToList();
            // It's not allowed to move the file as this triggers file watcher upon it and this messes things up.
            _systemIo.CopyFolder(documentDirectoryPath, destinationDirectoryPath);

            // Evaluated lazily when ToArray runs below; the destination still exists then, so it
            // lists the copied files.
            var newFileList = Directory.EnumerateFiles(destinationDirectoryPath);
            _systemIo.DeleteDirectory(documentDirectoryPath);
            source.LocalPath = destinationPath;

            // The project file, every old file and every new file are refreshed so the index
            // reflects both folders.
            _systemIo.RefreshFileIndex(new[] { destination.LocalPath });
            _systemIo.RefreshFileIndex(oldFileList.ToArray());
            _systemIo.RefreshFileIndex(newFileList.ToArray());
            return LoadDistoFile(source.LocalPath);
        }

        /// <inheritdoc />
        public string RenameCmiFile(string path, string newName)
        {
            // Builds the sibling path for newName; if it is taken, GetNextAvailableCmiFilePath
            // replaces it with a free one, and that final path is used and returned.
            var parentDirectory = GetNewFilePath(path, newName);
            _systemIo.GetNextAvailableCmiFilePath(ref parentDirectory);
            _systemIo.Rename(path, parentDirectory);
            _systemIo.RefreshFileIndex(new[] { path, parentDirectory });

            // Only one of the active document or active scene is updated, the document taking
            // precedence; otherwise it would keep pointing at the old path.
            if (_dataContext.ActiveDocument?.LocalFilePath != null && _dataContext.ActiveDocument.LocalFilePath == path)
            {
                _dataContext.ActiveDocument.LocalFilePath = parentDirectory;
            }
            else if (_dataContext.ActiveScene?.LocalFilePath != null && _dataContext.ActiveScene.LocalFilePath == path)
            {
                _dataContext.ActiveScene.LocalFilePath = parentDirectory;
            }

            return parentDirectory;
        }

        /// <inheritdoc />
        public string RenameDirectory(string path, string newName, DistoFileContents fileContents)
        {
            // Only project and document folders can be renamed; single files go through
            // RenameCmiFile.
            if (fileContents != DistoFileContents.Document && fileContents != DistoFileContents.Project)
            {
                throw new Exception("Wrong DistoFileContents (No project/document)");
            }

            var parentDirectory = _systemIo.CombinePath(_systemIo.GetDirectory(path), newName);
            _systemIo.GetNextAvailableDirectoryPath(ref parentDirectory, "{0}({1})");

            // The old folder path and its cmi files are gathered before the rename and the new cmi
            // files after, so the index sees both sides.
            var indexPaths = new List<string>();
            indexPaths.Add(path);
            indexPaths.AddRange(_systemIo.GetFiles(path, CmiFileSearchPattern));

            _systemIo.Rename(path, parentDirectory);

            indexPaths.AddRange(_systemIo.GetFiles(parentDirectory, CmiFileSearchPattern));
            _systemIo.RefreshFileIndex(indexPaths.ToArray());
            // Returns the path of the folder's main file, Project.cmi or Plan.cmi, under the new
            // folder name.
            var filename = fileContents == DistoFileContents.Project ? ProjectFileName : DocumentFileName;
            return _systemIo.CombinePath(parentDirectory, filename);
        }

        /// <inheritdoc />
        public void DeleteDistoFile(DistoFile file)
        {
            // Projects and documents are removed with their whole folder, including every scene
            // and plan inside it.
            if (file.Content == DistoFileContents.Project || file.Content == DistoFileContents.Document)
            {
                _systemIo.DeleteDirectory(_systemIo.GetDirectory(file.LocalPath));
                _systemIo.RefreshFileIndex(new[] { file.LocalPath, _systemIo.GetDirectory(file.LocalPath) });
            }
            else if (file.Content != DistoFileContents.None)
            {
                // Plans and scenes are single files; content other than these four and None still
                // has its file deleted before the error is logged, and None deletes nothing.
                _systemIo.Delete(file.LocalPath);
                _systemIo.RefreshFileIndex(new[] { file.LocalPath });
                // The comparisons below dereference ActiveDocument for plans and ActiveScene for
                // scenes directly, so the matching one must be set when such a file is deleted.
                if (file.Content == DistoFileContents.Plan)
                {
                    //deleting the current active doc file
                    if (_dataContext.ActiveDocument.LocalFilePath == file.LocalPath)
                    {
                        // set to null in order for the saveactivecmifile to do nothing, expecting the app to exit or some other active doc
                        _dataContext.ActiveDocument.LocalFilePath = null;
                    }
                }
                else if (file.Content == DistoFileContents.Scene)
                {
                    //deleting the current active doc file
                    if (_dataContext.ActiveScene.LocalFilePath == file.LocalPath)
                    {
                        // set to null in order for the saveactivecmifile to do nothing, expecting the app to exit or some other active doc
                        _dataContext.ActiveScene.LocalFilePath = null;
                    }
                }
                else
                {
                    Logger.Error("DeleteFile: Wrong Content type");
                }
            }
        }

        /// <inheritdoc />
        public void DeleteDocumentFromDistoFile(DistoFile file, Document document)
        {
            // This part is for the case of old disto files, where one document was saved in one disto-file.
            if (ContainsSingleDoc(file, document.Id))
            {
                // When the file holds only this item, a plan with this document or a scene file
                // whose scene has this id, the whole file is deleted instead of being edited.
                DeleteDistoFile(file);
            }
            else
            {
                // Remove possible sketch photo
                if (document.Sketch != null && document.Sketch.SketchType == SketchType.Measure3D)
                {
                    // Measure3D documents keep their photos under a folder named by the document
                    // id, so that folder is removed from the archive first.
                    var directoryName = document.Id.ToString();
                    lock (_fileLock)
                    {
                        _fileCompression.DeleteDirectory(file.LocalPath, directoryName);
                    }
                }

                var doc = file.Documents.FirstOrDefault(d => d.Id.Equals(document.Id));
                if (doc != null)
                {
                    // Removes the matching entry found by id, not by reference, and saves so the
                    // archive's XML no longer lists it.
                    file.Documents.Remove(doc);
                    SaveDistoFile(file);
                }
                else
                {
                    Logger.Error("Document not in DistoFile!");
                }
            }
        }

        private bool ContainsSingleDoc(DistoFile file, IdType id)
        {
            // Plan content with the id among its documents, or Scene content with the id among its
            // scenes, counts as a single-item file.
            if (file.Documents.Any(i => i.Id.Equals(id)) && file.Content == DistoFileContents.Plan)
                return true;

            if (file.Scenes.Any(i => i.Id.Equals(id)) && file.Content == DistoFileContents.Scene)
                return true;

            return false;
        }

        #endregion Project / Document Management

        #region Current

        /// <inheritdoc />
        public JpgImage GetSketchPhoto()
        {
            // Reads the copy ExtractSketchFoto wrote to app storage, so that must run first for
            // the wanted document.
            var exportFilePath = _systemIo.CombinePath(_systemIo.AppStoragePath, SketchPhotoName);
            return LoadImage(exportFilePath);
        }

        /// <inheritdoc />
        public JpgImage GetMeasure3DPhoto()
        {
            // Reads the copy ExtractP2PMeasure3DPhoto wrote to app storage, so that must run
            // first.
            var exportFilePath = _systemIo.CombinePath(_systemIo.AppStoragePath, P2PMeasure3DPhotoName);
            return LoadImage(exportFilePath);
        }

        /// <summary>
        /// Loads an image from file and calculates the p2pMeasure stereo2d point positions
        /// </summary>
        private JpgImage LoadImage(string imagePath)
        {
            // Reads the whole file; a missing file makes File.ReadAllBytes throw. Only width and
            // height are derived, by the bitmap utility, and the bytes are stored unchanged.
            var imageData = File.ReadAllBytes(imagePath);
            _bitmapUtility.CalculateBitmapSize(imageData, out int width, out int height);
            var jpgImage = new JpgImage();
            jpgImage.Width = width;
            jpgImage.Height = height;
            jpgImage.Data = imageData;
            return jpgImage;
        }

        #endregion Current
    }
}
