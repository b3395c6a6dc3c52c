/*
 * Draws a sketch without labels: it draws each polygon line whose two endpoints are both measured,
 * then every sketch point, then centers the viewport and adds paper space. It overrides drawing
 * hooks of DwgFactoryBase so that lines and points go straight to ITeighaCore with layer colors,
 * and so that text and block references stand in the XZ plane.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.TeighaLib;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
    internal class DwgRawFactory : DwgFactoryBase
    {
        public DwgRawFactory(ITeighaCore teighaCore,
            Sketch sketch,
            IBasicNumberLocalization numberLocalization,
            IBasicTextLocalization textLocalization,
            ITextMeter textMeter) : base(teighaCore, sketch, numberLocalization, textLocalization, textMeter)
        {
            // Labels are switched off for the raw export.
            ShowLabels = false;
        }

        public void DrawSketchRaw(ExportHeaderInfo headerInfo, Sketch sketch)
        {
            // Lines are drawn before points, and the viewport is set only after all geometry is
            // added.
            AddRawPolygonPoints(sketch);
            AddRawPoints(sketch);
            // Only the X and Y of the sketch bounding box center are used; Z is forced to 0.
            var centerPoint = new Point3D(SketchBoundingBox.Center.X, SketchBoundingBox.Center.Y, 0.0);
            PaperSpaceFactory.SetActiveVPort(centerPoint);
            PaperSpaceFactory.AddPaperSpace(headerInfo);
        }

        private void AddRawPolygonPoints(Sketch sketch)
        {
            foreach (var polygon in sketch.Polygons)
            {
                foreach (var line in polygon.PolyLines)
                {
                    // A line with either endpoint not measured is skipped, so sketched lines are
                    // left out.
                    if (IsRaw(line))
                    {
                        // Raw lines go on layer "0" rather than on one of the named layers in
                        // DwgConstants.
                        DrawLine(line, "0");
                    }
                }
            }
        }

        private bool IsRaw(SketchLine line)
        {
            return line.StartPoint.IsMeasured && line.EndPoint.IsMeasured;
        }

        protected void AddRawPoints(Sketch sketch)
        {
            foreach (var point in sketch.Points)
            {
                DrawPoint(point);
            }
        }

        protected override void DrawLine(SketchLine line, string layerName)
        {
            var startPoint = ConvertPoint(line.StartPoint);
            var endPoint = ConvertPoint(line.EndPoint);
            // Black converts to ByLayer, so every raw line takes its layer's color, whatever color
            // the sketch gave it.
            var color = DwgColorConverter.ConvertColor(SketchElementColor.Black);
            TeighaCore.AddLine(startPoint, endPoint, layerName, color, TeighaLineWeight.ByLayer);
        }

        protected override void DrawPoint(SketchPoint sketchPoint, string layerName)
        {
            DrawPoint(sketchPoint, layerName, TeighaColor.ByLayer);
        }

        /// <summary>
        /// The point number is ignored; only the point itself is drawn.
        /// </summary>
        protected override void AddPoint(SketchPoint sketchPoint, int pointNumber)
        {
            DrawPoint(sketchPoint);
        }

        protected override Point3D ConvertPoint(SketchPoint point)
        {
            return Localize(new Point3D(point.X, point.Y, point.Z));
        }

        protected override void NewLine(Point3D alignmentPoint)
        {
            // Lowers the point in place, so the caller's alignment point moves down by
            // NewLineShift for the next line of text. Z is used because text lies in the XZ plane.
            alignmentPoint.Z -= NewLineShift;
        }

        /// <summary>
        /// Text and blocks stand in the XZ plane, the plane NewLine steps through.
        /// </summary>
        protected override void PrintText(string layerName, Point3D alignmentPoint, double pointedAngle, string filteredText)
        {
            TeighaCore.AddText(alignmentPoint, pointedAngle, filteredText, layerName, TextSize, TeighaPlane.XZplane);
        }

        protected override void AddBlockRef(Point3D position, string blockName)
        {
            // Block references are placed with orientation 0 and the BlockRefScaleFactor scale.
            TeighaCore.AddBlockRef(position, 0, BlockRefScaleFactor, blockName, TeighaPlane.XZplane);
        }
    }
}
