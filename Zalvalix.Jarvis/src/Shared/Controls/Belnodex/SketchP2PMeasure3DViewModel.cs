/*
 * Holds the drawing model, settings service and a SketchP2PMeasure3DCompositeViewModel for the 3D
 * measurement view, all set by SetModel. These fields and members are separate from the same-named
 * ones in SketchP2PViewModel, so only this SetModel fills them. SetModel must run before
 * SketchLayer, FontSize or HandleDataChanged are used.
 */
using System;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex;

/// <summary>
/// Model uses for SketchP2PMeasure3D
/// </summary>
public class SketchP2PMeasure3DViewModel : SketchP2PViewModel
{
    private SketchP2PMeasure3DCompositeViewModel _compositeViewModel;
    private DrawingSketchModel _model;
    private DataModel.Common.Settings.ISettingsService _settingsService;
    public SketchP2PMeasure3DViewModel()
    {
    }

    public SketchP2PMeasure3DCompositeViewModel CompositeViewModel => _compositeViewModel;

    public DrawingSketchLayer SketchLayer => _model.GetLayer(10);

    public Zalvalix.Service.SketchAndDoc.Helper.FontSizes FontSize { 
        get {
            if (Enum.TryParse(_settingsService.GetSettingValue("reality_capture.font_size"), true,
                    out Zalvalix.Service.SketchAndDoc.Helper.FontSizes newFontSize))
            {
                return newFontSize;
            }
            return Zalvalix.Service.SketchAndDoc.Helper.FontSizes.Default;
        } 
    }

    public void SetModel(DrawingSketchModel sketchModel, DrawingSketchLayer sketchLayer, ViewArea viewArea, 
        Zalvalix.Service.AppController.Modules.SketchAndDoc.MapHandler mapHandler,
         DataModel.Common.Settings.ISettingsService settingsService, IP2PController p2pController)
    {
        _model = sketchModel;
        // The draw controller gets the model before the composite view model is built; the
        // composite receives the sketchLayer argument, not the SketchLayer property read from
        // layer 10 of the model.
        p2pController.DrawController.UpdateDrawingModel(_model);
        _settingsService = settingsService;
        _compositeViewModel = new SketchP2PMeasure3DCompositeViewModel(sketchLayer, viewArea, this, mapHandler, p2pController);
    }
    
    public override void HandleDataChanged()
    {
        _compositeViewModel.HandleDataChanged();
    }
}
