/*
 * Configures the shared opening table builder for generic wall openings. It matches WallOpening
 * entries, titles each with "export.pdf.wall_opening_on_line", and supplies the opening width,
 * height and distance-from-ground measure types used to look up icons. It keeps the base distance
 * step, so each wall opening gets name, width, height and distance rows.
 */
using System.Collections.Generic;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables.TableFactoryOpening
{
    internal class TableFactoryWallOpening : TableFactoryOpeningBase
    {
        public TableFactoryWallOpening(IBasicTextLocalization textLocalization,
                                       IBasicNumberLocalization numberLocalization,
                                       PdfExporterBase parent,
                                       ResourceManager resourceManager,
                                       Dictionary<string, string> itemSymbolByType,
                                       Zalvalix.Utilities.Geometry.CoordinateConverters.ICoordinateConverter coordinateConverter,
                                       ILogger logger) :
            base(textLocalization, numberLocalization, parent, resourceManager, itemSymbolByType, coordinateConverter, logger)
        {
        }

        protected override string GetOpeningLocalizationKey()
        {
            return "export.pdf.wall_opening_on_line";
        }

        protected override WallOpeningType GetWallOpeningType()
        {
            // Only openings of this type pass the filter in AddWallOpeningsToTable, so doors and
            // windows on the same polygon are left to their own factories.
            return WallOpeningType.WallOpening;
        }

        protected override SketchOpeningMeasureType GetWidthType()
        {
            return SketchOpeningMeasureType.OpeningWidth;
        }

        protected override SketchOpeningMeasureType GetHeightType()
        {
            return SketchOpeningMeasureType.OpeningHeight;
        }

        protected override SketchOpeningMeasureType GetDistanceType()
        {
            // The base AddOpeningDistacne, which is not overridden here, uses this type for the
            // distance row's icon key.
            return SketchOpeningMeasureType.OpeningDistanceFromeGround;
        }
    }
}
