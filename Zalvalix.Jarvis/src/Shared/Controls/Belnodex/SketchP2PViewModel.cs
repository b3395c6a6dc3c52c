/*
 * Base view model for the point-to-point sketch view. SetModel stores the model, controller and
 * settings, points the controller's draw controller at the model and creates the
 * SketchP2PCompositeViewModel. The view layer can register functions that report the screen width
 * and height it cannot use, and can register handlers for element taps on the composite view
 * model. Until SetModel runs, SketchLayer, FontSize, HandleDataChanged and tap registration all
 * dereference unset fields.
 */
using System;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Telrenex.Api.Service.DataModel.Camera;


namespace Zalvalix.Jarvis.Shared.Controls.Belnodex;

/// <summary>
/// Model uses for SketchP2P
/// </summary>
public class SketchP2PViewModel : ViewModelBase
{
    protected ISettingsService _settingsService;

    private SketchP2PCompositeViewModel _compositeViewModel;
    private DrawingSketchModel _model;
    private Func<double> _getUnuseableScreenWidthFunction;
    private Func<double> _getUnuseableScreenHeightFunction;
    private IP2PController _p2PController;
    /// <summary>
    /// Only a flag, not a count: any call to UnregisterForElementTapped clears it, even if another
    /// handler stays attached.
    /// </summary>
    private bool _isRegisteredForElementTapped;


    public SketchP2PCompositeViewModel CompositeViewModel => _compositeViewModel;

    public bool IsRegisteredForElementTapped => _isRegisteredForElementTapped;

    public DrawingSketchLayer SketchLayer => _model.GetLayer(10);

    public IP2PController P2PController {
        get { return _p2PController; }
    }

    public void SetModel(DrawingSketchModel sketchLayer, ViewArea viewArea, Zalvalix.Service.AppController.Modules.SketchAndDoc.MapHandler mapHandler, IP2PController p2PController, ISettingsService settingsService) 
    {
        _settingsService = settingsService;
        _p2PController = p2PController;
        // _model has to be assigned before the composite view model is built, because the
        // SketchLayer property passed to it reads layer 10 from _model.
        _model = sketchLayer;
        _p2PController.DrawController.UpdateDrawingModel(_model);
        _compositeViewModel = new SketchP2PCompositeViewModel(SketchLayer, viewArea, this, mapHandler, p2PController);
    }
    
    public virtual void HandleDataChanged()
    {
        _compositeViewModel.HandleDataChanged();
    }

    public Zalvalix.Service.SketchAndDoc.Helper.FontSizes FontSize
    {
        get
        {
            // The setting is matched against member names in any letter case. A missing or
            // unparsable value yields Default, while a numeric string is accepted as that
            // underlying value even when no member has it.
            if (Enum.TryParse(_settingsService.GetSettingValue("reality_capture.font_size"), true,
                    out Zalvalix.Service.SketchAndDoc.Helper.FontSizes newFontSize))
            {
                return newFontSize;
            }

            return Zalvalix.Service.SketchAndDoc.Helper.FontSizes.Default;
        }
    }
    public double GetUnuseableScreenWidth()
    {
        // Returns 0 until a function is registered; after that the function is called on each
        // request, so the caller gets its current value.
        if (_getUnuseableScreenWidthFunction == null)
        {
            return 0;
        }

        return _getUnuseableScreenWidthFunction();
    }

    public double GetUnuseableScreenHeight()
    {

        if (_getUnuseableScreenHeightFunction == null)
        {
            return 0;
        }

        return _getUnuseableScreenHeightFunction();
    }

    public void RegisterUnuseableScreenWidthFunction(Func<double> getUnuseableScreenWidthFunction)
    {
        _getUnuseableScreenWidthFunction = getUnuseableScreenWidthFunction;
    }

    public void RegisterUnuseableScreenHeightFunction(Func<double> getUnuseableScreenHeightFunction)
    {
        _getUnuseableScreenHeightFunction = getUnuseableScreenHeightFunction;
    }

    /// <summary>
    /// Tells the wrapper that clicking on the element needs to be handled here and the corresponding event needs to be returned
    /// </summary>
    public void RegisterForElementTapped(EventHandler<DrawingSketchPoint> eventHandler)
    {
        _isRegisteredForElementTapped = true;
        _compositeViewModel.ElementTapped += eventHandler;
    }

    /// <summary>
    /// Tells the wrapper that clicking on the element and a corresponding event do not need to be returned anymore
    /// </summary>
    public void UnregisterForElementTapped(EventHandler<DrawingSketchPoint> eventHandler)
    {
        _isRegisteredForElementTapped = false;
        _compositeViewModel.ElementTapped -= eventHandler;
    }
}
