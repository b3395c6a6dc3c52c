/*
 * Writes the tables of a sketch-on-photo report into the parent exporter's document.
 * CreateSketchTable first handles shapes: if the sketch has polygons, it adds a titled table per
 * polygon listing its measured lines and, for closed polygons, a circumference row. Then, if any
 * marker or label has text, it adds one table listing markers followed by labels. Each grid is
 * filled completely before it is added to Parent.Document. Each section ends with a page break
 * from the parent.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
    using Microsoft.Extensions.Logging;
    using System.Collections.Generic;
    using System.Linq;

    using Apitron.PDF.Kit.FixedLayout.Resources;
    using Apitron.PDF.Kit.FlowLayout.Content;
    using Apitron.PDF.Kit.Styles.Appearance;

    using Zalvalix.DataModel.Common.DistoFileModel;
    using Zalvalix.DataModel.Export;
    using Zalvalix.DataModel.Localization;
    using Zalvalix.Service.PdfExport.Helpers;
    using Zalvalix.Service.PdfExport.Pdf.Common;
    using Zalvalix.Utilities.Geometry;

    internal class TableFactorySketchOnPhoto : TableFactoryBase
    {
        private PdfExporterBase _parent;
        private readonly ICalculatorFactory _calculatorFactory;

        public TableFactorySketchOnPhoto(IBasicTextLocalization textLocalization,
                                         IBasicNumberLocalization numberLocalization,
                                         PdfExporterBase parent,
                                         ResourceManager resourceManager,
                                         Dictionary<string, string> itemSymbolByType,
                                         ICalculatorFactory calculatorFactory,
                                         ILogger logger) :
            base(textLocalization, numberLocalization, resourceManager, itemSymbolByType, logger)
        {
            _parent = parent;
            _calculatorFactory = calculatorFactory;
        }

        public PdfExporterBase Parent => _parent;

        public void CreateSketchTable(Sketch sketch)
        {
            // Shapes come before markers and labels, and either section is skipped when it has
            // nothing to show.
            if (HasAnyShapes(sketch))
            {
                AddShapesTable(sketch);
            }

            if (HasAnyMarkersOrLabels(sketch))
            {
                AddMarkerAndLabelTable(sketch);
            }
        }

        private static bool HasAnyShapes(Sketch sketch) => sketch.Polygons.Any();

        private void AddShapesTable(Sketch sketch)
        {
            // One calculator is created per call from the sketch's coordinate converter and
            // HasAnyMeasuredLine flag, and it is reused for every polygon.
            var polygonCalculator = _calculatorFactory.CreatePolygonCreator(sketch.GetCoordinateConverter(),
                                                                            sketch.HasAnyMeasuredLine);

            // Shape titles are numbered from 1 in the order of sketch.Polygons.
            var polygonIndex = 1;
            foreach (var polygon in sketch.Polygons)
            {
                Parent.CreateLocalizedTitel("export.pdf.shape", polygonIndex.ToString());
                GeneratePolygonTable(polygon, polygonCalculator);
                polygonIndex++;
            }

            // A single page break follows the last shape table, not each one.
            Parent.AddTableSafePageBreak();
        }

        private static bool HasAnyMarkersOrLabels(Sketch sketch)
        {
            // Only non-empty text counts. A sketch whose markers and labels all have empty text
            // gets no marker table at all.
            bool hasMarkerWithText = sketch.Markers.Any(m => !string.IsNullOrEmpty(m.Description));
            bool hasLabelWithText = sketch.Labels.Any(l => !string.IsNullOrEmpty(l.LabelText));

            return hasMarkerWithText || hasLabelWithText;
        }

        private void AddMarkerAndLabelTable(Sketch sketch)
        {
            var grid = InitializeGrid();
            Parent.CreateLocalizedTitel("export.pdf.markers_and_text");
            // The header leaves the first two titled columns empty and labels the last as the
            // description.
            AddHeader(grid, EmptyString, EmptyString, "export.pdf.table.marker_description");

            // i and j rise for every marker and label, including the empty ones skipped below, so
            // numbering keeps gaps. For example, markers with text at positions 1 and 3 appear as
            // marker 1 and marker 3.
            int i = 1;
            foreach (var sketchMarker in sketch.Markers)
            {
                AddMarkerToTable(i, sketchMarker, grid);
                i++;
            }

            // Labels are numbered separately from markers, starting again at 1.
            int j = 1;
            foreach (var sketchLabel in sketch.Labels)
            {
                AddLabelToTable(j, sketchLabel, grid);
                j++;
            }

            AddHorizontalLine(grid);
            Parent.Document.Add(grid);
            Parent.AddTableSafePageBreak();
        }

        private void AddMarkerToTable(int markerIndex, SketchMarker marker, Grid table)
        {
            // An empty description adds no row, though the caller's counter still advances.
            if (string.IsNullOrEmpty(marker.Description))
            {
                return;
            }

            var key = Parent.GetKey(SketchType.Sketch, SketchMeasureType.Marker);
            var markerName = TextLocalization.GetLocalizedText("export.pdf.table.marker_name", markerIndex.ToString());
            var description = marker.Description;

            // The row holds the icon, the name, two empty cells and the free text.
            AddRow(table, key, markerName, EmptyString, EmptyString, description);
        }

        private void AddLabelToTable(int labelIndex, SketchLabel label, Grid table)
        {
            // An empty label text adds no row, though the caller's counter still advances.
            if (string.IsNullOrEmpty(label.LabelText))
            {
                return;
            }

            var key = Parent.GetKey(SketchType.Sketch, SketchMeasureType.Label);
            var labelName = TextLocalization.GetLocalizedText("export.pdf.table.label_number", labelIndex.ToString());
            var description = label.LabelText;

            AddRow(table, key, labelName, EmptyString, EmptyString, description);
        }

        private void GeneratePolygonTable(SketchPolygon polygon, IPolygonCalculator polygonCalculator)
        {
            var grid = InitializeGrid();

            AddHeader(grid, "export.pdf.value", EmptyString, "export.pdf.table.description");

            // A distance separator row comes before the line rows.
            AddSeparator(grid, "export.pdf.distance");
            AddPolygon(polygon, grid);
            AddCircumferenceToTable(polygon, grid, polygonCalculator);

            AddHorizontalLine(grid);
            Parent.Document.Add(grid);
        }

        private void AddPolygon(SketchPolygon polygon, Grid table)
        {
            // lineIndex rises only for measured lines, so unmeasured lines are left out and the
            // names close up. For example, measured lines at positions 0 and 2 are named from
            // indexes 0 and 1.
            int lineIndex = 0;
            foreach (var polygonPolyLine in polygon.PolyLines)
            {
                if (!polygonPolyLine.IsMeasured)
                {
                    continue;
                }

                AddLineToTable(lineIndex, polygonPolyLine, table);
                lineIndex++;
            }
        }

        private void AddLineToTable(int lineIndex, SketchLine line, Grid table)
        {
            var iconKey = Parent.GetKey(SketchType.Polygon, SketchMeasureType.Distance);
            var lineNaming = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, false);
            // The measurement is formatted as a length. The cell after it gets the no-entry
            // placeholder, and the line's description goes last.
            var lineLength = GetLocalizedLength(line.Measurement);
            var decription = line.Description;

            AddRow(table, iconKey, lineNaming, lineLength, NoEntryNeededString, decription);
        }

        private void AddCircumferenceToTable(SketchPolygon polygon, Grid table, IPolygonCalculator polygonCalculator)
        {
            var iconKey = Parent.GetKey(SketchType.Polygon, SketchMeasureType.Circumference);
            var circumferenceText = TextLocalization.GetLocalizedText("export.pdf.circumference");
            // The circumference comes from the shared polygon calculator.
            var circumference = polygonCalculator.GetCircumferenceForSketchOnPhoto(polygon);
            var circumferenceLengthText = GetLocalizedLength(circumference);
            // The area is the circumference times RoomHeight. For example, 12 and 2.5 give 30.
            var circumferenceAreaText = GetLocalizedArea(circumference * polygon.RoomHeight);

            // Both values are computed for every polygon, but only closed polygons get the
            // circumference row.
            if (polygon.IsClosed)
            {
                AddRow(table, iconKey, circumferenceText, circumferenceLengthText, circumferenceAreaText, NoEntryNeededString);
            }
        }
    }
}
