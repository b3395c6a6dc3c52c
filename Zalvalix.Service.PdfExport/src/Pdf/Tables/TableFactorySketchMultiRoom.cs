/*
 * Lays out the sketch tables with an extra wall-thickness column. It overrides the grid, header,
 * separator, horizontal line and row hooks so every table has six columns. Its line rows fill that
 * column from each line's WallThickness. The table flow, summaries and excavation handling all
 * still come from TableFactorySketch; only the layout and the line rows change.
 */
using System.Collections.Generic;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
    internal class TableFactorySketchMultiRoom : TableFactorySketch
    {
        #region Constructors (1)

        public TableFactorySketchMultiRoom(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, PdfExporterBase parent, ResourceManager resourceManager, Dictionary<string, string> itemSymbolByType, ICoordinateConverter coordinateConverter, ICalculatorFactory calculatorFactory, ILogger logger)
            : base(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, calculatorFactory, logger)
        {
        }

        #endregion Constructors

        #region Methods (18)

        protected override void AddHeader(Grid table, string textKeyValue1, string textKeyValue2, string textKeyDescription)
        {
            // Column order is type, name, two value columns, wall thickness, then description.
            // Every row must supply cells in this order.
            CreateHeader(table, "export.pdf.type", "export.pdf.name", textKeyValue1, textKeyValue2, "export.pdf.wall_thickness", textKeyDescription);
        }

        protected override Grid InitializeGrid()
        {
            // The five fixed columns total 2 + 2.5 + 2.8 × 3 = 12.9 cm. The last, auto-sized
            // column takes the rest for the description.
            var table = new Grid(Length.FromCentimeters(2), Length.FromCentimeters(2.5), Length.FromCentimeters(2.8), Length.FromCentimeters(2.8), Length.FromCentimeters(2.8), Length.Auto)
            {
                Class = "GridStyle"
            };

            return table;
        }

        protected override void AddSeparator(Grid table, string name)
        {
            var cell = GetGridHeaderTextBlock(name, "GridSeparatorRowCellStyle");
            // The span of 6 must equal the grid's column count. Adding a column means updating
            // this value and the horizontal line's span.
            cell.ColSpan = 6;

            var row = new GridRow(cell);
            table.Add(row);
        }

        protected override void AddHorizontalLine(Grid table)
        {
            // A zero-height section spanning all six columns, styled as a cell, draws the closing
            // rule.
            var row = new GridRow(new Section()
            {
                ColSpan = 6,
                LineHeight = 0,
                Class = "GridCellStyle"
            });

            table.Add(row);
        }

        protected override void AddRow(Grid table, string iconKey, string name, string value, string secondValue, string description)
        {
            // Rows from inherited code go through the wider base overload, with
            // NoEntryNeededString and 0 as the extra arguments.
            AddRow(table, iconKey, name, value, secondValue, description, NoEntryNeededString, 0);
        }

        protected override void AddLocalizedRow(Grid table, string iconKey, string textKey, double value, MeasureType type)
        {
            // The number is first formatted for its measure type. Then the string overload is
            // called with NoEntryNeededString for the two remaining cells.
            var valueLocation = GetLocalizedValue(value, type);

            AddLocalizedRow(table, iconKey, textKey, valueLocation, NoEntryNeededString, NoEntryNeededString);
        }

        protected override void AddLineToTable(int lineIndex, SketchLine line, Grid table, double roomHeight)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Distance);
            var name = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, capital: false);
            var value = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CoordinateConverter, IsSketchScaled);
            var description = line.Description;
            var measurement = double.IsNaN(line.Measurement) ? line.GetProjectedLength(CoordinateConverter) : line.Measurement;
            var area = GetLocalizedArea(measurement * roomHeight);
            var wallThickness = GetLocalizedLength(line.WallThickness);

            AddRow(table, key, name, value, area, wallThickness, description);
        }

   
        #endregion Methods
    }
}
