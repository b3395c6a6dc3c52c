/*
 * Builds the drawing elements for a sketched excavation. Each 2D polygon becomes a nested polygon
 * element, and that polygon's own children are added to the same collection beside it. A volume
 * element comes last, using a volume computed from the excavation's outline, slope angle and
 * bottom height.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchExcavation : DrawingElement
    {
        public SketchExcavation Excavation { get; private set; }

        public DrawingSketchExcavation(SketchExcavation excavation, bool isScaled, ICoordinateConverter coordinateConverter, IExcavationVolumeCalculator excavationVolumeCalculator)
        {
            Excavation = excavation;
            NestedElements = new ElementCollection();
            Id = GetExcavationId();
            
            foreach (var excavationPolygon in Excavation.PolygonsSketch2D)
            {
                var drawingExcavationPolygon = new DrawingSketchPolygon(excavationPolygon, isScaled, coordinateConverter, true);
                NestedElements.Add(drawingExcavationPolygon);
                // The polygon's children are added directly here too, so they sit at the same
                // level as the polygon itself.
                NestedElements.AddRange(drawingExcavationPolygon.NestedElements);
            }

            var exvationGround = Excavation.GetVertices2D();
            // The ground vertices above feed only the volume drawing. The volume itself comes from
            // the outline vertices, with NaN passed as the third argument.
            double excavationVolume = excavationVolumeCalculator.GetVolume(Excavation.GetOutlineVertices(), Excavation.SlopeAngleDegrees,
                                                                         double.NaN, Excavation.BottomZ);
            
            var excavationVolumeDrawing = new DrawingExcavationVolume(Id, excavationVolume, exvationGround);
            // Added after the polygon loop, so the volume element is always the last nested
            // element.
            NestedElements.Add(excavationVolumeDrawing);
        }

        private string GetExcavationId()
        {
            // The id is a fixed value, so every excavation drawing gets the same Id.
            return $@"exc";
        }

    }
}
