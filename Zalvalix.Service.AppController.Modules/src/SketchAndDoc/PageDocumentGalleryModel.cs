/*
 * Holds the scene chosen for a gallery view of one document place. OnActivate takes the scene
 * file, scene id and place index from DocumentGalleryActivationArgs and looks up the matching
 * scene. GetPreview loads that scene's image through the file service, and GetSceneActivationArgs
 * passes the same file, place and scene on to the page that adds it to the document.
 */
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;

using Zalvalix.Service.DistoFileManagement;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
	public class PageDocumentGalleryModel : PageModel
	{
		private Scene _selectedScene;
		private int _selectedPlaceIndex;
		private readonly DistoFileService _distoFileService;
		private DistoFile _selectedScenefile;

		public PageDocumentGalleryModel(DistoFileService distoFileService)
		{
			_distoFileService = distoFileService;
		}

		public override bool ShouldAddToBackStack(ActivationArgs args)
		{
			return false;
		}

		public Scene SelectedScene { get { return _selectedScene; } }

		public override void OnActivate(ActivationArgs args)
		{
			base.OnActivate(args);
			var galleryArgs = args as DocumentGalleryActivationArgs;
			if (galleryArgs != null)
			{
				_selectedScenefile = galleryArgs.File;
				// First throws if the file has no scene with the given id, so the id must belong
				// to galleryArgs.File.
				_selectedScene = _selectedScenefile.Scenes.First(s => s.Id.Equals(galleryArgs.Id));
				_selectedPlaceIndex = galleryArgs.PlaceIndex;
			}
		}

		public byte[] GetPreview()
		{
			if (_selectedScene == null)
			{
				// With no scene selected, an empty array is returned and the file service is not
				// called.
				return new byte[0];
			}
			return _distoFileService.GetScenePreviewOrThumbnail(_selectedScenefile, _selectedScene);
		}

		public DocumentAddSceneActivationArgs GetSceneActivationArgs()
		{
			return new DocumentAddSceneActivationArgs(_selectedScenefile, _selectedPlaceIndex, _selectedScene, true);
		}
	}
}
