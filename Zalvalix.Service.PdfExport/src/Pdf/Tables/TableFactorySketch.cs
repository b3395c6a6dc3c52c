/*
 * Builds the PDF tables for one sketch and adds them to the parent exporter's document: one table
 * per polygon, one for an excavation that has an outline, and one for markers and free labels.
 * CreateSketchTable drives the flow. It first sets the scaling flag and the 3D mode, because every
 * later row depends on them for icon keys, header wording and summary wording. It then creates the
 * two calculators once and passes them down to the table builders. Each builder starts a grid,
 * adds a header, summary and distance rows, ends with a horizontal line and hands the grid to
 * Parent.Document. Door, window and wall-opening rows are delegated to three sub-factories that
 * share this factory's localization, resources and coordinate converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Pdf.Tables.TableFactoryOpening;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
    /// <summary>
    /// Subclasses change the layout through the overridable grid, header and row hooks. The
    /// protected mode state below is overwritten by every CreateSketchTable call and read by all
    /// row methods, so each call rebuilds it for the sketch being exported.
    /// </summary>
    internal class TableFactorySketch : TableFactoryBase
    {
        #region Fields (10)

        /// <summary>
        /// Source of Document, numbered titles, page breaks and the icon key that GetKey returns
        /// for each row.
        /// </summary>
        private readonly PdfExporterBase _parent;

        private readonly ICoordinateConverter _coordinateConverter;


        private TableFactoryDoor _doorTableFactory;
        private TableFactoryWindow _windowTableFactory;
        private TableFactoryWallOpening _openingTableFactory;

        /// <summary>
        /// Heading of the second value column, set by Set3DValues. It is EmptyString outside 3D
        /// mode, so that column has no heading there.
        /// </summary>
        private string _headerWallAreaKey;

        #endregion Fields

        #region Properties (10)

        /// <summary>
        /// True only for Basic3D. It gates the wall, opening, net wall and volume summary rows and
        /// the room height row.
        /// </summary>
        protected bool Display3DInfo;

        protected string SummaryFloorAreaKey;

        protected PdfExporterBase Parent => _parent;

        protected ICoordinateConverter CoordinateConverter => _coordinateConverter;

        protected readonly ICalculatorFactory CalculatorFactory;

        /// <summary>
        /// After Set3DValues this holds only Basic or Basic3D. It picks the icon key for every row
        /// except marker and label rows.
        /// </summary>
        protected SketchType SketchType;

        /// <summary>
        /// Passed both to the polygon calculator and to every measurement text, so lengths are
        /// formatted consistently with the areas computed from them.
        /// </summary>
        protected bool IsSketchScaled;

        #endregion Properties

        #region Constructors (1)

        public TableFactorySketch(
            IBasicTextLocalization textLocalization,
            IBasicNumberLocalization numberLocalization,
            PdfExporterBase parent,
            ResourceManager resourceManager,
            Dictionary<string, string> itemSymbolByType,
            ICoordinateConverter coordinateConverter,
            ICalculatorFactory calculatorFactory,
            ILogger logger)
            : base(textLocalization, numberLocalization, resourceManager, itemSymbolByType, logger)
        {
            _parent = parent;
            _coordinateConverter = coordinateConverter;

            CalculatorFactory = calculatorFactory;

            // The sub-factories get the same localization, resources and converter but no
            // calculator factory.
            _doorTableFactory = new TableFactoryDoor(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, logger);
            _windowTableFactory = new TableFactoryWindow(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, logger);
            _openingTableFactory = new TableFactoryWallOpening(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, logger);
        }

        /// <summary>
        /// The setter lets another door factory be swapped in. AddOpenings calls whatever instance
        /// is assigned here at that time.
        /// </summary>
        public TableFactoryDoor DoorTableFactory { get => _doorTableFactory; set => _doorTableFactory = value; }


        public TableFactoryWindow WindowTableFactory { get => _windowTableFactory; set => _windowTableFactory = value; }


        public TableFactoryWallOpening OpeningTableFactory { get => _openingTableFactory; set => _openingTableFactory = value; }

        #endregion Constructors

        #region Methods (23)

        /// <summary>
        /// Static, so a caller can test a sketch without building a factory. It is true for
        /// polygons or points, any excavation, or any non-empty marker description or label text.
        /// </summary>
        public static bool ShouldMakeTable(Sketch sketch)
        {
            return HasPolygonsToAdd(sketch) || sketch.Excavation != null || HasAnyMarkersOrLabels(sketch);
        }

        public virtual void CreateSketchTable(Sketch sketch)
        {
            // Checked on the raw sketch type before Set3DValues runs. After that call MultiRoom is
            // no longer held in SketchType.
            IsSketchScaled = sketch.HasAnyMeasuredLine || sketch.SketchType == SketchType.MultiRoom;
            // Must come before any table is built, because headers, summary keys and GetKey all
            // read the mode set here.
            Set3DValues(sketch.SketchType);

            // Both calculators are created once per sketch and shared by all tables built below.
            IPolygonCalculator polygonCalculator = CalculatorFactory.CreatePolygonCreator(sketch.GetCoordinateConverter(), IsSketchScaled);
            IExcavationCalculator excavationCalculator = CalculatorFactory.CreateExcavationCalculator();

            if (HasPolygonsToAdd(sketch))
            {
                AddPolygonsToTable(sketch, polygonCalculator);
            }

            // An excavation without an outline produces no excavation table.
            if (sketch.Excavation?.Outline != null)
            {
                GenerateExcavationTable(sketch.Excavation, excavationCalculator, polygonCalculator);
            }

            if (HasAnyMarkersOrLabels(sketch))
            {
                AddMarkerAndLabelTable(sketch);
            }
        }

        protected static bool HasPolygonsToAdd(Sketch sketch)
        {
            // Points alone also make this true. With no polygons, though, AddPolygonsToTable adds
            // nothing.
            return sketch.Polygons.Count > 0 || sketch.Points.Count > 0;
        }

        protected void AddPolygonsToTable(Sketch sketch, IPolygonCalculator polygonCalculator)
        {
            // Titles count from 1, so the third polygon gets the title argument "3".
            var i = 1;
            foreach (var polygon in sketch.Polygons)
            {
                Parent.CreateLocalizedTitel("export.pdf.shape", i.ToString());
                GeneratePolygonTable(polygon, polygonCalculator);
                // Called after every polygon table, including the last one.
                Parent.AddTableSafePageBreak();
                i++;
            }
        }

        protected void Set3DValues(SketchType type)
        {
            // Only Basic3D stays 3D. MultiRoom and every other type fall back to Basic icon keys
            // and 2D wording.
            SketchType = type == SketchType.Basic3D ? SketchType.Basic3D : SketchType.Basic;

            Display3DInfo = SketchType == SketchType.Basic3D;

            _headerWallAreaKey = Display3DInfo ? "export.pdf.wall_area" : EmptyString;
            // In 3D the first summary row reads as floor area, which separates it from the wall
            // areas that follow. Otherwise it reads as plain area.
            SummaryFloorAreaKey = Display3DInfo ? "export.pdf.floor_area" : "export.pdf.area";
        }

        private void GeneratePolygonTable(SketchPolygon polygon, IPolygonCalculator polygonCalculator)
        {
            var table = InitializeGrid();
            AddHeader(table, "export.pdf.value", _headerWallAreaKey, "export.pdf.table.description");
            GenerateSummary(polygon, table, polygonCalculator);

            AddSeparator(table, "export.pdf.distance");
            var lineIndex = 0;
            foreach (var line in polygon.PolyLines)
            {
                if (line.IsMeasured)
                {
                    AddLineToTable(lineIndex, line, table, polygon.RoomHeight);
                }

                lineIndex++;
            }

            // Circumference, height and openings always follow the distance rows in this order.
            AddCircumferenceToTable(polygon, table, polygonCalculator);
            AddRoomHeigthToTable(table, polygon.RoomHeight);
            AddOpenings(polygon, table);

            AddHorizontalLine(table);
            Parent.Document.Add(table);
        }

        protected void GenerateExcavationTable(SketchExcavation excavation, IExcavationCalculator excavationCalculator, IPolygonCalculator polygonCalculator)
        {
            var table = InitializeGrid();
            AddHeader(table, "export.pdf.value", _headerWallAreaKey, "export.pdf.table.description");

            AddExcavationSummaryToTable(excavation, table, excavationCalculator);
            AddExcavationDistancesToTable(excavation, table, excavationCalculator, polygonCalculator);

            AddHorizontalLine(table);
            Parent.Document.Add(table);
        }

        private void AddSingleDepthLine(SketchLine line, Grid table)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Distance);
            var value = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CoordinateConverter, IsSketchScaled);

            AddRow(table, key, TextLocalization.GetLocalizedText("export.pdf.depth"), value, NoEntryNeededString, NoEntryNeededString);
        }

        private void AddDepthLine(int lineIndex, SketchLine line, Grid table)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Distance);
            var name = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, TextLocalization.GetLocalizedText("export.pdf.depth"));
            var value = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CoordinateConverter, IsSketchScaled);

            AddRow(table, key, name, value, NoEntryNeededString, NoEntryNeededString);
        }

        protected virtual void AddLineToTable(int lineIndex, SketchLine line, Grid table, double roomHeight)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Distance);
            var name = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, capital: false);
            var value = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CoordinateConverter, IsSketchScaled);
            var description = line.Description;
            // A NaN measurement means no entered value, so the projected length is used instead.
            // For example, a projected length of 4.0 with a room height of 2.5 gives a wall area
            // of 10.0 in the second column.
            var measurement = double.IsNaN(line.Measurement) ? line.GetProjectedLength(CoordinateConverter) : line.Measurement;
            var area = GetLocalizedArea(measurement * roomHeight);

            AddRow(table, key, name, value, area, description);
        }

        protected virtual void GenerateSummary(SketchPolygon polygon, Grid table, IPolygonCalculator polygonCalculator)
        {
            AddSeparator(table, "export.pdf.summary");

            // Always added. The remaining summary rows appear only in 3D mode.
            double area3D = polygonCalculator.GetFloorArea(polygon);
            AddSummaryItemToTable(table, SketchMeasureType.Area, SummaryFloorAreaKey, area3D);

            if (Display3DInfo)
            {
                var wallArea = polygonCalculator.GetWallArea(polygon);
                var openingArea = polygonCalculator.GetOpeningArea(polygon);
                var netWallArea = polygonCalculator.GetNetWallArea(polygon);
                var volume = polygonCalculator.GetVolume(polygon);

                AddSummaryItemToTable(table, SketchMeasureType.WallArea, "export.pdf.wall_area", wallArea);
                AddSummaryItemToTable(table, SketchMeasureType.OpeningArea, "export.pdf.opening_area", openingArea);
                AddSummaryItemToTable(table, SketchMeasureType.NetWallArea, "export.pdf.wall_area_net", netWallArea);
                AddSummaryItemToTable(table, SketchMeasureType.Volume, "export.pdf.volume", volume);
            }
        }

        protected void AddSummaryItemToTable(Grid table, SketchMeasureType areaType, string textKey, double value)
        {
            var key = Parent.GetKey(SketchType, areaType);

            // Only Volume is formatted as a volume. WallArea, OpeningArea, NetWallArea and Area
            // are all formatted as areas.
            MeasureType measureType = areaType == SketchMeasureType.Volume ?
                MeasureType.Volume :
                MeasureType.Area;

            AddLocalizedRow(table, key, textKey, value, measureType);
        }

        protected virtual void AddRoomHeigthToTable(Grid table, double roomHeight)
        {
            // The height row exists only in 3D mode.
            if (Display3DInfo)
            {
                var key = Parent.GetKey(SketchType, SketchMeasureType.Height);

                AddLocalizedRow(table, key, "export.pdf.height", roomHeight, MeasureType.Length);
            }
        }

        protected virtual void AddCircumferenceToTable(SketchPolygon polygon, Grid table, IPolygonCalculator polygonCalculator)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Circumference);
            var name = TextLocalization.GetLocalizedText("export.pdf.circumference");
            double perimeter = polygonCalculator.GetCircumference(polygon);
            var value = GetLocalizedLength(perimeter);
            var wallArea = GetLocalizedArea(perimeter * polygon.RoomHeight);

            // Values are computed for open polygons too, but the row is added only for closed
            // ones.
            if (polygon.IsClosed)
            {
                AddRow(table, key, name, value, wallArea, NoEntryNeededString);
            }
        }

        private void AddExcavationSummaryToTable(SketchExcavation excavation, Grid table, IExcavationCalculator excavationCalculator)
        {
            AddSeparator(table, "export.pdf.summary");
            double outlineArea = excavationCalculator.GetOutLineArea(excavation);
            AddSummaryItemToTable(table, SketchMeasureType.Area, "export.pdf.outline_area", outlineArea);

            double groundFloorArea = excavationCalculator.GetFloorArea(excavation);
            AddSummaryItemToTable(table, SketchMeasureType.Area, SummaryFloorAreaKey, groundFloorArea);

            var key = Parent.GetKey(SketchType, SketchMeasureType.SlopeAngle);
            // Degrees are converted to radians before formatting as an angle: 45° becomes about
            // 0.785.
            var slope = excavation.SlopeAngleDegrees * (Math.PI / 180);
            AddLocalizedRow(table, key, "export.pdf.slope", slope, MeasureType.Angle);

            // The volume comes from the outline vertices, the slope in degrees and the bottom Z,
            // with NaN passed as the third argument.
            double volume = excavationCalculator.GetVolume(excavation.GetOutlineVertices(), excavation.SlopeAngleDegrees, double.NaN, excavation.BottomZ);
            AddSummaryItemToTable(table, SketchMeasureType.Volume, "export.pdf.volume", volume);
        }

        private void AddExcavationDistancesToTable(SketchExcavation excavation, Grid table, IExcavationCalculator excavationCalculator, IPolygonCalculator polygonCalculator)
        {
            AddSeparator(table, "export.pdf.distance");
            // Collects the row indices of the first half of each inner-lines polygon. The depth
            // rows below are named after them.
            var innerIndices = new List<int>();
            // Numbering continues across all Polygons3D. If the first polygon has 4 lines, the
            // second polygon's first line gets index 4.
            var lineIndex = 0;
            foreach (var polygon in excavation.Polygons3D)
            {
                for (var i = 0; i < polygon.PolyLines.Count; i++)
                {
                    var sketchLine = polygon.PolyLines[i];
                    AddLineToTable(lineIndex, sketchLine, table, polygon.RoomHeight);
                    // Uses integer division. With 8 lines, i = 0..3 are recorded; with 5 lines,
                    // only i = 0 and 1.
                    if (polygon.IsExcavationInnerLines && i < polygon.PolyLines.Count / 2)
                    {
                        innerIndices.Add(lineIndex);
                    }

                    lineIndex++;
                }
            }

            // Depth rows are added only when the slope is below 90 degrees.
            if (excavation.SlopeAngleDegrees < 90)
            {
                var sketchLines = excavationCalculator.GetExcavationDepths(excavation);
                // Exactly one depth gives a single unnumbered depth row. Otherwise depth i is
                // named from innerIndices[i], so innerIndices must have at least as many entries
                // as there are depths, or the indexer throws ArgumentOutOfRangeException. Zero
                // depths add no rows.
                if (sketchLines.Count == 1)
                {
                    AddSingleDepthLine(sketchLines.First(), table);
                }
                else
                {
                    for (var i = 0; i < sketchLines.Count; i++)
                    {
                        AddDepthLine(innerIndices[i], sketchLines[i], table);
                    }
                }
            }

            AddExcavationCircumferenceToTable(excavation, table, excavationCalculator, polygonCalculator);
        }


        /// <summary>
        /// Adds two rows under the same circumference icon: the outline perimeter first, then the
        /// perimeter of the floor polygon derived by the excavation calculator.
        /// </summary>
        private void AddExcavationCircumferenceToTable(SketchExcavation excavation, Grid table, IExcavationCalculator excavationCalculator, IPolygonCalculator polygonCalculator)
        {
            var key = Parent.GetKey(SketchType, SketchMeasureType.Circumference);
            var name = TextLocalization.GetLocalizedText("export.pdf.outline_circumference");
            double outlineLength = polygonCalculator.GetCircumference(excavation.Outline);
            var outlineLengthLocated = GetLocalizedLength(outlineLength);

            AddRow(table, key, name, outlineLengthLocated, NoEntryNeededString, NoEntryNeededString);

            name = TextLocalization.GetLocalizedText("export.pdf.floor_circumference");
            double floorLength = polygonCalculator.GetCircumference(excavationCalculator.GetFloorPolygon(excavation));
            var floorLengthLocated = GetLocalizedLength(floorLength);
            AddRow(table, key, name, floorLengthLocated, NoEntryNeededString, NoEntryNeededString);
        }

        protected virtual void AddOpenings(SketchPolygon polygon, Grid table)
        {
            // The whole openings section, separator included, is skipped when no line has an
            // opening. All returns true for a polygon with no lines, so that case is skipped too.
            if (polygon.PolyLines.All(l => l.WallOpening.Count == 0))
            {
                return;
            }

            AddSeparator(table, "export.pdf.openings");
            // Rows come in door, window, then generic opening order. Each factory picks its own
            // kind from the same polygon.
            DoorTableFactory.AddWallOpeningsToTable(polygon, table);
            WindowTableFactory.AddWallOpeningsToTable(polygon, table);
            OpeningTableFactory.AddWallOpeningsToTable(polygon, table);
        }

        private static bool HasAnyMarkersOrLabels(Sketch sketch)
        {
            // Entries with a null or empty description or text do not count, which matches the
            // skip rules of the row methods below.
            bool anyMarkerDescriptions = sketch.Markers.Any(m => !string.IsNullOrEmpty(m.Description));
            bool anyFreeLabels = sketch.Labels.Any(l => !string.IsNullOrEmpty(l.LabelText));
            return anyMarkerDescriptions || anyFreeLabels;
        }

        private void AddMarkerAndLabelTable(Sketch sketch)
        {
            var table = InitializeGrid();

            // The title is created before the table is added to the document, so it comes first.
            Parent.CreateLocalizedTitel("export.pdf.markers_and_text");
            AddHeader(table, EmptyString, EmptyString, "export.pdf.table.marker_description");
            // The counter advances for skipped markers too, so numbers follow position. If only
            // the second marker has a description, its row is numbered 2. Labels are counted
            // separately from 1.
            var markerIndex = 1;
            foreach (var marker in sketch.Markers)
            {
                AddMarkerToTable(markerIndex, marker, table);
                markerIndex++;
            }

            var labelIndex = 1;
            foreach (var label in sketch.Labels)
            {
                AddLabelToTable(labelIndex, label, table);

                labelIndex++;
            }

            AddHorizontalLine(table);
            Parent.Document.Add(table);
            // Unlike the excavation table, this table is followed by a page break.
            Parent.AddTableSafePageBreak();
        }
        private void AddMarkerToTable(int markerIndex, SketchMarker marker, Grid table)
        {
            if (string.IsNullOrEmpty(marker.Description))
            {
                return;
            }

            // Markers and labels always use Basic icon keys, whatever the sketch mode.
            var key = Parent.GetKey(SketchType.Basic, SketchMeasureType.Marker);

            var name = TextLocalization.GetLocalizedText("export.pdf.table.marker_name", markerIndex.ToString());
            var description = marker.Description;

            AddRow(table, key, name, EmptyString, EmptyString, description);
        }

        private void AddLabelToTable(int labelIndex, SketchLabel label, Grid table)
        {
            if (string.IsNullOrEmpty(label.LabelText))
            {
                return;
            }

            var key = Parent.GetKey(SketchType.Basic, SketchMeasureType.Label);

            var name = TextLocalization.GetLocalizedText("export.pdf.table.label_number", labelIndex.ToString());
            var description = label.LabelText;

            AddRow(table, key, name, EmptyString, EmptyString, description);
        }

        #endregion Methods
    }
}
