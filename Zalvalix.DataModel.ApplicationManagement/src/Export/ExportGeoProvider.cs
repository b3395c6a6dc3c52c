/*
 * Adapts the framework's IGeoProvider to the export interface. Map generation and reverse
 * geocoding are passed straight through with the same coordinates and two-letter language code,
 * with no caching, validation or conversion added.
 */
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    public class ExportGeoProvider : IExportGeoProvider
    {
        private readonly IGeoProvider _geoProvider;

        public ExportGeoProvider(IGeoProvider geoProvider)
        {
            _geoProvider = geoProvider;
        }

        public byte[] GenerateMap(double latitude, double longitude)
        {
            return _geoProvider.GenerateMap(latitude, longitude);
        }

        public string ReverseGeocoding(double latitude, double longitude, string languageIsoTwoChar)
        {
            return _geoProvider.ReverseGeocoding(latitude, longitude, languageIsoTwoChar);
        }
    }
}
