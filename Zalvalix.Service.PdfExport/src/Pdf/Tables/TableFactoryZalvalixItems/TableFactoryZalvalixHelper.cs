/*
 * Maps enum values to localization keys for Zalvalix item rows in PDF tables. Measured items use a
 * two-level lookup, by container type and then by item type, while calculation results use a
 * single switch. Every unmatched value falls back to "export.pdf.zalvalix.unspecified" instead of
 * throwing, so a new enum member shows the unspecified text until a case is added. No state is
 * kept, so every method returns the same key for the same input.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Tables.TableFactoryZalvalixItems
{
    using Zalvalix.DataModel.Disto;

    public static class TableFactoryZalvalixHelper
    {
        /// <summary>
        /// The container type selects the group of keys, and the item type selects the dimension
        /// within that group. An unknown value at either level gives
        /// "export.pdf.zalvalix.unspecified".
        /// </summary>
        public static string GetZalvalixTextKey(ContainerType containerType, DistoItemType zalvalixItemType)
        {
            switch (containerType)
            {
                case ContainerType.Volume:
                    return GetZalvalixVolumeTextKey(zalvalixItemType);

                case ContainerType.Area:
                    return GetZalvalixAreaTextKey(zalvalixItemType);

                case ContainerType.Distance:
                    return GetZalvalixDistanceTextKey(zalvalixItemType);

                default:
                    return "export.pdf.zalvalix.unspecified";
            }
        }

        /// <summary>
        /// Used for the Distance container. For example, Width gives
        /// "export.pdf.zalvalix.distance_width". Item types other than height, width and length
        /// give the unspecified key.
        /// </summary>
        private static string GetZalvalixDistanceTextKey(DistoItemType zalvalixItemType)
        {
            switch (zalvalixItemType)
            {
                case DistoItemType.Height:
                    return "export.pdf.zalvalix.distance_height";

                case DistoItemType.Width:
                    return "export.pdf.zalvalix.distance_width";

                case DistoItemType.Length:
                    return "export.pdf.zalvalix.distance_length";

                default:
                    return "export.pdf.zalvalix.unspecified";
            }
        }

        /// <summary>
        /// Used for the Area container. The keys follow the same pattern with the "area_" prefix,
        /// so Length gives "export.pdf.zalvalix.area_length".
        /// </summary>
        private static string GetZalvalixAreaTextKey(DistoItemType zalvalixItemType)
        {
            switch (zalvalixItemType)
            {
                case DistoItemType.Height:
                    return "export.pdf.zalvalix.area_height";

                case DistoItemType.Width:
                    return "export.pdf.zalvalix.area_width";

                case DistoItemType.Length:
                    return "export.pdf.zalvalix.area_length";

                default:
                    return "export.pdf.zalvalix.unspecified";
            }
        }

        /// <summary>
        /// Used for the Volume container. The keys use the "volume_" prefix, so Height gives
        /// "export.pdf.zalvalix.volume_height".
        /// </summary>
        private static string GetZalvalixVolumeTextKey(DistoItemType zalvalixItemType)
        {
            switch (zalvalixItemType)
            {
                case DistoItemType.Height:
                    return "export.pdf.zalvalix.volume_height";

                case DistoItemType.Width:
                    return "export.pdf.zalvalix.volume_width";

                case DistoItemType.Length:
                    return "export.pdf.zalvalix.volume_length";

                default:
                    return "export.pdf.zalvalix.unspecified";
            }
        }

        /// <summary>
        /// Calculation results map directly to one key each, with no container level. For example,
        /// GroundArea gives "export.pdf.zalvalix.ground_area", and any unlisted result type gives
        /// the unspecified key.
        /// </summary>
        public static string GetCalcItemTextKey(CalcResultType calcResultType)
        {
            switch (calcResultType)
            {
                case CalcResultType.Circumference:
                    return "export.pdf.zalvalix.circumference";


                case CalcResultType.Area:
                    return "export.pdf.zalvalix.area";

                case CalcResultType.GroundArea:
                    return "export.pdf.zalvalix.ground_area";

                case CalcResultType.WallSurface:
                    return "export.pdf.zalvalix.wall_surface";

                case CalcResultType.Volume:
                    return "export.pdf.zalvalix.volume";

                case CalcResultType.Extremum:
                    return "export.pdf.zalvalix.extremum";

                default:
                    return "export.pdf.zalvalix.unspecified";
            }
        }
    }
}
