/*
 * Wires a sketch-on-photo view onto the grid sketch view-model base. The caller's services and
 * models are stored in the inherited fields, and a composite view-model is built that drives the
 * map for the photo.
 */
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.P2P.Utils;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchOnPhotoViewModel : SketchOnGridViewModel
    {
        /// <summary>
        /// Must run before the view uses the model. imageLayer, service, mapHandler and viewArea
        /// are not stored here; they only reach the composite view-model.
        /// </summary>
        public void SetModel(DrawingImageLayer imageLayer, IDistoTilesService service, MapHandler mapHandler, 
            DrawingSketchModel model, ISketchService sketchService, ISketchController controller, ISettingsService settingsService, 
            SketchModel sketchModel, ViewArea viewArea)
        {
            this._settingsService = settingsService;
            this._model = model;
            this._sketchService = sketchService;
            this._controller = controller;
            this._sketchModel = sketchModel;
            
            // LineLayer is the inherited layer that carries the sketch lines. The last argument is
            // passed as null for this photo view.
            this._compositeViewModel = new SketchCompositeViewModel(imageLayer, service, mapHandler, LineLayer, this._sketchService, this._controller, viewArea, null);
        }
    }
}
