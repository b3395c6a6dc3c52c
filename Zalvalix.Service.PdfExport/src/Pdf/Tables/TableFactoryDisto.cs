/*
 * Builds the PDF table of laser distance measurements: one grid with a header row, then a titled
 * block per measurement kind, each holding one row per measured item and per calculation result.
 * CreateDistoTable is the entry point. It sorts the containers by type, and each block method adds
 * its separator only when it has containers. The blocks then pass every row through AddDistoRow,
 * which picks a five-cell row with a snapshot image or a text-only row when the item has no image.
 * Snapshot images are registered as PDF resources before the Image elements that show them are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
	/// <summary>
	/// Creates the measured table for measure items and calculation items in the exported PDF document.
	/// </summary>
	internal class TableFactoryDisto : TableFactoryBase
	{
		private readonly PdfZalvalixItemExporter _parent;

		public TableFactoryDisto(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, 
			PdfZalvalixItemExporter parent, ResourceManager resourceManager, Dictionary<string, string> itemSymbolByType, ILogger logger)
			: base(textLocalization, numberLocalization, resourceManager, itemSymbolByType, logger)
		{
			_parent = parent;
		}

		public PdfZalvalixItemExporter Parent => _parent;

		/// <summary>
		/// Creates and gets the table for laser disto.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns>The table.</returns>
		public Grid CreateDistoTable(IList<DistoItemContainer> items)
		{
			// The title is created on the parent exporter before the grid, so it comes ahead of
			// the table in the output.
			Parent.CreateLocalizedTitel("export.pdf.disto_measurements");
			var table = InitializeGrid();
			AddDistoHeader(table);

			// Each list keeps the input order of its type. Containers whose type matches none of
			// these nine are not rendered.
			var volumeMeasurements = items.Where(x => x.Type == ContainerType.Volume).ToList();
			var areaMeasurements = items.Where(x => x.Type == ContainerType.Area).ToList();
			var p2PDistanceMeasurements = items.Where(x => x.Type == ContainerType.P2PDistance).ToList();
			var p2PAreaMeasurements = items.Where(x => x.Type == ContainerType.P2PArea).ToList();
			var distanceMeasurements = items.Where(x => x.Type == ContainerType.Distance).ToList();
			var calculationMeasurements = items.Where(x => x.Type == ContainerType.CalculateDistance).ToList();
			var areaCalculationMeasurements = items.Where(x => x.Type == ContainerType.CalculateArea).ToList();
			var pitchCalculationMeasurements = items.Where(x => x.Type == ContainerType.CalculatePitch).ToList();
			var heightCalculationMeasurements = items.Where(x => x.Type == ContainerType.CalculateHeight).ToList();

			// All four calculation kinds share one "calculations" block, in this order: distance,
			// area, pitch, height.
			calculationMeasurements.AddRange(areaCalculationMeasurements);
			calculationMeasurements.AddRange(pitchCalculationMeasurements);
			calculationMeasurements.AddRange(heightCalculationMeasurements);

			// This call order fixes the block order in the PDF, which differs from the filtering
			// order above.
			AddP2PAreaTable(table, p2PAreaMeasurements);
			AddVolumeTable(table, volumeMeasurements);
			AddP2PDistanceTable(table, p2PDistanceMeasurements);
			AddAreaTable(table, areaMeasurements);
			AddDistanceTable(table, distanceMeasurements);
			AddCalculationTable(table, calculationMeasurements);
			return table;
		}

		private void AddVolumeTable(Grid table, IList<DistoItemContainer> volumeContainers)
		{
			// An empty group adds nothing, not even its heading, so unused measurement kinds leave
			// no trace in the table.
			if (volumeContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.volume");
			AddComplexContainers(table, volumeContainers);
		}

		private void AddAreaTable(Grid table, List<DistoItemContainer> areaContainers)
		{
			if (areaContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.area");
			AddComplexContainers(table, areaContainers);
		}

		private void AddP2PAreaTable(Grid table, List<DistoItemContainer> p2PContainers)
		{
			if (p2PContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.p2p.area");
			AddComplexContainers(table, p2PContainers);
		}

		private void AddP2PDistanceTable(Grid table, List<DistoItemContainer> p2PContainers)
		{
			if (p2PContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.p2p.distance");
			AddComplexContainers(table, p2PContainers);
		}

		private void AddDistanceTable(Grid table, List<DistoItemContainer> distanceContainers)
		{
			if (distanceContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.distance");
			AddSimpleContainers(table, distanceContainers);
		}

		private void AddCalculationTable(Grid table, List<DistoItemContainer> distanceContainers)
		{
			if (distanceContainers.Count < 1)
			{
				return;
			}

			AddSeparator(table, "export.pdf.calculations");
			AddSimpleContainers(table, distanceContainers);
		}

		private void AddComplexContainers(Grid table, IList<DistoItemContainer> containers)
		{
			// Rows for a container's items come first, then rows for its results, and a separator
			// line closes each container.
			foreach (var container in containers)
			{
				// Add results to table that every result is one row after the other.
				foreach (var distoItem in container.Items)
				{
					AddDistoItem(table, distoItem, container.Type);
				}

				foreach (var calcResult in container.Results)
				{
					AddCalcResult(table, calcResult, container.Type, true);
				}

				AddSeparatorLine(table);
			}
		}

		/// <summary>
		/// Unlike AddComplexContainers, the separator line is drawn once after all containers, so
		/// distance and calculation rows run on without breaks between containers.
		/// </summary>
		private void AddSimpleContainers(Grid table, List<DistoItemContainer> distoContainers)
		{
			foreach (var container in distoContainers)
			{
				// Add results to table that every result is one row after the other.
				foreach (var distoItem in container.Items)
				{
					AddDistoItem(table, distoItem, container.Type);
				}

				foreach (var calcResult in container.Results)
				{
					// The flag is true for the result that equals the container's first result. An
					// equal result later in the list also compares as first.
					AddCalcResult(table, calcResult, container.Type, calcResult.Equals(container.Results.First()));
				}
			}

			AddSeparatorLine(table);
		}

		/// <summary>
		/// Adds a distoItem to table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="distoItem">The distoItem.</param>
		/// <param name="containerType">Type of the container.</param>
		protected void AddDistoItem(Grid table, DistoItem distoItem, ContainerType containerType)
		{
			// The icon depends on both the container type and the item's own type, so the same
			// item kind can get different icons in different blocks.
			var iconKey = Parent.GetKey(containerType, distoItem.DistoItemType);
			var description = distoItem.Name;
			// Item values are always formatted as lengths, while calculation results use their own
			// measure type.
			var value = NumberLocalization.GetText(distoItem.Distance, MeasureType.Length, true);
			var snapshotImage = GetDistoImageSection(distoItem.Snapshot, Parent.PdfContext);
			AddDistoRow(table, iconKey, description, value, snapshotImage);
		}

		/// <summary>
		/// Adds a calcResult to table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="calcResult">The calcResult.</param>
		/// <param name="containerType">Type of the container.</param>
		/// <param name="isUpperLine">flag to mark if added row is the first row for a calcResult.</param>
		protected void AddCalcResult(Grid table, CalcResult calcResult, ContainerType containerType, bool isUpperLine)
		{
			var iconKey = Parent.GetKey(containerType, calcResult.CalcResultType);
			var description = calcResult.Name;
			var value = GetLocalizedCalculationValue(calcResult.Value, calcResult.MeasureType);
			var snapshotImage = GetDistoImageSection(calcResult.Snapshot, Parent.PdfContext);
			AddDistoRow(table, iconKey, description, value, snapshotImage);
		}

		protected string GetLocalizedCalculationValue(double value, MeasureType type)
		{
			// A NaN value stands for a result with nothing to show, and prints as the no-entry
			// placeholder instead of a formatted number.
			return double.IsNaN(value) ? NoEntryNeededString : NumberLocalization.GetText(value, type, true);
		}
		public Image GetDistoImageSection(JpgImage image, PdfContext pdfContext)
		{
			// Returning null here makes AddDistoRow fall back to the text-only row layout.
			var data = image?.Data;
			if (data == null)
			{
				return null;
			}

			const string area = "DistoGridImageStyle";
			// The image is registered under the "DistoGridImageStyle" area, and its scaled size
			// comes back through the out parameters and is applied to the Image element.
			var imageSectionResource = PdfResourceHelper.RegisterAndScaleImage(data, pdfContext, area, out var width,
				out var height);
			return new Image(imageSectionResource) { Width = width, Height = height };
		}

		protected Image GetImage(DistoItem item)
		{
			if (item.Snapshot?.Data == null)
			{
				return null;
			}
			// A fresh GUID per call gives each snapshot its own resource id, so two images never
			// share a registration.
			var id = Guid.NewGuid().ToString();
			var image = PdfResourceHelper.GetResourceImageFromItem(item, id);
			// The resource has to be registered with the ResourceManager before an Image can refer
			// to it by id.
			ResourceManager.RegisterResource(image);
			var distoImageSection = new Image(id)
			{
				Class = "DistoGridImageStyle"
			};
			return distoImageSection;
		}

		protected override Grid InitializeGrid()
		{
			// The image column width in points, matching the "assigned image" header cell.
			var imageWidth = 125d;
			// Five columns: a leading cell, the icon, the name, the value and the snapshot. The
			// value column takes the remaining width.
			var grid = new Grid(new Length[]
			{
				Length.FromCentimeters(1.8),
				Length.FromCentimeters(1.2),
				Length.FromCentimeters(3.5),
				Length.Auto,
				Length.FromPoints(imageWidth)
			})
			{
				Class = "GridStyle"
			};
			return grid;
		}

		/// <summary>
		/// Adds the disto table header.
		/// </summary>
		/// <param name="table">The table.</param>
		protected void AddDistoHeader(Grid table)
		{
			// The header has one cell per grid column. Its second cell is empty because data rows
			// put the icon there.
			table.Add(new GridRow(
				GetGridHeaderCellSection("export.pdf.type"),
				GetGridHeaderCellSection(EmptyString),
				GetGridHeaderCellSection("export.pdf.name"),
				GetGridHeaderCellSection("export.pdf.value"),
				GetGridHeaderCellSection("export.pdf.assigned_image")));
		}

		protected virtual void AddDistoRow(Grid table, string iconKey, string description, string value, Image distoImage)
		{
			// Without an image, the bool overload is used with upperLine true, which builds a row
			// that keeps the fifth column filled with an empty spanned cell.
			if (distoImage == null)
			{
				AddDistoRow(table, iconKey, description, value, true);
				return;
			}

			// An empty or null name shows the no-entry placeholder, so the name cell is never
			// blank.
			var desc = string.IsNullOrEmpty(description) ? NoEntryNeededString : description;

			table.Add(new GridRow(
				GetGridCellSection(EmptyString),
				GetIconSection(iconKey, true),
				GetGridCellSection(desc),
				GetGridCellSection(value),
				GetIconSection(distoImage, 1, true)
				));
		}

		protected void AddDistoRow(Grid table, string iconKey, string description, string value, bool upperLine)
		{
			if (upperLine)
			{
				AddFirstDistoItemRow(table, iconKey, description, value, EmptyString);
			}
			else
			{
				AddDistoItemRow(table, iconKey, description, value); 
			}
		}

		protected void AddFirstDistoItemRow(Grid table, string iconKey, string description, string value,
			string firstRow)
		{
			var desc = string.IsNullOrEmpty(description) ? NoEntryNeededString : description;

			// The leading cell holds the text passed as firstRow. Callers in this class pass an
			// empty string.
			table.Add(new GridRow(
				GetGridCellSection(firstRow),
				GetIconSection(iconKey, true),
				GetGridCellSection(desc),
				GetGridCellSection(value),
				GetSpanedGridCellSection(EmptyString, 1)
			));
		}
		
		protected void AddDistoItemRow(Grid table, string iconKey, string description, string value)
		{
			var desc = string.IsNullOrEmpty(description) ? NoEntryNeededString : description;

			// Only four cells, with no image column, and the icon is built with its flag false.
			table.Add(new GridRow(
				new Section(GetGridCellTextBlock(EmptyString)),
				GetIconSection(iconKey, false),
				new Section(GetGridCellTextBlock(desc)),
				new Section(GetGridCellTextBlock(value))
			));
		}
	}
}
