/*
 * Builds the PDF tables for one scene: a measurements table listing distance lines, areas with
 * their edge lines, and model lines, plus a separate table of marker and label texts.
 * ShouldMakeTable runs the same Has* checks that CreateSceneTable uses, so callers can learn up
 * front whether any table will come out. Rows are written into Grid objects from the base class.
 * Each finished grid goes to the parent exporter, which adds a localized title, a horizontal line,
 * the grid itself and a page break. A missing computation result is read as NaN, and the Has*
 * checks treat NaN as no value.
 */
using System.Collections.Generic;
using System.Linq;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout.Content;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
    /// <summary>
    /// Customized table factory for scene
    /// </summary>
    internal class TableFactoryScene : TableFactoryBase
    {
        /// <summary>
        /// Exporter that owns the document; it supplies icon keys, item names, titles and page
        /// breaks to this factory.
        /// </summary>
        private readonly PdfSceneExporter _parent;

        /// <summary>
        /// The localization, resources, symbol map and logger go to the base class; only the parent
        /// exporter is kept here.
        /// </summary>
        public TableFactoryScene(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, PdfSceneExporter parent, ResourceManager resourceManager, Dictionary<string, string> itemSymbolByType, ILogger logger) : base(textLocalization, numberLocalization, resourceManager, itemSymbolByType, logger)
        {
            _parent = parent;
        }

        /// <summary>
        /// True when at least one line or area has a numeric value, any marker or label has text,
        /// or model lines have values and the config exports them.
        /// </summary>
        public static bool ShouldMakeTable(Scene scene, ExportConfig exportConfig)
        {
            return HasMeasuredLines(scene) || HasMeasuredAreas(scene) || HasAnyMarkersOrLabels(scene) || (HasModelLines(scene) && exportConfig.ExportModelLines);
        }

        /// <summary>
        /// Adds the measurement table and the marker and text table of the scene to the document
        /// </summary>
        public void CreateSceneTable(Scene scene, ExportConfig exportConfig)
        {
            // Two grids are kept because each is added to the document under its own title.
            var lineAndAreaTable = InitializeGrid();
            var markerAndLabelTable = InitializeGrid();

            // The header is written before it is known whether any rows follow; if none do, this
            // grid is never added.
            AddHeader(lineAndAreaTable, "export.pdf.photo", "export.pdf.distance_measurement");
            // Distances and areas depend on ExportSceneLines, while model lines below depend only
            // on ExportModelLines.
            if (exportConfig.ExportSceneLines)
            {
                if (HasMeasuredLines(scene))
                {
                    AddLines(scene.Lines, lineAndAreaTable);
                }
                if (HasMeasuredAreas(scene))
                {
                    AddAreas(scene, lineAndAreaTable);
                }
            }
            if (HasModelLines(scene) && exportConfig.ExportModelLines)
            {
                AddModelLines(scene.ModelLines, lineAndAreaTable);
            }

            // This test looks at the scene's content rather than at ExportSceneLines, and it
            // matches the measurement part of ShouldMakeTable.
            if (HasMeasuredLines(scene) || HasMeasuredAreas(scene) || (HasModelLines(scene) && exportConfig.ExportModelLines))
            {
                AddMeasurementsTableToDocument(lineAndAreaTable);
            }

            // The marker grid is filled and added only when at least one marker or label has
            // non-empty text.
            if (HasAnyMarkersOrLabels(scene))
            {
                AddMarkerAndLabelTable(scene, markerAndLabelTable);
                AddMarkerAndTextToDocument(markerAndLabelTable);
            }
        }

        private void AddMarkerAndTextToDocument(Grid markerAndLabelTable)
        {
            // The call order sets the layout: title, then a rule, then the table, then a break so
            // the next content starts after it.
            _parent.CreateLocalizedTitel("export.pdf.markers_and_text");
            AddHorizontalLine(markerAndLabelTable);
            _parent.Document.Add(markerAndLabelTable);
            _parent.AddTableSafePageBreak();
        }

        private void AddMeasurementsTableToDocument(Grid lineAndAreaTable)
        {
            _parent.CreateLocalizedTitel("export.pdf.measurements");
            AddHorizontalLine(lineAndAreaTable);
            _parent.Document.Add(lineAndAreaTable);
            _parent.AddTableSafePageBreak();
        }

        private static bool HasModelLines(Scene scene)
        {
            // A model line counts if either value is a number. For example, a null
            // ComputationResult gives NaN, but a MeasuredLength of 2.5 still makes this true.
            var hasComputationResultModelLines = scene.ModelLines.Any(l => !double.IsNaN(GetValue(l.ComputationResult)));
            var hasMeasuredModelLines = scene.ModelLines.Any(l => !double.IsNaN(l.MeasuredLength));
            return hasComputationResultModelLines || hasMeasuredModelLines;
        }

        private static bool HasMeasuredLines(Scene scene)
        {
            var hasComputationResultMeasuredLines = scene.Lines.Any(l => !double.IsNaN(GetValue(l.ComputationResult)));
            var hasMeasuredMeasuredLines = scene.Lines.Any(l => !double.IsNaN(l.MeasuredLength));
            return hasComputationResultMeasuredLines || hasMeasuredMeasuredLines;
        }

        private void AddModelLines(List<ModelLine> lines, Grid table)
        {
            // A zero-based position goes to GetLineNameFromIndex, so rows are named in list order.
            var i = 0;
            AddSeparator(table, "export.pdf.model_lines");
            foreach (var line in lines)
            {
                // Every model line gets a row, even one whose values are NaN. The Has* check only
                // decides whether the section appears.
                AddModelLine(i, line, table, SceneItemType.SceneLine);
                i++;
            }
        }

        private void AddLines(List<SceneLine> lines, Grid table)
        {
            var i = 0;
            AddSeparator(table, "export.pdf.distances");
            foreach (var line in lines)
            {
                AddLine(i, line, table, SceneItemType.SceneLine);
                i++;
            }
        }

        private static bool HasMeasuredAreas(Scene scene)
        {
            // Areas have no measured value, so only the computed area is checked.
            var hasComputationResultMeasuredAreas = scene.Areas.Any(l => !double.IsNaN(GetValue(l.ComputationResult)));
            return hasComputationResultMeasuredAreas;
        }

        private void AddAreas(Scene scene, Grid table)
        {
            var i = 0;

            // Each area row is followed directly by rows for that area's edge lines, which are
            // numbered from zero again for each area.
            AddSeparator(table, "export.pdf.areas");
            foreach (var area in scene.Areas)
            {
                AddArea(i, area, table, SceneItemType.SceneArea);
                var line = 0;
                foreach (var lineResult in area.LinesComputationResult)
                {
                    AddAreaLine(i, line, lineResult, table, SceneItemType.SceneLine);
                    line++;
                }

                i++;
            }
        }

        private static bool HasAnyMarkersOrLabels(Scene scene)
        {
            var hasMarkers = scene.Markers.Any(m => !string.IsNullOrEmpty(m.Description));
            var hasLabels = scene.Labels.Any(l => !string.IsNullOrEmpty(l.LabelText));
            return hasMarkers || hasLabels;
        }

        private void AddMarkerAndLabelTable(Scene scene, Grid table)
        {
            // The first two header columns stay empty and the third holds the description heading.
            AddHeader(table, EmptyString, EmptyString, "export.pdf.table.marker_description");

            // Markers and labels are numbered from 1, each with its own counter. Skipped empty
            // entries still use up a number. For example, markers with descriptions "" and "A"
            // produce one row, numbered 2.
            int markerIndex = 1;
            foreach (var marker in scene.Markers)
            {
                AddMarkerToTable(markerIndex, marker, table);
                markerIndex++;
            }

            int labelIndex = 1;
            foreach (var label in scene.Labels)
            {
                AddLabelToTable(labelIndex, label, table);
                labelIndex++;
            }
        }

        private void AddModelLine(int i, ModelLine line, Grid gridHeader, SceneItemType sceneItemType)
        {
            var itemKey = _parent.GetKey(ContainerType.Scene, sceneItemType);

            // The row name comes from the line's position in the list, not from any data on the
            // line.
            var name = PdfSceneExporter.GetLineNameFromIndex(i);
            var cr = GetValue(line.ComputationResult);
            var topval = GetLocalizedLength(cr);
            var bottomval = GetLocalizedLength(line.MeasuredLength);
            AddRow(gridHeader, itemKey, name, topval, bottomval);
        }

        private void AddLine(int i, SceneLine line, Grid gridHeader, SceneItemType sceneItemType)
        {
            var itemKey = _parent.GetKey(ContainerType.Scene, sceneItemType);

            var name = PdfSceneExporter.GetLineNameFromIndex(i);
            var cr = GetValue(line.ComputationResult);
            var topval = GetLocalizedLength(cr);
            var bottomval = GetLocalizedLength(line.MeasuredLength);
            AddRow(gridHeader, itemKey, name, topval, bottomval);
        }

        private void AddArea(int i, SceneArea area, Grid gridHeader, SceneItemType sceneItemType)
        {
            // Area rows look up their icon under ContainerType.Sketch, while line rows use
            // ContainerType.Scene.
            var itemKey = _parent.GetKey(ContainerType.Sketch, sceneItemType);

            var name = PdfSceneExporter.GetAreaNameFromIndex(i);
            var val = GetValue(area.ComputationResult);
            var topval = GetLocalizedArea(val);
            // Areas have no measured counterpart, so the second value column gets
            // NoEntryNeededString.
            AddRow(gridHeader, itemKey, name, topval, NoEntryNeededString);
        }

        private void AddAreaLine(int areaIndex, int lineIndex, LineComputationResult lineCr, Grid gridHeader, SceneItemType sceneItemType)
        {
            var itemKey = _parent.GetKey(ContainerType.Scene, sceneItemType);

            var name = PdfSceneExporter.GetAreaNameFromIndex(areaIndex);
            // The name joins the area name and the line name into one string, tying the edge to
            // its area.
            name += PdfSceneExporter.GetLineNameFromIndex(lineIndex);
            var val = GetValue(lineCr);
            var topval = GetLocalizedLength(val);
            AddRow(gridHeader, itemKey, name, topval, NoEntryNeededString);
        }

        private void AddMarkerToTable(int markerIndex, SceneMarker marker, Grid table)
        {
            // Markers without a description add no row, but the caller still advances markerIndex.
            if (string.IsNullOrEmpty(marker.Description))
            {
                return;
            }
            var itemKey = _parent.GetKey(SketchType.Text, SketchMeasureType.Marker);
            // The marker number is passed as an argument to the localized "marker_name" text.
            var name = TextLocalization.GetLocalizedText("export.pdf.table.marker_name", markerIndex.ToString());
            var text = marker.Description;
            AddRow(table, itemKey, name, EmptyString, EmptyString, text);
        }

        private void AddLabelToTable(int labelIndex, SceneLabel label, Grid table)
        {
            if (string.IsNullOrEmpty(label.LabelText))
            {
                return;
            }
            var itemKey = _parent.GetKey(SketchType.Text, SketchMeasureType.Label);
            // Labels use their own localized "label_number" text and their own numbering.
            var name = TextLocalization.GetLocalizedText("export.pdf.table.label_number", labelIndex.ToString());
            var text = label.LabelText;
            AddRow(table, itemKey, name, EmptyString, EmptyString, text);
        }

        private static double GetValue(LineComputationResult result)
        {
            // A null result or a null Length gives NaN, so callers can test for a missing value
            // with double.IsNaN alone.
            return result?.Length?.Value ?? double.NaN;
        }

        private static double GetValue(AreaComputationResult result)
        {
            // A null area result becomes NaN, the same convention as for lines.
            return result?.Area ?? double.NaN;
        }

        /// <summary>
        /// This five-column form is used for measurement rows. It passes EmptyString for the text
        /// column and 0 as the last argument to the seven-argument AddRow.
        /// </summary>
        protected virtual void AddRow(Grid table, string iconKey, string name, string value, string secondValue)
        {
            AddRow(table, iconKey, name, value, secondValue, EmptyString, 0);
        }
    }
}
