/*
 * Builds the list of scene files that can be attached to one place of the active document.
 * OnActivate creates a fresh owner token and acquires a file loader with it. It then subscribes to
 * the context's file-list event and reads the place index and document file from the activation
 * args. StartUpdateDistoFileList asks the context to fill its list for that owner, and each list
 * change checks only the newest file, possibly appending one tile and raising ListChanged.
 * StopUpdateDistoFileList and ReleaseDistoFileLoader end the work for the same token, and
 * OnDeactivate releases both the loader and the event subscription.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
	public class PageDocumentCaptureListModel : PageModel
	{
		private readonly ISystemIo _systemIo;
		private readonly DataContext _dataContext;
		private readonly WorkManagerContext _workManagerContext;
		private readonly List<WorkManagerListItem> _scenesList;

		private int _selectedPlaceIndex;
		/// <summary>
		/// Token that identifies this page to the work manager context. The same instance must be
		/// passed to the acquire, update, stop and release calls, and it is null after
		/// ReleaseDistoFileLoader.
		/// </summary>
		private IdType _pageOwner;
		private DistoFile _documentFile;
		public event EventHandler ListChanged;
		public PageDocumentCaptureListModel(WorkManagerContext workManagerContext, DataContext dataContext, ISystemIo systemIo)
		{
			_workManagerContext = workManagerContext;
			_dataContext = dataContext;
			_systemIo = systemIo;
			_scenesList = new List<WorkManagerListItem>();
		}

		public int SelectedPlace { get { return _selectedPlaceIndex; } }
		public List<WorkManagerListItem> ScenesList { get { return _scenesList; } }

		public override bool ShouldAddToBackStack(ActivationArgs args)
		{
			return false;
		}

		public override void OnActivate(ActivationArgs args)
		{
			base.OnActivate(args);

			// A new token is created on every activation, so this activation's loader calls never
			// reuse an earlier activation's token.
			_pageOwner = new IdType();
			_workManagerContext.AcquireFileLoader(_pageOwner);
			_scenesList.Clear();
			SetupBinding();

			if (args is DocumentSelectSceneActivationArgs activationArgs)
			{
				// If the args are of another type, the place index and document file keep their
				// values from an earlier activation.
				_selectedPlaceIndex = activationArgs.PlaceIndex;
				_documentFile = activationArgs.DocumentFile;
			}
		}

		public void StartUpdateDistoFileList()
		{
			_workManagerContext.UpdateDocumentCaptureDistoFileList(_pageOwner, _documentFile);
		}

		public override void OnDeactivate(Type newModule, Type newPage)
		{
			ReleaseDistoFileLoader();
			ReleaseBinding();
		}

		private void SetupBinding()
		{
			_workManagerContext.DistoFileListChanged += OnDistoFilesChanged;
		}

		private void ReleaseBinding()
		{
			_workManagerContext.DistoFileListChanged -= OnDistoFilesChanged;
		}

		private void OnDistoFilesChanged(object sender, EventArgs e)
		{
			UpdateSceneTiles();
		}

		private void UpdateSceneTiles()
		{
			_workManagerContext.Type = WorkManagerListType.SceneFile;

			// Only the last file in the context list is examined per event, so each change event
			// can add at most one tile.
			DistoFile scenesFile = _workManagerContext.DistoFileList.LastOrDefault();

			if (scenesFile?.Content == DistoFileContents.Scene && scenesFile.Scenes.Count > 0)
			{
				var scene = scenesFile.Scenes.First();

				// Only add a scene, if it is not referenced from the active document itself or from a different document of the active project.
				if ((!scenesFile.ReferencedByDocument && (!scenesFile.ReferencedByProject || IsSameProject(scenesFile))))
				{
					var place = _dataContext.ActiveDocument.Document.Places[_selectedPlaceIndex];

					// Skips the file if this place already holds a reference whose SceneId equals
					// the id of the file's first scene.
					if (!place.SceneReferences.Any(reference => reference.SceneId.Equals(scene.Id)))
					{
						ScenesList.Add(new WorkManagerSceneListItem(scenesFile, _systemIo, WorkManagerListType.SceneFile));
						NotifyListChanged();
					}
				}
			}
		}

		private bool IsSameProject(DistoFile sceneFile)
		{
			var sceneFileProject = _workManagerContext.GetProjectFile(sceneFile);
			var documentFileProject = _workManagerContext.GetProjectFile(_documentFile);
            // If both lookups return null, both paths are null and compare equal, so two files
            // without a project count as the same project.
            if (sceneFileProject?.LocalPath == documentFileProject?.LocalPath)
				return true;
			return false;
		}

		private void NotifyListChanged()
		{
			ListChanged?.Invoke(this, EventArgs.Empty);
		}

		public void StopUpdateDistoFileList()
		{
			_workManagerContext.StopUpdateFileList(_pageOwner);
			// Clearing here empties the tiles but does not raise ListChanged.
			_scenesList.Clear();
		}

		public void ReleaseDistoFileLoader()
		{
			_workManagerContext.ReleaseFileLoader(_pageOwner);
			_pageOwner = null;
		}
	}
}
