/*
 * Page model behind the document view of a sketch. It owns the drawing model, document controller
 * and style provider, and connects the page to the sketch service, work manager context, export
 * manager and file service. On activation it either adds a gallery scene to a place or converts
 * the active file into a document and builds its places, then cancels any pending draw action and
 * hides progress. Tag, save, export and project methods act on DataContext.File and its project
 * file. Bindings to the draw controller and export manager are made on each activation and
 * released on deactivation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
	public class PageDocumentModel : PageModel
	{
		public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

		public event EventHandler DisplayTooManyScenesInfoDialog;

		private const int TimeoutSnapshot = 2000;

		protected readonly DrawingSketchModel DrawingSketchModel;
		protected readonly DataContext DataContext;
		protected readonly DistoFileService DistoFileService;

		private readonly ISketchService _sketchService;
		private readonly WorkManagerContext _wmContext;
		private readonly SketchStyleProvider _styleProvider;
		private readonly DocumentController _documentController;
		/// <summary>
		/// Null until CreateScenePreviewController runs, so PreviewController returns null before
		/// then.
		/// </summary>
		private ScenePreviewController _scenePreviewController;

		private readonly ViewArea _viewArea;
		private readonly ISettingsService _settingsService;
		protected readonly ProgressContainerModel ProgressModel;
		private readonly IExportManager _exportManager;
		private readonly ISystemIo _systemIo;
		private readonly MapHandler _mapHandler;
		private readonly IBitmapUtility _bitmapUtility;

		/// <summary>
		/// Set either from SettingsUserModalArgs on activation or through the StartupAction
		/// property.
		/// </summary>
		private Action _startupAction;

		public PageDocumentModel(ISketchService sketchService, DataContext dataContext, WorkManagerContext wmContext, ProgressContainerModel progressModel, IExportManager exportManager, ISettingsService settingsService, ISystemIo systemIo, ViewArea viewArea, DistoFileService distoFileService, IBitmapUtility bitmapUtility)
		{
			ProgressModel = progressModel;
			_exportManager = exportManager;
			_settingsService = settingsService;

			_sketchService = sketchService;
			DataContext = dataContext;
			_wmContext = wmContext;
			_systemIo = systemIo;
			_viewArea = viewArea;
			DistoFileService = distoFileService;
			_bitmapUtility = bitmapUtility;

			DrawingSketchModel = new DrawingSketchModel();
			_documentController = new DocumentController(DataContext, DrawingSketchModel, _sketchService, distoFileService);
			_styleProvider = new SketchStyleProvider();
			_mapHandler = new MapHandler();

			// UndoRedo doesn't work if style with ID 0 wasn't added at least once. 
			// Let style-provider add a default style manually.
			_styleProvider.GetLineStyleId(new DrawingSketchLineStyle
			{
				LineColor = 0,
				LineThickness = 0,
				StartLineStyle = LineEndStyle.None,
				EndLineStyle = LineEndStyle.None
			});
		}

		public bool IsUserSettingsAvailable
		{
			get
			{
				return _settingsService.UserInfoAvailable;
			}
		}

		public override void OnActivate(ActivationArgs args)
		{
			base.OnActivate(args);

			Logger.Info("Starting document page.....");

			SetupBinding();

			if (args is SettingsUserModalArgs settingArgs)
			{
				_startupAction = settingArgs.ActionAfterReturn;
			}

			var activationArgs = args as DocumentAddSceneActivationArgs;

			if (activationArgs != null)
			{
				// Places is indexed directly, so PlaceIndex must be valid for the active document.
				DocumentPlace place = DataContext.ActiveDocument.Document.Places[activationArgs.PlaceIndex];

				// A false result from the controller is reported through
				// DisplayTooManyScenesInfoDialog.
				if (!_documentController.AddSceneFromGalleryToPlace(place, activationArgs.Scene, activationArgs.File))
				{
					NotifyTooManyScenesInDocument();
				}
			}
			else
			{
				Logger.Info("Creating places if neccessary");

				// Files that already hold only a managed document skip conversion. Any other
				// content is converted, gets places built from the active sketch and reordered,
				// and then has its modified state reset.
				if (DataContext.File.Content != DistoFileContents.DocumentOnlyManaged)
				{
					var isImportPlan = DataContext.ActiveDocument.Sketch.SketchType == SketchType.SketchImportPlan;
					if (isImportPlan)
					{
						// The progress circle is shown only for import-plan sketches, and the
						// HideAll call below closes it.
						ProgressModel.ShowProgressCircle("sketch_import_plan.document.convert");
					}

					DistoFileService.ConvertToDocument(DataContext.File);
					_documentController.BuildDocumentPlacesByActivSketch();
					_sketchService.ReorderDocumentPlacesByActivSketch();
					_sketchService.ResetSketchModified();
				}
				_documentController.DocumentDrawController.UpdateModel();
			}

			// Cancel runs on both the add-scene path and the conversion path, so any draw action
			// in progress is dropped on every activation.
			_documentController.DocumentDrawController.Cancel();

			ProgressModel.HideAll();

			Logger.Info("....Started document page");
		}

		public override void OnDeactivate(Type newModule, Type newPage)
		{
			// Unsubscribing here matches the SetupBinding call in OnActivate. Skipping it would
			// leave the handlers attached and add another set on the next activation.
			ReleaseBinding();
			base.OnDeactivate(newModule, newPage);
		}

		public MapHandler MapHandler
		{
			get { return _mapHandler; }
		}

		public void SaveDistoFile()
		{
			DistoFileService.SaveDistoFile(DataContext.File);
		}

		public string CurrentUserName { get { return _wmContext.CurrentUserName; } }

		public void AddTagToCurrentDocument(string tag)
		{
			_wmContext.AddDocumentTag(Document, tag);
			// Each tag change to the document is saved to its file at once.
			SaveDistoFile();
		}

		public void RemoveTagFromCurrentDocument(string tag)
		{
			_wmContext.RemoveDocumentTag(Document, tag);
			SaveDistoFile();
		}

		public List<TagItem> GetTagsForDocument(Document document)
		{
			return _wmContext.GetTagsForDocument(document);
		}

		public void AddTagToCurrentProject(string tag)
		{
			// The project lookup runs once, so the tag change and the save use the same file. A
			// document outside a project passes null to both calls.
			var currentProjectFile = CurrentProjectFile;
			_wmContext.AddProjectTag(currentProjectFile?.Project, tag);
			_wmContext.SaveDistoFile(currentProjectFile);
		}

		public void RemoveTagFromCurrentProject(string tag)
		{
			var currentProjectFile = CurrentProjectFile;
			_wmContext.RemoveProjectTag(currentProjectFile?.Project, tag);
			_wmContext.SaveDistoFile(currentProjectFile);
		}

		public List<TagItem> GetTagsForProject()
		{
			return _wmContext.GetTagsForProject(CurrentProjectFile?.Project);
		}

		public List<string> GetGlobalTags()
		{
			return _wmContext.GetGlobalTags();
		}

		public ISketchService SketchService
		{
			get
			{
				return _sketchService;
			}
		}

		public Document Document
		{
			get
			{
				return DataContext.ActiveDocument.Document;
			}
		}

		public DrawingSketchModel SketchModel
		{
			get
			{
				return DrawingSketchModel;
			}
		}

		public SketchStyleProvider StyleProvider
		{
			get
			{
				return _styleProvider;
			}
		}

		public DocumentController DocumentController
		{
			get
			{
				return _documentController;
			}
		}

		public ScenePreviewController PreviewController
		{
			get
			{
				return _scenePreviewController;
			}
		}

		public DistoFile DistoFile
		{
			get
			{
				return DataContext.File;
			}
		}

		public DistoFile CurrentProjectFile
		{
			get
			{
				return DistoFileService.GetProject(DistoFile);
			}
		}

		public ViewArea ViewArea
		{
			get
			{
				return _viewArea;
			}
		}

		public Action StartupAction
		{
			get
			{
				return _startupAction;
			}
			set
			{
				_startupAction = value;
			}
		}

		public bool CanAddNewScene
		{
			get
			{
				return _sketchService.CanAddSceneToActiveDocument;
			}
		}

		public int MaxNumberOfScenes
		{
			get
			{
				return _sketchService.MaxScenesInDocument;
			}
		}

		public void Export(ExportType type)
		{
			_exportManager.Export(DistoFile, type);
		}

		public void Undo()
		{
			_documentController.Undo();
		}

		public bool TryGetSceneActivationArgs(out DocumentSelectSceneActivationArgs args)
		{
			DocumentPlace selectedPlace = _documentController.DocumentDrawController.GetSelectedPlace();
			// args is assigned even when no place is selected, so callers should use it only when
			// the method returns true.
			int placeIndex = DataContext.ActiveDocument.Document.Places.IndexOf(selectedPlace);

			args = new DocumentSelectSceneActivationArgs(placeIndex, DataContext.File);
			return selectedPlace != null;
		}

		public void MoveActiveDocumentToProject(Action<WorkManagerListItem> action)
		{
			WorkManagerListItem i = new WorkManagerDocumentListItem(DataContext.File, _systemIo, WorkManagerListType.DocumentFile);
			action.Invoke(i);
		}

		public void WaitForTagStore(Action editTags)
		{
			// Runs on a worker task. The progress circle appears only if the tag store is not yet
			// initialized, and HideAll runs after editTags returns inside the callback.
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				if(!DistoFileService.IsTagStoreInitialized)
				{
					ProgressModel.ShowProgressCircle("sketch_and_document.wait_for_tag_store");
				}
				_wmContext.WaitForTagStore(()=>
				{
					editTags.Invoke();
					ProgressModel.HideAll();
				});
			});
		}

		public bool ShowProjectTagEntry()
		{
			if (DistoFileService.BelongsToProject(DistoFile))
				return true;
			return false;
		}

		public DistoFile GetProjectFile()
		{
			return DistoFileService.GetProject(DataContext.File);
		}

		public void UpdateLastModifiedForProject()
		{
			var projFile = GetProjectFile();
			// Does nothing when the file belongs to no project.
			if (projFile != null)
			{
				projFile.LastModifiedBy = _settingsService.GetSettingValue("user.user_name");
				DistoFileService.SaveDistoFile(projFile);
			}
	    }

		public virtual void LoadNewSketchAndDoc(ActivateSketchArgs sketchArgs = null)
		{
			_viewArea.SetToDefaultValues();

			// Without args a standalone document is set up; with args, a project document is set
			// up for sketchArgs.File.
			if (sketchArgs == null)
			{
				_sketchService.SetupNewSingleDocument();
			}
			else
			{
				_sketchService.SetupNewProjectDocument(sketchArgs.File);
			}

			_sketchService.ActiveSketch.IsReopened = false;

			Logger.Info("Update draw controller");
			// The controller is initialized for the new sketch before the undo stack is cleared
			// and the model and edit layer are refreshed.
			_documentController.Initialize();
			_documentController.DocumentDrawController.ResetUndoStack();
			_documentController.DocumentDrawController.UpdateModel();
			_documentController.DocumentDrawController.RefreshEditLayer();
		}

		public void CreateScenePreviewController()
		{
			// Takes the draw controller's selected place at the time of the call, so call this
			// before reading PreviewController.
			_scenePreviewController = new ScenePreviewController(DistoFileService, DataContext, _documentController.DocumentDrawController.SelectedPlace);
		}

		public void DetachAllScenesFromSelectedPlace()
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				ProgressModel.ShowProgressCircle("document.delete_document_place.detaching_scenes");
				var place = this.DocumentController.DocumentDrawController.SelectedPlace;
				// Iterates over a copy so that detaching can change SceneReferences without
				// disturbing the loop. The place itself is removed only after every reference has
				// been detached.
				foreach (var reference in place.SceneReferences.ToList())
				{
					SketchService.DetachSceneFromDocumentPlace(place, reference, false);
				}
				this.DocumentController.DocumentDrawController.Remove();
				ProgressModel.HideAll();				
			});
		}

		private void SetupBinding()
		{
			_documentController.DocumentDrawController.SetupBinding();
			// Each call adds another handler to the export manager events, so it must stay paired
			// with ReleaseBinding.
			_exportManager.DisplayExportInfo += OnDisplayExportInfo;
			_exportManager.UserInfoOccured += OnUserInfoOccured;
		}

		private void ReleaseBinding()
		{
			_documentController.DocumentDrawController.ReleaseBinding();
			_exportManager.DisplayExportInfo -= OnDisplayExportInfo;
			_exportManager.UserInfoOccured -= OnUserInfoOccured;
		}

		private void NotifyTooManyScenesInDocument()
		{
			DisplayTooManyScenesInfoDialog?.Invoke(this, EventArgs.Empty);
		}

		private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e)
		{
			// Forwards the export manager's original sender rather than this page.
			DisplayExportInfoDialog?.Invoke(sender, e);
		}

		private void OnUserInfoOccured(object sender, UserInfoEventArgs e)
		{
			NotifyUserInfo(e);
		}

		public void RemoveSceneFromPlaceholder(SceneReference reference)
		{
			DocumentController.DetachSceneFromCurrentPlace(reference);
		}

        public bool CanFindAllScenesConsistyCheck(out List<Tuple<DocumentPlace, SceneReference>> missingSceneList)
        {
			return _sketchService.CanFindAllScenesConsistencyCheck(out missingSceneList);
        }

        public bool SceneExist(SceneReference reference)
        {
			// Checks for the scene file using the document file's local path and the reference's
			// CmiFileName.
			return DistoFileService.SceneFilePathExists(DataContext.File.LocalPath, reference.CmiFileName);
        }

        public bool IsUserInfoAvailable(DistoFile file)
        {
			return DistoFileService.IsUserInfoAvailable(file);
        }
    }
}
