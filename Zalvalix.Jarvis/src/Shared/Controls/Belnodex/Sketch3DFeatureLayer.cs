/*
 * Draws 3D sketch elements on a map layer by collecting feature objects in one bulk sender.
 * DisplayObjects opens a BulkObjectsSender for this layer and composite, then passes each element
 * to the subclass's DisplayObject. That method picks one of the protected helpers, which builds a
 * point, line, polygon texture or text texture with FeatureObjectFactory and adds it to the shared
 * sender. The helpers read the sender field that DisplayObjects sets, so they are meant to be
 * called from inside DisplayObject. If one element throws, the exception is logged and the loop
 * goes on to the next element.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.Excavation;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Cad3DPolygonArea = Zalvalix.Service.SketchAndDoc.Drawing.DrawingPolygonArea3D;
namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class Sketch3DFeatureLayer : MapFeatureLayer
    {
        /// <summary>
        /// Capacity handed to every BulkObjectsSender this layer creates.
        /// </summary>
        private const int ObjectsSenderCapacity = 80;
        protected DrawingSketchLayer Layer;
        /// <summary>
        /// Assigned at the start of each DisplayObjects call and disposed when that call's using
        /// block ends. Every helper below adds to this field.
        /// </summary>
        private BulkObjectsSender _bulkObjectsSender;
        protected Sketch3DFeatureLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
            : base(executor, compositeId, layerId, camera, priority)
        {
        }
        /// <summary>
        /// Subclasses decide here, element by element, which helper to call.
        /// </summary>
        protected abstract void DisplayObject(DrawingElement element, DisplayOptions layerDisplayOptions);
        protected void DisplayObjects(IList<DrawingElement> elements, DisplayOptions layerDisplayOptions)
        {
            try
            {
                // The using block disposes the sender after the loop, whether the loop finishes or
                // throws.
                using (_bulkObjectsSender = new BulkObjectsSender(LayerId, CompositeId, Executor, ObjectsSenderCapacity))
                {
                    foreach (var element in elements)
                    {
                        // Each element has its own try block, so one bad element does not stop the
                        // rest from being added.
                        try
                        {
                            DisplayObject(element, layerDisplayOptions);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Exception while Displaying Objects", ex);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region 3DDrawMethod

        protected void DisplayPolygonArea(DrawingSketchPolygon3D polygon3D)
        {
            // The polygon's world vertices are copied into map points before the texture is built.
            var translatedPoints = Get3DPoints(polygon3D.Vertices);
            _bulkObjectsSender.AddObject(FeatureObjectFactory.BuildPolyTexture(translatedPoints, polygon3D.Id));
        }

        protected void DisplayPoint(DrawingSketchPoint3D point)
        {
            _bulkObjectsSender.AddObject(FeatureObjectFactory.Build3DPoint(point.Position, point.Id));
        }

        protected void DisplayLine(DrawingSketchLine3D line)
        {
            var p1 = line.StartPoint.Position;
            var p2 = line.EndPoint.Position;

            _bulkObjectsSender.AddObject(FeatureObjectFactory.Build3DLine(p1, p2, line.Id));
        }

        protected void AddAreaCircumference3D(DrawingSketchPolygon3D polygon, Cad3DPolygonArea area,
            DisplayOptions displayOptions)
        {
            // If neither label kind is enabled, nothing is added for this polygon.
            if (!displayOptions.IsShowAreaLabels && !displayOptions.IsShowCircumferenceLabels)
            {
                return;
            }

            var centerPoint = polygon.CenterPoint;

            var areaText = NumberLocalization.GetText(area.PolygonArea, MeasureType.Area);

            var perimeter = NumberLocalization.GetText(area.PolygonCircumference, MeasureType.Length);

            // With both flags on, the text is the area, a newline, then the perimeter. With only
            // circumference on, it is the perimeter alone, with no newline.
            var entityText = (displayOptions.IsShowAreaLabels ? areaText : string.Empty) +
                             (displayOptions.IsShowAreaLabels && displayOptions.IsShowCircumferenceLabels ? "\n" : string.Empty) +
                             (displayOptions.IsShowCircumferenceLabels ? $"{perimeter}" : string.Empty);

            _bulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(centerPoint, 0.0, entityText, area.Id, ETextAlignment.Center));
        }

        protected void AddLineMeasurementLabel3D(DrawingLineMeasurementLabel3D label)
        {
            var line3D = label.SketchLine3D;
            // A label is added only when the 3D line still has its 2D SketchLine. Otherwise the
            // call adds nothing.
            if (line3D.SketchLine != null)
            {
                var centerPoint = LineCalculationHelper.GetSketchLineCenterPoint(line3D.StartPoint.Position, line3D.EndPoint.Position);
                // The polygon index is passed as one-based, so PolygonIndex 0 is passed as 1,
                // while LineIndex is passed unchanged.
                var lineAttributeParts = PdfItemNumberingHelper.GetNameFromIndex(line3D.LineIndex, line3D.PolygonIndex + 1);

                _bulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(centerPoint, rotation: 0.0, lineAttributeParts, label.Id, ETextAlignment.Right));
            }
        }
        protected void AddSecurePoint(DrawingSecurePoint3D SecurePoint3D)
        {
            _bulkObjectsSender.AddObject(FeatureObjectFactory.Build3DPoint(SecurePoint3D.Position, SecurePoint3D.Id));
        }

        protected void AddSecurePointLabel(DrawingSecurePointLabel3D SecurePointLabel3D)
        {
            _bulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(SecurePointLabel3D.SecurePoint3D.Position, 0.0, SecurePointLabel3D.Text, SecurePointLabel3D.Id, ETextAlignment.Right));
        }

        #endregion

        /// <summary>
        /// Copies X, Y and Z element by element into a new array of the same length. An empty list
        /// gives an empty array.
        /// </summary>
        private static Map3DPoint[] Get3DPoints(List<World3DPoint> vertices)
        {
            Map3DPoint[] translatedPoints = new Map3DPoint[vertices.Count];
            for (int index = 0; index < vertices.Count; index++)
            {
                translatedPoints[index] = new Map3DPoint(vertices[index].X, vertices[index].Y, vertices[index].Z);
            }

            return translatedPoints;
        }

        /// <summary>
        /// A single static logger shared by all subclasses.
        /// </summary>
        protected static readonly ILogger Logger = LogManager.GetLogger(typeof(Sketch3DFeatureLayer));
    }
}
