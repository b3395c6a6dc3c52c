/*
 * Configures the shared opening table builder for doors: it matches Door entries, titles each with
 * "export.pdf.door_on_line", and looks up icons by the door width and height measure types. Door
 * tables have only name, width and height rows.
 */
using System;
using System.Collections.Generic;

using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FlowLayout.Content;
using Zalvalix.DataModel.Export;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Tables.TableFactoryOpening
{
    internal class TableFactoryDoor : TableFactoryOpeningBase
    {
        public TableFactoryDoor(IBasicTextLocalization textLocalization,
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
            return "export.pdf.door_on_line";
        }

        /// <summary>
        /// Overriding with an empty body drops the distance row that AddWallOpeningToTable would
        /// otherwise add. Because the base AddOpeningDistacne is the only caller of GetDistanceType
        /// here, this override also keeps that method from being reached.
        /// </summary>
        protected override void AddOpeningDistacne(Grid table, SketchWallOpening wallOpening)
        {
        }

        protected override WallOpeningType GetWallOpeningType()
        {
            return WallOpeningType.Door;
        }

        protected override SketchOpeningMeasureType GetWidthType()
        {
            return SketchOpeningMeasureType.DoorWidth;
        }

        protected override SketchOpeningMeasureType GetHeightType()
        {
            return SketchOpeningMeasureType.DoorHeight;
        }

        protected override SketchOpeningMeasureType GetDistanceType()
        {
            // Doors have no distance-from-ground measure type, so this throws if it is called. The
            // empty AddOpeningDistacne override above means the base class never calls it for
            // doors.
            throw new ArgumentOutOfRangeException("DistanceFromGroundType doesn't exist for doors");
        }
    }
}
