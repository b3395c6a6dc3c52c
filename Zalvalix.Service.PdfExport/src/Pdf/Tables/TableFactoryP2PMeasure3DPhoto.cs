/*
 * Fills the sketch table for point-to-point 3D photo measurements by reusing the sketch table
 * factory. It overrides the steps that compute values, so that line lengths, circumferences and
 * areas come from 3D coordinates. The room-height row is dropped and the summary is cut down to
 * area only. CreateSketchTable sets the scaling flag and the 3D values before it builds the
 * polygon calculator, and the overridden steps then use both.
 */
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout.Content;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
	/// <summary>
	/// Creates a Table for Measure 3D Photo.
	/// </summary>
	/// <seealso cref="Disto.Service.PdfExport.Pdf.Tables.TableFactorySketch" />
	internal class TableFactoryP2PMeasure3DPhoto : TableFactorySketch
	{
		public TableFactoryP2PMeasure3DPhoto(IBasicTextLocalization textLocalization,
			IBasicNumberLocalization numberLocalization, PdfExporterBase parent, ResourceManager resourceManager,
			Dictionary<string, string> itemSymbolByType, ICoordinateConverter coordinateConverter, ICalculatorFactory calculatorFactory, ILogger logger)
			: base(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, calculatorFactory, logger)
		{
		}

		/// <summary>
		/// Creates the sketch table.
		/// </summary>
		/// <param name="sketch">The sketch.</param>
		public override void CreateSketchTable(Sketch sketch)
		{
			// The sketch counts as scaled when it has any measured line or is a room measurement.
			// The flag is read both by the polygon calculator and by the line labels.
			IsSketchScaled = sketch.HasAnyMeasuredLine || sketch.SketchType == SketchType.MeasureRoom;
			Set3DValues(sketch.SketchType);

			// The calculator is built after IsSketchScaled is set, because it takes that flag as
			// an argument.
			var polygonCalculator = CalculatorFactory.CreatePolygonCreator(sketch.GetCoordinateConverter(), IsSketchScaled);
			// When HasPolygonsToAdd is false, nothing is added.
			if (HasPolygonsToAdd(sketch))
			{
				AddPolygonsToTable(sketch, polygonCalculator);
			}
		}

		protected override void AddCircumferenceToTable(SketchPolygon polygon, Grid table, IPolygonCalculator polygonCalculator)
		{
			var iconKey = Parent.GetKey(SketchType, SketchMeasureType.Circumference);
			var description = TextLocalization.GetLocalizedText("export.pdf.circumference");
			// The circumference is computed for every polygon. Only closed polygons get a row, so
			// an open polygon adds nothing.
			var circumference = polygonCalculator.GetP2P3DCircumference(polygon);
			var value = GetLocalizedLength(circumference);
			if (polygon.IsClosed)
			{
				AddRow(table, iconKey, description, value, NoEntryNeededString, NoEntryNeededString);
				return;
			}
		}

		protected override void GenerateSummary(SketchPolygon polygon, Grid table, IPolygonCalculator polygonCalculator)
		{
			// The summary heading is followed by the area only, computed by the P2P 3D area
			// method.
			AddSeparator(table, "export.pdf.summary");
			var area = polygonCalculator.GetP2P3DArea(polygon);
			AddSummaryItemToTable(table, SketchMeasureType.Area, "export.pdf.area", area);
		}

		/// <summary>
		/// Adds the line to table.
		/// </summary>
		/// <param name="lineIndex">The index of the line.</param>
		/// <param name="line">The line.</param>
		/// <param name="table">The table.</param>
		/// <param name="roomHeight">Height of the room.</param>
		protected override void AddLineToTable(int lineIndex, SketchLine line, Grid table, double roomHeight)
		{
			var iconKey = Parent.GetKey(SketchType, SketchMeasureType.Distance);
			// The row name is derived from the line's index by the numbering helper.
			var description = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, false);
			// The label gets the 3D length and IsSketchScaled, so the helper can choose its text
			// depending on whether the sketch is scaled.
			var value = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CalculateLength(line), IsSketchScaled);
			AddRow(table, iconKey, description, value, NoEntryNeededString, NoEntryNeededString);
		}

		/// <summary>
		/// Adds nothing, so tables from this factory have no room-height row.
		/// </summary>
		protected override void AddRoomHeigthToTable(Grid table, double roomHeight)
		{
		}

		private double CalculateLength(SketchLine line)
		{
			// All three coordinates are copied, so the Z difference is included in the length.
			var startPoint = new World3DPoint(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z);
			var endPoint = new World3DPoint(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);

			return startPoint.GetDistance(endPoint);
		}
	}
}
