using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.DistoFileManagement;
using Zalvatia.Framework.Logging;
using Timer = System.Timers.Timer;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Lets the user browse the scenes of a place, newest first, and only reports a scene as
    /// openable once the index has rested for TimeToWait milliseconds.
    /// </summary>
    public class ScenePreviewController
    {
        #region Constants	

        // Time to wait until the current scene of the place is considered as chosen.
        // When wait the array may be navigated by touch
        private const double TimeToWait = 500;
        #endregion Constants	

        #region Member variables	
        // All scenes of the specified place
        private DocumentPlace _place;

        // Index of the currently chosen scene in the place
        private int _sceneIndex;

        // Number of scenes in the place
        private int _sceneCount;

        // File the scene belongs to
        private DistoFile _sceneFile;

        // Id of the currently chosen scene
        private IdType _sceneId;

        // Until this flag is true the selected place may be navigated without impact
        private bool _canOpenScene;

        // the DistoFileService
        private readonly IDistoFileService _fileService;

        // the DataContext
        private readonly DataContext _dataContext;

        /// <summary>
        /// Single shot timer: every index change restarts it, so quick swipes keep CanOpenScene
        /// false until 500 ms after the last change.
        /// </summary>
        private readonly Timer _clickTimer;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ScenePreviewController));

        #endregion Member variables	
        #region Constructors

        public ScenePreviewController(IDistoFileService fileService, DataContext dataContext)
        {
            _fileService = fileService;
            _dataContext = dataContext;

            // Start timer to handle the currently chosen scene and disable next/previous
            _clickTimer = new Timer(TimeToWait) { AutoReset = false, Enabled = true };
            _clickTimer.Elapsed += OnTimerElapsed;
        }

        public ScenePreviewController(DistoFileService fileService, DataContext dataContext, DocumentPlace place) : this(fileService, dataContext)
        {
            Update(place);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Number of scenes of the current place.
        /// </summary>
        public int CurrentPlaceSceneCount => _sceneCount;

        /// <summary>
        /// Index of the scene currently chosen of the current place.
        /// </summary>
        public int CurrentSceneIndex => _sceneIndex;

        /// <summary>
        /// Determines if a scene may be chosen next to the current index.
        /// </summary>
        public bool HasNextScene => _sceneIndex + 1 < _sceneCount;

        /// <summary>
        /// Determines if a scene may be chosen previous to the current index.
        /// </summary>
        public bool HasPreviousScene => _sceneIndex > 0;

        /// <summary>
        /// The DistoFile which contains the list of scenes of the currently chosen scene.
        /// </summary>
        public DistoFile CurrentSceneFile => _sceneFile;

        /// <summary>
        /// The id of the scene which is currently chosen. The file found in
        /// CurrentSceneFile may contain more scenes.
        /// </summary>
        public IdType CurrentSceneId => _sceneId;

        /// <summary>
        /// Returns null when no scene file is loaded, because reading the name of a null file
        /// throws and is caught here.
        /// </summary>
        public SceneReference CurrentScene
        {
            get
            {
                try
                {
                    return  new SceneReference
                    {
                        CmiFileName = _sceneFile.Name,
                        SceneId = _sceneId
                    };
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to get scene", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Capture date of the scene at given index in place
        /// </summary>
        public DateTime GetCaptureDateFrom(int i)
        {
            // Returns DateTime.MinValue when the scene cannot be loaded. A missing or malformed
            // TimeStamp entry makes this throw.
            Scene scene = GetScene(i);
            if (scene != null)
            {
                string timeStamp = scene.MetaData.GetValue("TimeStamp");

                return DateTime.Parse(timeStamp);
            }

            return DateTime.MinValue;
        }

        public bool IsSceneValid(int i)
        {
            return GetScene(i) != null;
        }

        /// <summary>
        /// Index i refers to SortedPlaceScenes, the newest-first order, not the stored order. Out
        /// of range values throw.
        /// </summary>
        private Scene GetScene(int i)
        {
            var name = SortedPlaceScenes[i].CmiFileName;
            var file = _fileService.GetDocumentScene(_dataContext.File, name);
            return file?.Scenes?.FirstOrDefault();
        }


        /// <summary>
        /// Builds a new reversed copy on each access, so the newest reference comes first. This
        /// relies on the stored list being kept oldest first.
        /// </summary>
        public List<SceneReference> SortedPlaceScenes => _place.SceneReferences.AsEnumerable().Reverse().ToList();

        /// <summary>
        /// Determines if the chosen index has not changed during the last half second
        /// Until then no preview should be requested    
        /// </summary>
        public bool CanOpenScene
        {
            get
            {
                return _canOpenScene;
            }
        }

        /// <summary>
        /// null means the scene could not be loaded; an empty array means it loaded but has no
        /// thumbnail.
        /// </summary>
        public byte[] GetPreviewOf(int i)
        {
            var scene = GetScene(i);
            if (scene != null)
            {
                if (scene.MetaData.TryGetValue("Thumbnail", out var thumbnailBase64))
                {
                    return Convert.FromBase64String(thumbnailBase64);
                }

                return new byte[0];
            }

            return null;
        }

        /// <summary>
        /// Resets to the first, newest scene. With an empty place nothing is loaded, and the scene
        /// file and id from the previous place are kept.
        /// </summary>
        public void Update(DocumentPlace place)
        {
            _place = place;
            _sceneIndex = 0;
            _sceneCount = _place.SceneReferences.Count;
            if (_sceneCount > 0)
            {
                try
                {
                    SetCurrentScene();
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to set the scene index", e);
                }
            }
        }

        /// <summary>
        /// If loading fails, the index is moved back so it still points at the last scene that
        /// loaded.
        /// </summary>
        public void Next()
        {
            if (HasNextScene)
            {
                _sceneIndex++;

                try
                {
                    SetCurrentScene();
                }
                catch (Exception e)
                {
                    _sceneIndex--;
                    Logger.Error("Failed to set the scene index", e);
                }
            }

        }

        public void Previous()
        {
            if (HasPreviousScene)
            {
                _sceneIndex--;

                try
                {
                    SetCurrentScene();
                }
                catch (Exception e)
                {
                    _sceneIndex++;
                    Logger.Error("Failed to set the scene index", e);
                }
            }
        }

        #endregion
        #region Private Method

        /// <summary>
        /// Sets the current scene to the scene linked at the current index of the scene list.
        /// </summary>
        private void SetCurrentScene()
        {
            var name = SortedPlaceScenes[_sceneIndex].CmiFileName;
            _sceneFile = _fileService.GetDocumentScene(_dataContext.File, name);

            // A file that is missing clears the id, but the null file is still stored in
            // _sceneFile.
            if (_sceneFile !=  null)
            {
                // here we are loading the first scene from the file.
                var scene = _sceneFile.Scenes.First();
                _sceneId = scene.Id;
            }
            else
            {
                _sceneId = null;
            }

            // Each change blocks opening until the timer has run a full TimeToWait period again.
            _canOpenScene = false;
            _clickTimer.Stop();
            _clickTimer.Start();
        }

        /// <summary>
        /// Sets the current scene index
        /// </summary>
        /// <param name="index">Index of the scene</param>
        public void SetCurrentScene(int index)
        {
            // The same index is ignored, so the timer is not restarted. The index is not range
            // checked before loading.
            if (index!= _sceneIndex)
            {
                _sceneIndex = index;
                SetCurrentScene();
            }
        }

        /// <summary>
        /// ScrollView is ready and area may be opened
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _canOpenScene = true;
            Logger.Debug("OnTimerElapsed");
        }
        #endregion
    }
}
