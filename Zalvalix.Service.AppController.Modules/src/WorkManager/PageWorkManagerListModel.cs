/*
 * Base model for a work manager list page: it keeps the list of project, scene and document items
 * shown on the page and routes file, tag, move, export and progress requests to the work manager
 * context, export manager, data context and progress model. OnActivate creates a new PageId,
 * acquires the context's file loader under it, clears the list and subscribes to context and
 * export events. While active, the context's DistoFileListChanged reaches the subclass handler,
 * which can fill WorkManagerList through the CheckAndAdd helpers; each helper skips duplicates and
 * raises ListChanged once for every item it adds. OnDeactivate undoes the subscriptions and
 * releases the loader, so the two calls must stay paired. The sort type is read from settings at
 * construction, saved on every change, and drives both SortList and GetOrderedPositionInList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.WorkManager {
    /// <summary>
    /// Subclasses must implement OnDistoFileListChanged, which runs on every DistoFileListChanged
    /// from the context between OnActivate and OnDeactivate. They can replace WorkManagerList
    /// through its protected setter.
    /// </summary>
    public abstract class PageWorkManagerListModel : PageModel, IPageWorkManagerListModel {
        private readonly IWorkManagerContext _wmContext;
        private readonly ProgressContainerModel _progressModel;
        private readonly ISettingsService _settingsService;
        private readonly ISystemIo _systemIo;
        private readonly DataContext _dataContext;

        protected readonly IExportManager ExportManager;
        protected readonly IRecentsPersistence RecentsPersistence;

        private readonly ILicensingService _licensingService;

        /// <summary>
        /// Key for this activation's use of the context's file loader. It is created in OnActivate,
        /// passed to acquire, update, stop, pause, resume and release calls, and set to null in
        /// OnDeactivate, so the file list calls expect an active page.
        /// </summary>
        protected IdType PageId;

        /// <summary>
        /// Set only by OnFileLoaderFinished: true when the loader finished on its own, false when
        /// it reports that it was stopped.
        /// </summary>
        private bool _fileLoaderFinished;
        private EWorkManagerSortType _sortType;
        private Type _lastPageType;
        /// <summary>
        /// Starts empty and is cleared on each activation. Duplicate checks in the CheckAndAdd
        /// helpers scan this list linearly.
        /// </summary>
        private IList<WorkManagerListItem> _workManagerList;
        private WorkManagerListItem _currentItem;

        protected WorkManagerListType ProtectedCallerType;
        protected WorkManagerListType ProtectedPreviousCallerType;

        private WorkManagerListItem _currentDirectoryItem;

        /// <summary>
        /// Created unsignaled; WaitForModel blocks the calling thread until some code calls Set on
        /// it, which this class itself does not do.
        /// </summary>
        protected ManualResetEvent WaitForModelEvent;

        /// <summary>
        /// Set from SettingsUserModalArgs.ActionAfterReturn in OnActivate and exposed through
        /// StartupAction.
        /// </summary>
        private Action _startupAction;
        /// <summary>
        /// Filled by Export and ExportToJarvisPdfBasic. OnActivate clears it unless the activation
        /// carries SettingsUserModalArgs, so the selection survives a round trip through that modal
        /// page.
        /// </summary>
        private IList<WorkManagerListItem> _startupActionItems;
        /// <summary>
        /// Recomputed on every activation: true only when the activation args are
        /// LantatecCaptureArgs.
        /// </summary>
        private bool _isLantatecCapture;
        private readonly ExportConfigurationEvaluator _exportConfigEvaluator;

        /// <summary>
        /// Subscribed in SetupBinding and removed in ReleaseBinding, so it only receives events
        /// while the page is active.
        /// </summary>
        protected abstract void OnDistoFileListChanged(object sender, EventArgs e);

        #region Events

        /// <summary>
        /// Raised by NotifyListChanged. CreateProject adds an item without raising it.
        /// </summary>
        public event EventHandler ListChanged;

        public event EventHandler NameChanged;

        public event EventHandler ReloadItems;

        /// <summary>
        /// The bool argument is the loader's wasStopped flag, which is the inverse of what
        /// FileLoaderFinished is set to.
        /// </summary>
        public event EventHandler<bool> FileLoaderFinishedEvent;

        /// <summary>
        /// Forwarded from the export manager with the original sender, not this model.
        /// </summary>
        public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

        #endregion

        /// <summary>
        /// No event bindings are made here; they are added in OnActivate. The saved sort type is
        /// loaded before any page can call SortList.
        /// </summary>
        public PageWorkManagerListModel(IWorkManagerContext wmContext, ISystemIo systemIo,
            ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager,
            DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) {
            WaitForModelEvent = new ManualResetEvent(false);

            RecentsPersistence = recentsPersistence;
            _dataContext = dataContext;

            _wmContext = wmContext;
            _systemIo = systemIo;
            _progressModel = progressModel;
            _settingsService = settingsService;
            ExportManager = exportManager;

            _workManagerList = new List<WorkManagerListItem>();

            _licensingService = licensingService;

            // Must run after _settingsService is assigned, since it reads the stored sort type
            // through it.
            TryLoadSettings();

            _exportConfigEvaluator = new ExportConfigurationEvaluator();
        }

        #region Properties
        public bool FileLoaderFinished {
            get => _fileLoaderFinished;
            set => _fileLoaderFinished = value;
        }
        
        /// <summary>
        /// Delegates to the shared progress model, so it also reflects progress shown by other
        /// users of that model.
        /// </summary>
        public bool IsInProgress => _progressModel.IsInProgress;

        protected ISystemIo SystemIo => _systemIo;

        public IList<WorkManagerListItem> WorkManagerList {
            get => _workManagerList;
            protected set => _workManagerList = value;
        }

        public WorkManagerListType CurrentType => _wmContext.Type;

        public bool IsUserSettingsAvailable => _settingsService.UserInfoAvailable;

        public bool IsInSelectionMode { get; set; }

        public bool IsInSingleSelectionMode { get; set; }

        /// <summary>
        /// Backed by _currentItem, a separate field from CurrentDirectoryItem. CreateProject and
        /// RenameDirectory also assign it.
        /// </summary>
        public WorkManagerListItem CurrentDirectory {
            get => _currentItem;
            set => _currentItem = value;
        }

        public WorkManagerListItem CurrentDirectoryItem {
            get => _currentDirectoryItem;
            set => _currentDirectoryItem = value;
        }

        public string CurrentUserName => _wmContext.CurrentUserName;

        protected IWorkManagerContext WorkManagerContext => _wmContext;

        public WorkManagerListType CallerType => ProtectedCallerType;

        public WorkManagerListType PreviousCallerType => ProtectedPreviousCallerType;

        public bool IsTagStoreInitialized => _wmContext.IsTagStoreInitialized;

        /// <summary>
        /// Every assignment writes the enum name to the "workmanager.sort" setting, which
        /// TryLoadSettings reads back at construction.
        /// </summary>
        public EWorkManagerSortType SortType {
            get => _sortType;
            set {
                _sortType = value;
                StoreSortTypeSetting(_sortType);
            }
        }

        public Type LastPageType {
            get => _lastPageType;
            set => _lastPageType = value;
        }

        public Action StartupAction {
            get => _startupAction;
            set => _startupAction = value;
        }

        public IList<WorkManagerListItem> StartupActionItems => _startupActionItems;

        /// <summary>
        /// With no licensing service the feature counts as licensed.
        /// </summary>
        public bool IsSketchAndDocumentLicensed {
            get {
                if (_licensingService != null) {
                    return _licensingService.CheckFeature(ELicenseFeature.SketchAndDocument);
                }

                return true;
            }
        }

        /// <summary>
        /// Unlike IsSketchAndDocumentLicensed, a missing licensing service yields false here. Any
        /// grace period phase other than Expired counts as being in the grace period.
        /// </summary>
        public bool IsInGracePeriod {
            get {
                var isInGracePeriod = false;

                if (_licensingService != null) {
                    var gracePeriod = _licensingService.GetGracePeriod();
                    isInGracePeriod = gracePeriod.Phase != ELicensePhaseOfGracePeriod.Expired;
                }

                return isInGracePeriod;
            }
        }

        public bool IsLantatecCapture {
            get => _isLantatecCapture;
        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Called on each page activation; the model instance is shared, so all per-activation
        /// state is reset here.
        /// </summary>
        public override void OnActivate(ActivationArgs args) {
            base.OnActivate(args);
            _systemIo.CreateAlrinorDirectory();

            // Returning from the settings modal keeps the previous StartupActionItems and turns on
            // selection mode; any other activation drops those items. Selection mode is never
            // switched off here.
            var settingsArgs = args as SettingsUserModalArgs;
            if (settingsArgs != null) {
                _startupAction = settingsArgs.ActionAfterReturn;
                IsInSelectionMode = true;
            }
            else {
                _startupActionItems = null;
            }

            LastPageType = args.Sender.Page.GetType();

            var lantatecArgs = args as LantatecCaptureArgs;
            if (lantatecArgs != null) {
                _isLantatecCapture = true;
            } else {
                _isLantatecCapture = false;
            }

            // A new id is needed per activation because OnDeactivate nulls the previous one after
            // releasing it.
            PageId = new IdType();
            _wmContext.AcquireFileLoader(PageId);
            // Clearing happens before the bindings are made, so events raised after SetupBinding
            // fill a fresh list.
            WorkManagerList.Clear();

            SetupBinding();
        }

        public override void OnDeactivate(Type newModule, Type newPage) {
            // The page model is a singlotn object which is shared for all calls. 
            // We need to remove the bindings in case the manager will changes to a different state or will be deleted during the current call
            ReleaseBinding();

            // Uses PageId before it is nulled; the loader must be released under the same id that
            // OnActivate acquired it with.
            _wmContext.ReleaseFileLoader(PageId);
            PageId = null;
            LastPageType = null;

            base.OnDeactivate(newModule, newPage);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Stores the inverse of wasStopped, then notifies listeners with the raw flag.
        /// </summary>
        private void OnFileLoaderFinished(object sender, bool wasStopped) {
            _fileLoaderFinished = !wasStopped;

            FileLoaderFinishedEvent?.Invoke(this, wasStopped);
        }

        private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e) {
            DisplayExportInfoDialog?.Invoke(sender, e);
        }

        private void OnUserInfoOccured(object sender, UserInfoEventArgs e) {
            NotifyUserInfo(e);
        }

        #endregion

        #region Progress
        public void ShowProgressCircle(string textId) {
            ShowProgressCircle(textId, new string[] {});
        }

        /// <summary>
        /// Blocks the caller until a pool thread has run ShowProgressCircle on the progress model,
        /// so the circle is requested before this method returns.
        /// </summary>
        public void ShowProgressCircle(string textId, string[] subStrings) {
            var resetEvent = new ManualResetEvent(false);
            Task.Factory.StartNew(() => {
                _progressModel.ShowProgressCircle(textId, subStrings);
                resetEvent.Set();
            });
            resetEvent.WaitOne();

        }

        /// <summary>
        /// Fire-and-forget: the hide runs on a pool thread and may finish after this method
        /// returns.
        /// </summary>
        public void HideProgressCircle() {
            Task.Factory.StartNew(() => {
                _progressModel.HideAll();
            });
        }
        #endregion

        #region WorkManager functionality

        public WorkManagerProjectListItem GetProjectItem(DistoFile file) {
            return _wmContext.GetProjectItem(file);
        }

        public void MoveScene(DistoFile source, DistoFile destination) {
            WorkManagerContext.MoveScene(source, destination);
        }

        public void MoveDocument(DistoFile source, DistoFile destination) {
            WorkManagerContext.MoveDocument(source, destination);
        }

        /// <summary>
        /// Equality with CurrentDirectory is checked before the rename. If it held,
        /// CurrentDirectory is assigned the same item again afterwards.
        /// </summary>
        public void RenameDirectory(string name, WorkManagerListItem item) {
            var equal = item.Equals(CurrentDirectory);
            WorkManagerContext.RenameDirectoryItem(name, item);
            if (equal) {
                CurrentDirectory = item;
            }
        }

        public void RenameItem(string name, WorkManagerListItem item) {
            WorkManagerContext.RenameItem(item, name);
        }

        public void UpdateProjectDetails(WorkManagerListItem item) {
            WorkManagerContext.UpdateProjectItemDetails(item);
        }

        private void OnNameChanged(object sender, EventArgs e) {
            NotifyNameChanged();
        }

        protected void NotifyListChanged() {
            if (ListChanged != null) {
                ListChanged(this, EventArgs.Empty);
            }
        }

        protected void NotifyNameChanged() {
            if (NameChanged != null) {
                NameChanged(this, EventArgs.Empty);
            }
        }

        protected void NotifyReloadItems() {
            if (ReloadItems != null) {
                ReloadItems(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds only files whose content is Project and whose Project is set. Files already matched
        /// by IsSameProject on an existing list item are skipped.
        /// </summary>
        protected void CheckAndAddProjectToWorkManagerList(DistoFile file) {
            if (file?.Project != null &&
                file.Content == DistoFileContents.Project) {
                
                //don't add if we are moving the item into itself
                if (IsInSingleSelectionMode && CurrentDirectory != null &&
                    file.LocalPath == CurrentDirectory.File.LocalPath) {
                        return;
                }
                // Each added item raises ListChanged on its own, so adding n new projects raises
                // it n times.
                if (!WorkManagerList.Any((item => item.IsSameProject(file)))) {
                    WorkManagerList.Add(WorkManagerContext.GetProjectItem(file));
                    NotifyListChanged();
                }
            }
        }

        /// <summary>
        /// Only fills an empty active document; an existing active document is left as is.
        /// </summary>
        public void SetActiveDocument(WorkManagerListItem item) {
            if (_dataContext.ActiveDocument.Document == null) {
                _dataContext.ActiveDocument.Update(item.File.Document, false);
            }
        }

        /// <summary>
        /// Remembers the items in StartupActionItems before exporting. Progress steps of the export
        /// come back through OnExportProgressChanged.
        /// </summary>
        public void Export(IList<WorkManagerListItem> items, ExportType type) {
            _startupActionItems = items;
            ExportManager.Export(_startupActionItems.Cast<IExportItem>().ToList(), type);
        }

        /// <summary>
        /// Does the same as ExportToPdfBasic: stores the items and exports them as PdfBasic.
        /// </summary>
        public void ExportToJarvisPdfBasic(IList<WorkManagerListItem> selectedItems) {
            _startupActionItems = selectedItems;
            ExportManager.Export(_startupActionItems.Cast<IExportItem>().ToList(), ExportType.PdfBasic);
        }

        public void ExportToPdfBasic(IList<WorkManagerListItem> selectedItems) {
            Export(selectedItems, ExportType.PdfBasic);
        }

        /// <summary>
        /// Only the first scene of the file is considered. A scene item already in the list with
        /// the same scene id blocks the add, whatever project it belongs to.
        /// </summary>
        protected void CheckAndAddSceneToWorkManagerList(DistoFile file) {
            if (file?.Scenes.Count > 0) {
                var scene = file.Scenes.First();

                // don't allow duplicate scene under different projects
                if (!WorkManagerList.Any(item => item.ListType == WorkManagerListType.Scene && item.IsSameItem(scene.Id))) {
                    WorkManagerList.Add(new WorkManagerSceneListItem(file, SystemIo, WorkManagerListType.Scene));
                    NotifyListChanged();
                }

            }
        }

        /// <summary>
        /// Only the first document of the file decides the list type. For example, a document of
        /// type SketchOnPhoto gives SketchOnPhoto; a file with PlanAndSketchOnPhoto content and any
        /// other document type gives Sketch; everything else gives Plan.
        /// </summary>
        protected void CheckAndAddDocumentToWorkManagerList(DistoFile file) {
            if (file?.Documents.Count > 0) {
                WorkManagerListType type;
                var document = file.Documents.First();

                if (document.Type == SketchType.SketchOnPhoto) {
                    type = WorkManagerListType.SketchOnPhoto;
                }
                else if (file.Content == DistoFileContents.PlanAndSketchOnPhoto) {
                    type = WorkManagerListType.Sketch;
                }
                else {
                    type = WorkManagerListType.Plan;
                }

                // Duplicates are matched by both list type and document id, so the same document
                // id under a different type is added again.
                if (!WorkManagerList.Any(item => item.ListType == type && item.IsSameItem(document.Id))) {
                    WorkManagerList.Add(new WorkManagerDocumentListItem(file, SystemIo, type));
                    NotifyListChanged();
                }
            }
        }

        /// <summary>
        /// Adds only SketchOnPhoto documents, and skips one whose id already belongs to a
        /// SketchOnPhoto item.
        /// </summary>
        protected void CheckAndAddPlanOnPhotoToWorkManagerList(DistoFile file) {
            if (file?.Documents.Count > 0) {
                var document = file.Documents.First();

                if (document.Type == SketchType.SketchOnPhoto &&
                    !WorkManagerList.Any((item => IsSameSketchOnPhoto(item, document)))) {
                    WorkManagerList.Add(new WorkManagerDocumentListItem(file, SystemIo, WorkManagerListType.SketchOnPhoto));
                    NotifyListChanged();
                }
            }
        }

        /// <summary>
        /// Reads the type from document.Sketch.SketchType, while the other helpers use
        /// document.Type. Non-SketchOnPhoto documents are added as Sketch items unless a Sketch
        /// item with the same id exists.
        /// </summary>
        protected void CheckAndAddPlanToWorkManagerList(DistoFile file) {
            if (file?.Documents.Count > 0) {
                var document = file.Documents.First();

                //don't add sketchOnPhoto since its already in the list
                if (!document.Sketch.SketchType.Equals(SketchType.SketchOnPhoto)) {
                    if (!WorkManagerList.Any((item => IsSameDocument(item, document)))) {
                        WorkManagerList.Add(new WorkManagerDocumentListItem(file, SystemIo, WorkManagerListType.Sketch));
                        NotifyListChanged();
                    }
                }
               
            }
        }

        public void DeleteProjectItem(WorkManagerListItem projectItem) {
            WorkManagerContext.DeleteProjectFile(projectItem.File);
        }

        public void SaveZalvalixFile(DistoFile file) {
            WorkManagerContext.SaveDistoFile(file);
        }

        public void AddProjectTag(Project project, string tag) {
            WorkManagerContext.AddProjectTag(project, tag);
        }

        public void RemoveProjectTag(Project project, string tag) {
            WorkManagerContext.RemoveProjectTag(project, tag);
        }

        public List<TagItem> GetTagsForProject(Project project) {
            return WorkManagerContext.GetTagsForProject(project);
        }

        public void AddSceneTag(Scene scene, string tag) {
            WorkManagerContext.AddSceneTag(scene, tag);
        }

        public void RemoveSceneTag(Scene scene, string tag) {
            WorkManagerContext.RemoveSceneTag(scene, tag);
        }

        public List<TagItem> GetTagsForScene(Scene scene) {
            return WorkManagerContext.GetTagsForScene(scene);
        }

        public void AddDocumentTag(Document document, string tag) {
            WorkManagerContext.AddDocumentTag(document, tag);
        }

        public void RemoveDocumentTag(Document document, string tag) {
            WorkManagerContext.RemoveDocumentTag(document, tag);
        }

        public List<TagItem> GetTagsForDocument(Document document) {
            return WorkManagerContext.GetTagsForDocument(document);
        }

        public List<string> GetGlobalTags() {
            return WorkManagerContext.GetGlobalTags();
        }

        public void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags) {
            WorkManagerContext.GetMultipleItemTags(documents,scenes,out sameItemTags,out differentItemTags);
        }

        public void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags) {
            WorkManagerContext.GetMultipleProjectTags(projects, out sameProjectTags, out differenProjectTags);
        }

        /// <summary>
        /// Blocks the calling thread until WaitForModelEvent is set.
        /// </summary>
        public void WaitForModel() {
            WaitForModelEvent.WaitOne();
        }

        public bool IsUserInfoAvailable(DistoFile file) {
            return WorkManagerContext.IsUserInfoAvailable(file);
        }

        /// <summary>
        /// Only Sketch items can match; the match is by id.
        /// </summary>
        public bool IsSameDocument(WorkManagerListItem item, Document otherDocument) {
            if (item.ListType != WorkManagerListType.Sketch) {
                return false;
            }

            return item.Id.Equals(otherDocument.Id);
        }

        /// <summary>
        /// Only Sketch items can match; the match is delegated to the item's IsSameItem.
        /// </summary>
        public bool IsSameDocument(WorkManagerListItem item, WorkManagerListItem otherItem) {
            if (item.ListType != WorkManagerListType.Sketch) {
                return false;
            }

            return item.IsSameItem(otherItem);
        }

        /// <summary>
        /// Only SketchOnPhoto items can match; the match is by id.
        /// </summary>
        public bool IsSameSketchOnPhoto(WorkManagerListItem item, Document otherDocument) {
            if (item.ListType != WorkManagerListType.SketchOnPhoto) {
                return false;
            }

            return item.Id.Equals(otherDocument.Id);
        }

        /// <summary>
        /// Only SketchOnPhoto items can match, and the match uses Equals on the item rather than
        /// IsSameItem.
        /// </summary>
        public bool IsSameSketchOnPhoto(WorkManagerListItem item, WorkManagerListItem otherItem) {
            if (item.ListType != WorkManagerListType.SketchOnPhoto) {
                return false;
            }

            return item.Equals(otherItem);
        }

        /// <summary>
        /// Only Project and ProjectDirectory items can match, by exact LocalPath equality with the
        /// file.
        /// </summary>
        public bool IsSameProject(WorkManagerListItem item, DistoFile otherFile) {
            if (item.ListType != WorkManagerListType.Project && item.ListType != WorkManagerListType.ProjectDirectory) {
                return false;
            }

            return item.LocalPath == otherFile.LocalPath;
        }

        /// <summary>
        /// The update is tied to PageId, so it expects an active page.
        /// </summary>
        public virtual void UpdateZalvalixFileList() {
            WorkManagerContext.UpdateAllAvailableDistoFileList(PageId);
        }

        public void StopUpdateZalvalixFileList() {
            WorkManagerContext.StopUpdateFileList(PageId);
        }

        /// <summary>
        /// Pause and resume are queued to pool threads and not awaited, so their order relative to
        /// other calls on the context is not guaranteed.
        /// </summary>
        public void PauseUpdateZalvalixFileList() {
            Task.Factory.StartNew(() => WorkManagerContext.PauseUpdateFileList(PageId));
        }

        public void ResumeUpdateZalvalixFileList() {
            Task.Factory.StartNew(() => WorkManagerContext.ResumeUpdateFileList(PageId));
        }

        /// <summary>
        /// The new project becomes CurrentDirectory and is appended without raising ListChanged.
        /// </summary>
        public void CreateProject(string name) {
            _currentItem = WorkManagerContext.CreateProject(name);
            WorkManagerList.Add(_currentItem);
        }

        /// <summary>
        /// If the setting is missing or not a valid enum name, TryParse leaves _sortType at the
        /// enum's default value.
        /// </summary>
        private void TryLoadSettings() {
            var sortString = _settingsService.GetSettingValue("workmanager.sort");
            Enum.TryParse(sortString, out _sortType);
        }

        private void StoreSortTypeSetting(EWorkManagerSortType sortType) {
            _settingsService.SetSettingValue("workmanager.sort", sortType.ToString());
        }

        public void CopyUserDataToFile(DistoFile file) {
            WorkManagerContext.CopyUserDataToFile(file);
            WorkManagerContext.SaveDistoFile(file);
        }

        /// <summary>
        /// Sorts the given list in place and returns the same instance. Descending orders sort
        /// ascending and then Reverse the list, so items with equal keys come out in the opposite
        /// order from their ascending sort. Names are compared with the current culture. None
        /// leaves the order unchanged.
        /// </summary>
        public List<WorkManagerListTile> SortList(List<WorkManagerListTile> itemstoSort) {
            switch (_sortType) {
                case EWorkManagerSortType.None:
                    break;
                case EWorkManagerSortType.LastUpdatedDesc: {
                    itemstoSort.Sort((x, y) => DateTime.Compare(x.Item.LastModified, y.Item.LastModified));
                    itemstoSort.Reverse();
                    break;
                }
                case EWorkManagerSortType.LastUpdatedAsc: {
                    itemstoSort.Sort((x, y) => DateTime.Compare(x.Item.LastModified, y.Item.LastModified));
                    break;
                }
                case EWorkManagerSortType.ChronologicallyDesc: {
                    itemstoSort.Sort((x, y) => DateTime.Compare(x.Item.CreatedTimeStamp, y.Item.CreatedTimeStamp));
                    itemstoSort.Reverse();
                    break;
                }
                case EWorkManagerSortType.ChronologicallyAsc: {
                    itemstoSort.Sort((x, y) => DateTime.Compare(x.Item.CreatedTimeStamp, y.Item.CreatedTimeStamp));
                    break;
                }
                case EWorkManagerSortType.AlphabeticallyDesc: {
                    itemstoSort.Sort((x, y) => string.Compare(x.Item.Name, y.Item.Name, StringComparison.CurrentCulture));
                    itemstoSort.Reverse();
                    break;
                }
                case EWorkManagerSortType.AlphabeticallyAsc: {
                    itemstoSort.Sort((x, y) => string.Compare(x.Item.Name, y.Item.Name, StringComparison.CurrentCulture));
                    break;
                }
            }
            return itemstoSort;
        }

        /// <summary>
        /// Only document, scene and project types map to an item class. Any other type throws.
        /// </summary>
        public WorkManagerListItem CreateNewWorkManagerListItem(DistoFile file, WorkManagerListType type) {
            switch (type) {
                case WorkManagerListType.SketchOnPhoto:
                case WorkManagerListType.Plan:
                case WorkManagerListType.Sketch:
                    return new WorkManagerDocumentListItem(file, _systemIo, type);
                case WorkManagerListType.Scene:
                    return new WorkManagerSceneListItem(file, _systemIo, type);
                case WorkManagerListType.Project:
                case WorkManagerListType.ProjectDirectory:
                    return new WorkManagerProjectListItem(file, _systemIo, type);
                default:
                    throw new Exception($"Type {type} cant be used to create WorkManagerListItem for move");
            }
        }

        /// <summary>
        /// Linear scan that assumes items are already in _sortType order. It returns the index of
        /// the first tile that must come after the new item, or items.Count if there is none. Ties
        /// place the new item after equal tiles. For example, ascending timestamps 1, 3, 5 and a
        /// new item at 3 give index 2. None always gives items.Count. A sort type without a case
        /// leaves the index at 0.
        /// </summary>
        public int GetOrderedPositionInList(WorkManagerListItem itemToInsert, IList<WorkManagerListTile> items) {
            var index = 0;

            switch (_sortType) {
                case EWorkManagerSortType.ChronologicallyAsc:
                    foreach (var tile in items) {
                        if (tile.Item.CreatedTimeStamp.CompareTo(itemToInsert.CreatedTimeStamp) > 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.ChronologicallyDesc:
                    foreach (var tile in items) {
                        if (tile.Item.CreatedTimeStamp.CompareTo(itemToInsert.CreatedTimeStamp) < 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.AlphabeticallyAsc:
                    foreach (var tile in items) {
                        if (string.Compare(tile.Item.Name, itemToInsert.Name, StringComparison.CurrentCulture) > 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.AlphabeticallyDesc:
                    foreach (var tile in items) {
                        if (string.Compare(tile.Item.Name, itemToInsert.Name, StringComparison.CurrentCulture) < 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.LastUpdatedAsc:
                    foreach (var tile in items) {
                        if (tile.Item.LastModified.CompareTo(itemToInsert.LastModified) > 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.LastUpdatedDesc:
                    foreach (var tile in items) {
                        if (tile.Item.LastModified.CompareTo(itemToInsert.LastModified) < 0) {
                            break;
                        }
                        index++;
                    }
                    break;
                case EWorkManagerSortType.None:
                    index = items.Count;
                    break;
            }
            return index;
        }

        /// <summary>
        /// The file is activated before the active document is updated.
        /// </summary>
        public void ActivateFile(Document document, DistoFile file, EFileItemType type) {
            _dataContext.ActivateFile(file,type);
            _dataContext.ActiveDocument.Update(document, false);
        }

        /// <summary>
        /// Returns null unless projectItem is a Project and CurrentDirectoryItem is not one.
        /// CurrentDirectoryItem is read here, not the currentProjectItem argument, which is only
        /// passed on to the context.
        /// </summary>
        public DistoFile LoadZalvalixFile(WorkManagerListItem projectItem, WorkManagerListItem currentProjectItem) {
            if (projectItem.ListType != WorkManagerListType.Project || CurrentDirectoryItem.ListType == WorkManagerListType.Project) {
                return null;
            } 
            
            return WorkManagerContext.LoadDistoFile(projectItem, currentProjectItem);
        }

        /// <summary>
        /// Scene counterpart of the document overload: activate the file first, then update the
        /// active scene.
        /// </summary>
        public void ActivateFile(Scene scene, DistoFile file, EFileItemType type) {
            _dataContext.ActivateFile(file,type);
            _dataContext.ActiveScene.Update(scene, false);
        }

        /// <summary>
        /// The progress circle is shown only when more than one item is moved, and the finally
        /// block hides it under the same condition.
        /// </summary>
        public int MoveAllSelectedScenesAndSketches(List<WorkManagerListItem> toMove, WorkManagerListItem moveIntoProjectItem) {
            var count = toMove.Count;
            if (count > 1) {
                _progressModel.ShowProgressCircle("work_manager.edit.move_selected_item(s)");
            }

            try {
                var alreadyInDirectory = 0;
                var target = moveIntoProjectItem.File;

                var scenesToMove = new List<DistoFile>();
                var documentsToMove = new List<DistoFile>();

                for (var i = 0; i < toMove.Count; i++) {
                    var item = toMove[i];

                    // Counts items that IsSameProject matches against the target. Because that
                    // check accepts only Project or ProjectDirectory items with the same path,
                    // scenes and sketches are never counted here.
                    if (IsSameProject(item, target)) {
                        alreadyInDirectory++;
                    }
                    else if (item.ListType == WorkManagerListType.Sketch ||
                             item.ListType == WorkManagerListType.SketchOnPhoto) {
                        documentsToMove.Add(item.File);
                    }
                    else if (item.ListType == WorkManagerListType.Scene) {
                        scenesToMove.Add(item.File);
                    }
                }

                // All documents are moved before any scene.
                foreach (var item in documentsToMove) {
                    MoveDocument(item, target);
                }

                foreach (var item in scenesToMove) {
                    MoveScene(item, target);
                }

                return alreadyInDirectory;
            }
            catch (Exception e) {
                Logger.Warn("Failed to move all scenes and sketches",e);
                return 0;
            }
            finally {
                if (count > 1) {
                    _progressModel.HideAll();
                }
            }
        }

        /// <summary>
        /// Returns at once. A pool thread shows the circle, then the context runs the callback once
        /// the tag store is ready, which calls editTagsAction and then hides the progress.
        /// </summary>
        public void WaitForTagStore(Action editTagsAction) {
            //show progress circle and hide after tagtore was initialized
            Task.Factory.StartNew(() => {
                _progressModel.ShowProgressCircle("work_manager.wait_for_tag_store");
                WorkManagerContext.WaitForTagStore(() => {
                    editTagsAction();
                    _progressModel.HideAll();
                });
            });
        }

        public void DeleteItem(WorkManagerListItem itemFile) {
            WorkManagerContext.DeleteFile(itemFile.File);
        }

        /// <summary>
        /// For content other than Project or Plan, logs an error and returns the item's own path
        /// instead of a directory.
        /// </summary>
        public string GetDirectoryPath(WorkManagerListItem directoryItem) {
            if (directoryItem.File.Content != DistoFileContents.Project &&
                directoryItem.File.Content != DistoFileContents.Plan) {
                Logger.Error($"The item {directoryItem.LocalPath} is not a project/document file");
                return directoryItem.LocalPath;
            }

            return _systemIo.GetDirectory(directoryItem.LocalPath);
        }

        /// <summary>
        /// Project tags are shown for project files and for any file the context reports as
        /// belonging to a project.
        /// </summary>
        public bool ShowProjectTagEntries(DistoFile file) {
            if (file.Content == DistoFileContents.Project || WorkManagerContext.BelongsToProject(file)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Item tags are shown for every file that is not a project file.
        /// </summary>
        public bool ShowItemTagEntry(DistoFile file) {
            if (file.Content != DistoFileContents.Project) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps only scenes referenced by a project and one scene per directory, then looks up
        /// that scene's project. For example, two scenes in one directory and one in another lead
        /// to two lookups. Lookups that return null are dropped.
        /// </summary>
        public List<WorkManagerListItem> GetRelatedSceneProjects(List<DistoFile> scenes) {
            var listItems = new List<WorkManagerListItem>();
            scenes = scenes
                .Where(file => file.ReferencedByProject)
                .ToList()
                .GroupBy(scene => _systemIo.GetDirectory(scene.LocalPath))
                .Select(grouping => grouping.First())
                .ToList();

            foreach (var item in scenes) {
                var parentProject = GetProjectItem(item);
                if (parentProject != null) {
                    listItems.Add(parentProject);
                }
            }
            
            return listItems;
        }

        /// <summary>
        /// Same steps as GetRelatedSceneProjects, applied to document files.
        /// </summary>
        public List<WorkManagerListItem> GetRelatedDocumentProjects(List<DistoFile> documents) {
            var listItems = new List<WorkManagerListItem>();
            documents = documents
                .Where(file => file.ReferencedByProject)
                .ToList()
                .GroupBy(document => _systemIo.GetDirectory(document.LocalPath))
                .Select(grouping => grouping.First())
                .ToList();

            foreach (var item in documents) {
                var parentProject = GetProjectItem(item);
                if (parentProject != null) {
                    listItems.Add(parentProject);
                }
            }
            
            return listItems;
        }

        /// <summary>
        /// False unless both files are referenced by a project. A plan is compared by its
        /// directory, while other items use their own path, before the context compares the two.
        /// </summary>
        public bool HasSameProject(WorkManagerListItem listItem, WorkManagerListItem otherItem) {
            if (listItem.File.ReferencedByProject && otherItem.File.ReferencedByProject) {
                var path = listItem.LocalPath;
                var otherPath = otherItem.LocalPath;

                if (listItem.FileContent == DistoFileContents.Plan) {
                    path = _systemIo.GetDirectory(path);
                }
                if (otherItem.FileContent == DistoFileContents.Plan) {
                    otherPath = _systemIo.GetDirectory(otherPath);
                }

                return _wmContext.HasSameDirectory(path, otherPath);
            }

            return false;
        }

        /// <summary>
        /// Does nothing when there is no current directory. Otherwise the new date is saved to the
        /// file at once.
        /// </summary>
        public void UpdateCurrentProjectLastModified() {
            if (CurrentDirectory != null) {
                CurrentDirectory.File.UpdateLastModifiedDate();
                _wmContext.SaveDistoFile(CurrentDirectory.File);
            }
        }

        /// <summary>
        /// First pass: groups the selected scene files by the ContentId of their document file,
        /// keeping one DistoFile per lookup in documentList.
        /// </summary>
        public void RemoveSceneReferenceFromDocument(List<WorkManagerListItem> items) {
            var documentList = new List<DistoFile>();
            var documentGroup = new Dictionary<IdType, List<DistoFile>>();
            
            foreach (var item in items) {
                var documentFile = WorkManagerContext.GetDocumentFile(item.File);
                documentList.Add(documentFile);

                if (documentGroup.ContainsKey(documentFile.ContentId)) {
                    documentGroup[documentFile.ContentId].Add(item.File);
                } else {
                    documentGroup.Add(documentFile.ContentId, new List<DistoFile>() { item.File });
                }
            }

            // Second pass: for each document, the first matching file from documentList is edited
            // and saved once, after all its scene references are removed.
            foreach (var documentWithScenes in documentGroup) {
                var documentToChange = documentList.First(file => file.ContentId.Equals(documentWithScenes.Key));
                // Each place is checked against every grouped scene's first scene id. Scenes
                // without a scene, or places without a matching reference, are skipped.
                foreach (var origin in documentToChange.Document.Places) {
                    foreach (var scene in documentWithScenes.Value) {
                        var sceneId = scene.Scenes.FirstOrDefault();
                        if (sceneId != null) {
                            var referenceToDelete = origin.SceneReferences.FirstOrDefault(sceneReference => sceneReference.SceneId.Equals(sceneId.Id));
                            if (referenceToDelete != null) {
                                origin.RemoveScene(referenceToDelete);
                            }
                        }
                    }
                }
                WorkManagerContext.SaveDistoFile(documentToChange);
            }
        }

        /// <summary>
        /// Collects the name of each tile's document file and skips tiles without one.
        /// </summary>
        public List<string> GetRelatedPlanNames(List<WorkManagerListTile> list) {
            var names = new List<string>();
            foreach (var item in list) {
                var document = WorkManagerContext.GetDocumentFile(item.Item.File);
                if (document != null) {
                    names.Add(document.Name);
                }               
            }

            // With more than five names, only the first five are kept and "..." is appended.
            // Distinct then removes repeats, so seven names where the first two match give five
            // entries.
            if (names.Count > 5) {
                names = names.GetRange(0, 5);
                names.Add("...");
            }
            return names.Distinct().ToList();
        }

        #endregion

        #region Control Methods

        /// <summary>
        /// Mirror of ReleaseBinding; each handler added here must be removed there, or a later
        /// activation would add a second subscription.
        /// </summary>
        private void SetupBinding() {
            _wmContext.NameChanged += OnNameChanged;
            _wmContext.DistoFileListChanged += OnDistoFileListChanged;
            _wmContext.FileLoaderFinished += OnFileLoaderFinished;
            ExportManager.DisplayExportInfo += OnDisplayExportInfo;
            ExportManager.UserInfoOccured += OnUserInfoOccured;
            ExportManager.ExportProgress += OnExportProgressChanged;
        }

        /// <summary>
        /// Called first in OnDeactivate, before the file loader is released.
        /// </summary>
        private void ReleaseBinding() {
            _wmContext.NameChanged -= OnNameChanged;
            _wmContext.DistoFileListChanged -= OnDistoFileListChanged;
            _wmContext.FileLoaderFinished -= OnFileLoaderFinished;
            ExportManager.DisplayExportInfo -= OnDisplayExportInfo;
            ExportManager.UserInfoOccured -= OnUserInfoOccured;
            ExportManager.ExportProgress -= OnExportProgressChanged;
        }

        private void OnExportProgressChanged(object sender, EventArgs e) {
            var args = e as ExportProgressArgs;
            if (args != null) {
                // The Start step pauses file list updates. Finished writes the export file and
                // then resumes them. Every other step only updates the progress circle. Pause and
                // resume run on pool threads and are not awaited. Arguments that are not
                // ExportProgressArgs are ignored.
                if (args.Step == ExportProgressSteps.Start) {
                    PauseUpdateZalvalixFileList();
                } else if (args.Step == ExportProgressSteps.Finished) {
                    ExportManager.ExportFile();
                    ResumeUpdateZalvalixFileList();
                } else {
                    _progressModel.ShowProgressCircle(args.MessageKey, args.InfoStrings);
                }
            }
        }

        /// <summary>
        /// Delegates to the evaluator created in the constructor; this model keeps no state from
        /// the result.
        /// </summary>
        public AvailableExportConfiguration EvaluateExports(IList<WorkManagerListTile> items) {
            return _exportConfigEvaluator.EvaluateExports(items);
        }

        #endregion
    }
}
