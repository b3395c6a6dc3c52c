/*
 * Wraps the active scene: exposes its title, date and dataset readiness, edits its lines and
 * areas, drives stereo computations, and creates, loads, renames and deletes scene files through
 * the file service and the shared data context. Edits, rename, delete, undo and recalculation take
 * one static lock shared by all instances, and each edit also stamps the file with the user name
 * and modification date. Recalculation walks every line and area and asks the stereo service for a
 * scene point only where the stored one is missing or its computation state ranks below the scene
 * state. It then recomputes lengths and the area only for what changed. Failures in single
 * computations are logged and leave old values, null or NaN, but a line throws
 * SceneNotReadyException while the dataset is not ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.DistoFileManagement;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.RealityCapture
{
    public class SceneService : ISceneService
    {
        private readonly DataContext _dataContext;
        private readonly DistoFileService _fileService;
        private readonly INumberLocalization _numberLocalization;
        private readonly ITextLocalization _textLocalization;
        private readonly ISettingsService _settingsService;
        private readonly IStereoService _stereoService;
        private readonly DeviceInfo _deviceInfo;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SceneService));
        /// <summary>
        /// Static, so all instances serialize on the same lock.
        /// </summary>
        private static readonly object ComputationLock = new object();

        public SceneService(DataContext dataContext, IStereoService steroService, DistoFileService fileService, INumberLocalization localization, ITextLocalization textLocalization, ISettingsService settingsService, DeviceInfo deviceInfo)
        {
            _dataContext = dataContext;
            _stereoService = steroService;
            _fileService = fileService;
            _numberLocalization = localization;
            _textLocalization = textLocalization;
            _settingsService = settingsService;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Read through the data context on every access, so it follows whichever scene is active;
        /// the title and date getters treat null as no scene.
        /// </summary>
        public Scene ActiveScene => _dataContext.ActiveScene.Scene;

        public string SceneTitle
        {
            get
            {
                // A missing Name entry gives an empty string rather than an exception.
                if (ActiveScene == null || !ActiveScene.MetaData.Contains("Name"))
                {
                    return string.Empty;
                }

                return ActiveScene.MetaData.GetValue("Name");
            }
        }

        public string SceneDate
        {
            get
            {
                if (ActiveScene == null || !ActiveScene.MetaData.Contains("TimeStamp"))
                {
                    return string.Empty;
                }

                return GetLocalizedSceneDate();
            }
        }

        public bool DatasetReady => _stereoService.DatasetReady;

        /// <summary>
        /// Ready once the processed frame reaches the last frame index: with FrameCount 10,
        /// ProcessedFrame must be 9 or more.
        /// </summary>
        public bool IsComputationReady => _stereoService.ProcessedFrame >= _stereoService.Info.FrameCount - 1;

        public Pose BasePose => _stereoService.BasePose;
        
        private void UpdateLastModify()
        {
            // The user name is read from the settings key on every edit.
            var userName = _settingsService.GetSettingValue("user.user_name");
            _dataContext.File.LastModifiedBy = userName;
            _dataContext.File.UpdateLastModifiedDate();
        }

        private string GetLocalizedSceneDate()
        {
            try
            {
                var timeStamp = ActiveScene.MetaData.GetValue("TimeStamp");
                // DateTime.Parse uses the current culture; a parse failure is caught below and
                // gives an empty string.
                var date = DateTime.Parse(timeStamp);
                return _numberLocalization.GetLocalizedDate(date);
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to localize scene date", exception);
                return string.Empty;
            }
        }

        public bool DeleteScene()
        {
            lock (ComputationLock) {
                return _fileService.DeleteItem(_dataContext.File);
            }
        }

        public void RenameScene(string newName)
        {
            lock (ComputationLock) {
                // The modification stamp and LocalPath change only when the rename succeeds; on
                // failure the file is left as it was.
                if (_fileService.TryRenameItem(_dataContext.File, newName, out var newPath))
                {
                    UpdateLastModify();
                    _dataContext.File.LocalPath = newPath;
                }
            }
        }

        public void Undo(Scene scene)
        {
            lock (ComputationLock) {
                // The current state is saved before Update replaces the scene and written back
                // after, so undo restores geometry but keeps the computation state. Points below
                // that state are then recomputed; the lock is reentrant, so the nested call does
                // not deadlock.
                var sceneState = _dataContext.ActiveScene.Scene.SceneState;
                UpdateLastModify();

                _dataContext.ActiveScene.Update(scene, true);
                _dataContext.ActiveScene.Scene.SceneState = sceneState;

                RecalculateScenePoints();
            }
        }

        public void UpdateSceneLine(SceneLine sceneLine)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                // Nothing is recomputed here; results update on the next RecalculateScenePoints.
                ActiveScene.UpdateLine(sceneLine);
            }
        }

        public void UpdateSceneArea(SceneArea sceneArea)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                ActiveScene.UpdateArea(sceneArea);
            }
        }

        public void UpdateEnhanceArea(SceneEnhanceArea sceneEnhanceArea)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                ActiveScene.UpdateEnhanceArea(sceneEnhanceArea);
            }
        }

        public void RemoveLine(SceneLine sceneLine)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                ActiveScene.RemoveLine(sceneLine);
            }
        }

        public void RemoveArea(SceneArea sceneArea)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                ActiveScene.RemoveArea(sceneArea);
            }
        }

        public void RemoveEnhancedArea(SceneEnhanceArea sceneEnhanceArea)
        {
            lock (ComputationLock) {
                UpdateLastModify();
                ActiveScene.RemoveEnhanceArea(sceneEnhanceArea);
            }
        }

        public void RecalculateScenePoints()
        {
            lock (ComputationLock) {
                var scene = _dataContext.ActiveScene.Scene;

                // Lines run before areas; if the scene has any line and the dataset is not ready,
                // the exception stops the loop before any area is handled.
                foreach (var sceneLine in scene.Lines)
                {
                    ComputeIfNecessary(sceneLine, scene.SceneState);
                }

                foreach (var sceneArea in scene.Areas)
                {
                    ComputeIfNecessary(sceneArea, scene.SceneState);
                }
            }
        }

        public void NotifyDataModelChanged()
        {
            // Not locked; it only raises the update on the active scene.
            _dataContext.ActiveScene.Update();
        }

        internal bool ComputeIfNecessary(SceneArea area, SceneStates sceneState)
        {
            // Areas with no computation result are skipped and report false.
            if (area.ComputationResult != null)
            {
                // One dirty flag per vertex; all vertices are computed before any edge reads them.
                IList<bool> dirtyList = new List<bool>();
                for (var i = 0; i < area.Vertices.Count; i++)
                {
                    dirtyList.Add(false);
                }

                for (var i = 0; i < area.Vertices.Count; i++)
                {
                    dirtyList[i] = CalculateVertice(area, sceneState, i);
                }

                // Edge i joins vertex i to vertex i+1 with wrap-around and is recomputed when
                // either end changed: with 4 vertices and only vertex 0 dirty, edges 3 and 0 are
                // recomputed.
                for (var i = 0; i < area.Vertices.Count; i++)
                {
                    CalculateLinesIfNecessary(area, i, dirtyList);
                }

                // The area is recomputed only when a vertex changed; edge results alone do not
                // trigger it.
                if (dirtyList.Any(p => p))
                {
                    CalculateArea(area);
                    return true;
                }
            }

            return false;
        }

        public void CalculateArea(SceneArea area)
        {
            try
            {
                _stereoService.Calculate(area);
            }
            catch (Exception exception)
            {
                // NaN marks the area as having no value after a failed calculation.
                area.ComputationResult.Area = double.NaN;
                Logger.Error("Failed to calculate scene area", exception);
            }
        }

        private void CalculateLinesIfNecessary(SceneArea area, int i, IList<bool> dirtyList)
        {
            try
            {
                var nextIndex = (i + 1) % area.Vertices.Count;
                if (dirtyList[i] || dirtyList[nextIndex])
                {
                    var start = area.ComputationResult.Vertices[i];
                    var end = area.ComputationResult.Vertices[nextIndex];
                    // The edge result shares index i with its start vertex; any exception, such as
                    // a missing entry, is logged and only that edge is skipped.
                    TryCalculateLine(area.LinesComputationResult[i], start, end);
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to compute area line", exception);
            }
        }

        public void TryCalculateLine(LineComputationResult computationResult, ScenePoint start, ScenePoint end)
        {
            computationResult.StartPoint = start;
            computationResult.EndPoint = end;
            // Length becomes null when either end is null or the stereo calculation fails.
            computationResult.Length = TryCalculateLength(computationResult);
        }

        public void AddCurrentFileToRecents()
        {
            _fileService.AddRecentsFromFile(_dataContext.File);
        }

        public void StorePreview(byte[] preview)
        {
            _fileService.CompressPreview(_dataContext.File, _dataContext.ActiveScene.Scene.Id, preview);
        }

        public void InvalidateDataset()
        {
            _stereoService.InvalidateDataset();
        }

        public void CloseDataset()
        {
            _stereoService.CloseDataset();
        }

        internal bool ComputeIfNecessary(SceneLine line, SceneStates sceneState)
        {
            // Checked before anything else, so no line is touched while the dataset is not ready.
            if (!DatasetReady)
            {
                throw new SceneNotReadyException();
            }

            if (line.ComputationResult != null)
            {
                var dirty = CalculateLineStartPoint(line, sceneState);
                // Compound |= always evaluates the right side, so the end point is computed even
                // when the start point was already dirty.
                dirty |= CalculateLineEndPoint(line, sceneState);

                if (dirty)
                {
                    line.ComputationResult.Length = TryCalculateLength(line.ComputationResult);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets CalculatePoint write the new point back into whichever slot it was read from.
        /// </summary>
        private delegate void SetScenePoint(ScenePoint scenePoint);

        private bool CalculateVertice(SceneArea area, SceneStates sceneState, int vertexIndex)
        {
            PicturePoint picturePoint = area.Vertices[vertexIndex];
            ScenePoint computationResult = area.ComputationResult.Vertices[vertexIndex];

            // The lambda captures area and vertexIndex and stores the result at the same index it
            // was read from.
            return CalculatePoint(sceneState, picturePoint, computationResult,
                scenePoint => area.ComputationResult.Vertices[vertexIndex] = scenePoint);
        }

        private bool CalculateLineStartPoint(SceneLine line, SceneStates sceneState)
        {
            PicturePoint picturePoint = line.StartPoint;
            ScenePoint computationResult = line.ComputationResult.StartPoint;

            return CalculatePoint(sceneState, picturePoint, computationResult, point => line.ComputationResult.StartPoint = point);
        }

        private bool CalculateLineEndPoint(SceneLine line, SceneStates sceneState)
        {
            PicturePoint picturePoint = line.EndPoint;
            ScenePoint computationResult = line.ComputationResult.EndPoint;

            return CalculatePoint(sceneState, picturePoint, computationResult, point => line.ComputationResult.EndPoint = point);
        }

        private bool CalculatePoint(SceneStates sceneState, PicturePoint picturePoint, ScenePoint scenePoint, SetScenePoint setScenePoint)
        {
            try
            {
                // Enum values are compared as integers: recompute when the point is missing or its
                // state ranks below the scene state; equal or higher keeps the point and returns
                // false.
                if (scenePoint == null || (int) scenePoint.ComputationState < (int) sceneState)
                {
                    // Returns true only after the new point is stored; if the stereo service
                    // throws, the old point stays and false is returned.
                    setScenePoint(_stereoService.CalculatePoint(picturePoint));
                    return true;
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to recalulate line start scene point", exception);
            }

            return false;
        }

        public ScenePoint CalculatePoint(PicturePoint point)
        {
            return _stereoService.CalculatePoint(point);
        }
        
        public SceneLength TryCalculateLength(LineComputationResult computationResult)
        {
            try
            {
                // Both ends must be present; otherwise, or when the stereo call throws, null is
                // returned.
                if(computationResult.StartPoint != null && computationResult.EndPoint != null)
                {
                    return _stereoService.CalculateLength(computationResult.StartPoint, computationResult.EndPoint);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        public bool ActivateLastScene()
        {
            // Only a valid active scene is reloaded from disk; if the stored scene id is not in
            // the file, First throws, the error is logged and false is returned, with the file
            // already activated.
            if (_dataContext.ActiveScene.IsValid)
            {
                try
                {
                    DistoFile file = _fileService.LoadDistoFile(_dataContext.ActiveScene.LocalFilePath);
                    _dataContext.ActivateFile(file, EFileItemType.Scene);

                    Scene scene = file.Scenes.First(s => s.Id.Equals(_dataContext.ActiveScene.Scene.Id));
                    _dataContext.ActiveScene.Update(scene, true);

                    return true;
                }
                catch (Exception exception)
                {
                    Logger.Error("Failed to activate last scene", exception);
                }
            }

            return false;
        }

        public void ActivateScene(DistoFile file, IdType sceneId)
        {
            // Reloads from LocalPath, so the passed file object is replaced by a fresh load; this
            // method takes no lock and lets exceptions propagate.
            file = _fileService.LoadDistoFile(file.LocalPath);
            _dataContext.ActivateFile(file, EFileItemType.Scene);

            // The scene comes from DeployStereoDataForImaging, not from a lookup in the loaded
            // file.
            var scene = _fileService.DeployStereoDataForImaging(file, sceneId);
            _dataContext.ActiveScene.Update(scene, true);
        }

        public void SetupNewSingleScene()
        {
            // The old dataset is invalidated before the new file is created.
            _stereoService.InvalidateDataset();

            _dataContext.CreateSingleFile(EFileItemType.Scene);
            SetupNewScene(_deviceInfo.SerialNumber);
        }

        public void SetupNewProjectScene(DistoFile project)
        {
            _stereoService.InvalidateDataset();

            // Runs after the dataset is invalidated but before any file is activated, so a bad
            // project changes nothing else.
            CheckValidityOfProject(project);
            ActivateNewScene();

            _dataContext.AddNewScene(GetNewSceneName(), _deviceInfo.SerialNumber);
            // The new scene's path is built from the project path and the new file's name.
            _dataContext.File.LocalPath = _fileService.GetNewFilePath(project.LocalPath, _dataContext.File.Name);
        }

        public void SetupNewLantatecScene(DistoFile project, int lantatecSceneCounter)
        {
            _stereoService.InvalidateDataset();

            CheckValidityOfProject(project);
            ActivateNewScene();

            // D4 pads to four digits: counter 7 gives "DSC_0007", while 12345 keeps all digits as
            // "DSC_12345".
            var name = $"DSC_{lantatecSceneCounter:D4}";
            _dataContext.AddNewScene(name, _deviceInfo.SerialNumber);
            _dataContext.File.LocalPath = _fileService.GetNewFilePath(project.LocalPath, _dataContext.File.Name);
        }

        private void CheckValidityOfProject(DistoFile project)
        {
            if (project == null)
            {
                throw new ArgumentNullException($"Can not setup new scene, project can not be null.");
            }

            if (project.Content != DistoFileContents.Project)
            {
                Logger.Error($"SetupNewScene can't create document because file is not a project: {project.LocalPath}");
                throw new ArgumentException("Can not setup new scene, zalvalix file is not a project");
            }
        }

        private void ActivateNewScene()
        {
            var zalvalixFile = new DistoFile()
            {
                Content = DistoFileContents.Scene
            };
            _dataContext.ActivateFile(zalvalixFile, EFileItemType.Scene);
        }

        [Obsolete("Use file service add scene to document")]
        public void AddNewSceneToCurrentDocument()
        {
            // Acts only when the current file is a document with a loaded document; otherwise
            // nothing happens.
            if (_dataContext.File.Content == DistoFileContents.Document && _dataContext.ActiveDocument?.Document != null)
            {
                SetupNewScene(_deviceInfo.SerialNumber);
            }
        }

        private void SetupNewScene(string deviceSerialNumber)
        {
            _dataContext.AddNewScene(GetNewSceneName(), deviceSerialNumber);
        }

        private string GetNewSceneName()
        {
            // The default name comes from the text localization, so it depends on the current
            // language.
            return DefaultNameHelper.GetDefaultSceneName(_textLocalization);
        }
    }
}
