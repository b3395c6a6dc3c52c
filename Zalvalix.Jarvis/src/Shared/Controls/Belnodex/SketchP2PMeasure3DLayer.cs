/*
 * Draws the elements of one DrawingSketchLayer into a 3D feature layer and redraws the whole layer
 * when its content changes. SetController must be called before SetLayer, which reads the
 * controller's secure point and relocation flags to give the camera a padded bounding box. The
 * same flags decide whether secure points and their labels are drawn. SetupBinding and
 * ReleaseBinding attach and detach the content-change handler on whichever Layer is current when
 * they run, and that handler redraws only once initialization is done.
 */
using System;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.P2P;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex;

/// <summary>
/// SketchP2PMeasure3DLayer draws 3d elements
/// </summary>
public class SketchP2PMeasure3DLayer : Sketch3DFeatureLayer
{
    /// <summary>
    /// Must be set through SetController before SetLayer or any DisplayObject call, since both read
    /// its flags.
    /// </summary>
    private IP2PController _p2PController;

    public SketchP2PMeasure3DLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
        : base(executor, compositeId, layerId,  camera, priority)
    {
    }

    public DrawingSketchLayer DrawingLayer => Layer;

    public override void Initialize()
    {
        // Draws the current Layer once; later redraws come from OnLayerChanged.
        DisplayLayer();
    }

    /// <summary>
    /// Subscribes DrawingSketchLayer to events
    /// </summary>
    public override void SetupBinding()
    {
        base.SetupBinding();

        // Layer may still be null if SetLayer has not run, and then nothing is subscribed;
        // ReleaseBinding detaches only from the Layer instance current when it runs.
        if (Layer != null)
        {
            Layer.LayerContentChanged += OnLayerChanged;
        }
    }

    /// <summary>
    /// Unsubscribes DrawingSketchLayer from events
    /// </summary>
    public override void ReleaseBinding()
    {
        base.ReleaseBinding();

        if (Layer != null)
        {
            Layer.LayerContentChanged -= OnLayerChanged;
        }
    }

    /// <summary>
    /// Sets sketch layer
    /// </summary>
    /// <param name="sketchLayer">new sketch layer</param>
    public void SetLayer(DrawingSketchLayer sketchLayer)
    {
        Layer = sketchLayer;
        var expand = _p2PController.SecurePointFunctionSelected || _p2PController.RelocationFunctionSelected;
        // sketchLayer is read directly here, so it must not be null; the camera gets the box
        // without waiting for a redraw.
        Camera.SetBoundingBox(sketchLayer.GetPaddedBoundingBox3D(expand));
    }

    public void SetController(IP2PController p2PController)
    {
        _p2PController = p2PController;
    }

    protected override void DisplayObject(DrawingElement element, DisplayOptions layerDisplayOptions)
    {
        // Selected elements are never drawn here. For the others the checks run in order and the
        // first match draws and returns; an element of no listed type, or one failing its checks,
        // is skipped.
        if (!element.Selected)
        {
            // 3D line
            if (element is DrawingSketchLine3D lineElement && 
                lineElement?.Id != null && 
                lineElement.IsVisible &&
                lineElement.SketchLine != null)
            {
                DisplayLine(lineElement);
                return;
            }

            // 3D point
            if (element is DrawingSketchPoint3D pointElement && 
                pointElement?.Id != null && 
                pointElement.IsVisible && 
                pointElement.SketchPoint != null)
            {
                DisplayPoint(pointElement);
                return;
            }

            // 3D polygon
            if (element is DrawingSketchPolygon3D polygonElement && polygonElement?.Id != null && 
                polygonElement.IsVisible && polygonElement.Polygon.IsClosed)
            {
                DisplayPolygonArea(polygonElement);
                return;
            }

            if (element is DrawingPolygonArea3D areaElement && areaElement?.Id != null && areaElement.IsVisible)
            {
                AddAreaCircumference3D(areaElement.DrawingPolygon3D, areaElement, layerDisplayOptions);
                return;
            }

            // 3D text
            if (element is DrawingLineMeasurementLabel3D textElement && 
                textElement?.Id != null && 
                textElement.IsVisible && 
                layerDisplayOptions.IsShowDistanceLabels)
            {
                AddLineMeasurementLabel3D(textElement);
                return;
            }

            // Secure points and their labels are drawn only while the secure point or relocation
            // function is selected.
            if (_p2PController.SecurePointFunctionSelected || _p2PController.RelocationFunctionSelected)
            {
                if (element is DrawingSecurePoint3D securePointElement && securePointElement?.Id != null && 
                    securePointElement.IsVisible)
                {
                    AddSecurePoint(securePointElement);
                    return;
                }

                if (element is DrawingSecurePointLabel3D securePointLabelElement && securePointLabelElement?.Id != null && 
                    securePointLabelElement.IsVisible)
                {
                    AddSecurePointLabel(securePointLabelElement);
                    return;
                }
            }
        }
    }
    

    private void OnLayerChanged(object sender, EventArgs e)
    {
        // Content changes before initialization are ignored; Initialize draws the layer when it
        // runs.
        if (InitDone)
        {
            DisplayLayer();
        }
    }

    private void DisplayLayer()
    {
        if (Layer != null)
        {
            // A redraw is a full rebuild: all objects are removed and every element of the layer
            // is displayed again.
            RemoveAllObjects();
            DisplayObjects(Layer.Elements, Layer.DisplayOptions);
        }
    }
}
