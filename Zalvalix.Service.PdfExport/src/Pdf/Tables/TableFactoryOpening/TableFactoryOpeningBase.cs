/*
 * Builds the rows for the openings of one wall opening type inside a polygon, written into a Grid
 * that the caller supplies. Subclasses provide the opening type to match, the measure types that
 * Parent.GetKey turns into icon keys, and the localization key for each opening's title.
 * AddWallOpeningsToTable walks every polyline. For each matching opening it writes a name row,
 * then width, height and distance rows. The value rows fit either six-column grids or narrower
 * ones. The cell section overrides produce plain cells, centimetre-indented cells and
 * right-aligned icons.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Tables.TableFactoryOpening
{
    using System.Collections.Generic;
    using Microsoft.Extensions.Logging;

    using Apitron.PDF.Kit.FixedLayout.Resources;
    using Apitron.PDF.Kit.FlowLayout.Content;
    using Apitron.PDF.Kit.Styles.Appearance;

    using Zalvalix.DataModel.Common.DistoFileModel;
    using Zalvalix.DataModel.Export;
    using Zalvalix.DataModel.Localization;
    using Zalvalix.Service.PdfExport.Helpers;
    using Zalvalix.Utilities.Geometry;

    internal abstract class TableFactoryOpeningBase : TableFactoryBase
    {
        protected abstract WallOpeningType GetWallOpeningType();

        protected abstract SketchOpeningMeasureType GetWidthType();

        protected abstract SketchOpeningMeasureType GetHeightType();

        protected abstract SketchOpeningMeasureType GetDistanceType();

        protected abstract string GetOpeningLocalizationKey();

        public PdfExporterBase Parent { get; }

        public Zalvalix.Utilities.Geometry.CoordinateConverters.ICoordinateConverter CoordinateConverter { get; }

        public TableFactoryOpeningBase(IBasicTextLocalization textLocalization,
                                       IBasicNumberLocalization numberLocalization,
                                       PdfExporterBase parent,
                                       ResourceManager resourceManager,
                                       Dictionary<string, string> itemSymbolByType,
                                       Zalvalix.Utilities.Geometry.CoordinateConverters.ICoordinateConverter coordinateConverter,
                                       ILogger logger) : 
            base(textLocalization, numberLocalization, resourceManager, itemSymbolByType, logger)
        {
            Parent = parent;
            CoordinateConverter = coordinateConverter;
        }

        /// <summary>
        /// Reads the subclass's abstract method each time it is accessed. It is the filter that
        /// AddWallOpeningsToTable compares each opening against.
        /// </summary>
        public WallOpeningType WallOpeningType => GetWallOpeningType();

        public void AddWallOpeningsToTable(SketchPolygon polygon, Grid table)
        {
            int polyLineIndex = 0;
            int openingIndex = 1;
            foreach (var polyLine in polygon.PolyLines)
            {
                foreach (var wallOpening in polyLine.WallOpening)
                {
                    if (wallOpening.WallOpeningType == WallOpeningType)
                    {
                        AddWallOpeningToTable(polyLineIndex, openingIndex, wallOpening, table);
                        openingIndex++;
                    }
                }

                polyLineIndex++;
            }
        }

        /// <summary>
        /// The row order is fixed: the name row comes first, then width, height and distance. Only
        /// the distance step is virtual, so a subclass can drop it.
        /// </summary>
        protected void AddWallOpeningToTable(int lineIndex, int wallOpeningIndex, SketchWallOpening wallOpening, Grid table)
        {
            // The opening number is passed as the first argument and the line index as the second.
            var openingName = GetOpeningName(wallOpeningIndex, lineIndex);

            AddOpeningNameRow(table, openingName);
            AddOpeningWidth(table, wallOpening);
            AddOpeningHeigth(table, wallOpening);
            AddOpeningDistacne(table, wallOpening);
        }

        protected void AddOpeningWidth(Grid table, SketchWallOpening wallOpening)
        {
            var iconKey = Parent.GetKey(SketchType.Sketch, GetWidthType());

            AddIndentedLocalizedRow(table, iconKey, "export.pdf.width", wallOpening.Width, MeasureType.Length);
        }

        protected void AddOpeningHeigth(Grid table, SketchWallOpening wallOpening)
        {
            var iconKey = Parent.GetKey(SketchType.Sketch, GetHeightType());

            AddIndentedLocalizedRow(table, iconKey, "export.pdf.height", wallOpening.Height, MeasureType.Length);
        }

        protected virtual void AddOpeningDistacne(Grid table, SketchWallOpening wallOpening)
        {
            var iconKey = Parent.GetKey(SketchType.Sketch, GetDistanceType());

            AddIndentedLocalizedRow(table, iconKey, "export.pdf.distance", wallOpening.DistanceFromGround, MeasureType.Length);
        }

        /// <summary>
        /// The value arriving as polygonIndex is the opening number from AddWallOpeningToTable. It
        /// becomes the first text argument. The line index is turned into a line name by
        /// PdfItemNumberingHelper.GetNameFromIndex and becomes the second.
        /// </summary>
        private string GetOpeningName(int polygonIndex, int lineIndex)
        {
            var lineNaming = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, false);
            var arguments = new string[]
            {
                polygonIndex.ToString(),
                lineNaming
            };
            var key = GetOpeningLocalizationKey();

            return TextLocalization.GetLocalizedText(key, arguments);
        }

        protected void AddOpeningNameRow(Grid table, string openingName)
        {
            // The name row puts an empty first cell before the title, so the title starts in the
            // second column.
            var emptySection = GetTopLineGridCellSection(EmptyString);
            var openingNameSection = GetTopLineGridCellSection(openingName);
            openingNameSection.Align = Align.Left;
            // The title spans every column but the first. For example, a six-column grid gives a
            // span of 5.
            openingNameSection.ColSpan = table.ColumnWidths.Count - 1;

            table.Add(new GridRow(emptySection, openingNameSection));
        }

        protected void AddIndentedLocalizedRow(Grid table,
                                               string iconKey,
                                               string textKey,
                                               double value,
                                               MeasureType type)
        {
            // The value is always formatted with GetLocalizedLength.
            var valueString = GetLocalizedLength(value);
            var text = TextLocalization.GetLocalizedText(textKey);

            // Six-column grids get three placeholder cells after the value, and other grids get
            // two. The 0.8 is passed unchanged to AddRow in both cases.
            if (table.ColumnWidths.Count == 6)
            {
                AddRow(table, iconKey, text, valueString, NoEntryNeededString, NoEntryNeededString, NoEntryNeededString, 0.8);
            }
            else
            {
                AddRow(table, iconKey, text, valueString, NoEntryNeededString, NoEntryNeededString, 0.8);
            }
        }

        private Section GetTopLineGridCellSection(string value)
        {
            var section = new Section(GetGridCellTextBlock(value));
            // Differs from GetGridCellSection only by the "GridCellStyle" class. It is used for
            // the cells of the opening name row.
            section.Class = "GridCellStyle";
            return section;
        }

        protected override Section GetGridCellSection(string value)
        {
            return new Section(GetGridCellTextBlock(value));
        }

        protected override Section GetIndentedGridCellSection(string value, double indent)
        {
            var section = new Section(GetGridCellTextBlock(value));
            // The indent value is read as centimetres.
            section.TextIndent = Apitron.PDF.Kit.Styles.Length.FromCentimeters(indent);
            return section;
        }

        protected override Section GetIconSection(string itemSymbolKey, bool upperLine = true)
        {
            var image = GetImage(itemSymbolKey);
            var section = new Section(image);
            // Icons are right-aligned within their cell.
            section.Align = Align.Right;
            return section;
        }
    }
}
