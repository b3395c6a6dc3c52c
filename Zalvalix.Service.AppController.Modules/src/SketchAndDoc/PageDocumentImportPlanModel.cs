/*
 * Extends the document page for sketches built on an imported plan image. It wraps the base sketch
 * model in an import-plan drawing model and forwards image sizes to it. It also hands raw image
 * bytes to the stereo service's camera tile cache. When the page is entered again from the scene
 * page, it re-extracts the sketch photo and calls ImageReadyAction so the view can load the image
 * again.
 */
using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.RealityCapture;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
	public class PageDocumentImportPlanModel : PageDocumentModel
	{
		private readonly IStereoService _stereoService;
		private readonly DrawingSketchImportPlanModel _sketchImportPlanModel;

		public PageDocumentImportPlanModel(ISketchService sketchService, DataContext dataContext, WorkManagerContext wmContext, ProgressContainerModel progressModel, IExportManager exportManager, ISettingsService settingsService, ISystemIo systemIo, ViewArea viewArea, DistoFileService distoFileService, IBitmapUtility bitmapUtility, IStereoService stereoService)
			: base(sketchService, dataContext, wmContext, progressModel, exportManager, settingsService, systemIo, viewArea, distoFileService, bitmapUtility)
		{
			// DrawingSketchModel is already set here because the base constructor runs before this
			// body.
			_sketchImportPlanModel = new DrawingSketchImportPlanModel(DrawingSketchModel);
			_stereoService = stereoService;
		}

		/// <summary>
		/// Set by the view and invoked after the sketch photo is re-extracted; nothing is invoked
		/// while it is null.
		/// </summary>
		public Action ImageReadyAction { get; set; }

		public DrawingSketchImportPlanModel SketchImportPlanModel
		{
			get
			{
				return _sketchImportPlanModel;
			}
		}

		public IStereoService StereoService
		{
			get
			{
				return _stereoService;
			}
		}

		public void CacheImage(int imageWidth, int imageHeight, byte[] imageData)
		{
			// The image bytes go to the camera tile cache together with their width and height.
			_stereoService.LoadImage(imageWidth, imageHeight, imageData, EDistoImageTileCache.Camera);
		}

		public override void OnActivate(ActivationArgs args)
		{
			base.OnActivate(args);

			// Check if we got back from scene-recapturing
			if (args.Sender.Page.GetType() == typeof(PageSceneModel))
			{
				ReloadImageCache();
			}
		}

		private void ReloadImageCache()
		{
			// Finds the entry in the file's Documents list with the active document's id and
			// reloads only when its sketch is an import plan. First throws if no entry matches.
			if (DistoFile.Documents.First(document => document.Id.Equals(DistoFile.Document.Id)).Sketch.SketchType == SketchType.SketchImportPlan)
			{
				// Reload the image
				DistoFileService.ExtractSketchFoto(DistoFile, DistoFile.Document.Id);

				ImageReadyAction?.Invoke();
			}
		}

		public void UpdateImageLayer(int imageWidth, int imageHeight)
		{
			_sketchImportPlanModel.UpdateImageLayer(imageWidth, imageHeight);
		}
	}
}
