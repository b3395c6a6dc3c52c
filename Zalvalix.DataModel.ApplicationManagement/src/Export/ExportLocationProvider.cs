/*
 * Adapts the framework's location provider to the export interface by converting the
 * LocationDataDto it returns into the model's LocationData. The two static convert overloads copy
 * the same seven fields in opposite directions, so a round trip keeps latitude, longitude,
 * accuracy, provider, time and both enabled flags.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Common.Wrappers;


namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    public class ExportLocationProvider : IExportLocationProvider
    {
        private readonly ILocationProvider _locationProvider;

        public ExportLocationProvider(ILocationProvider locationProvider)
        {
            _locationProvider = locationProvider;
        }

        public LocationData GetLocation()
        {
            var locationData = _locationProvider.GetLocation();

            return convert(locationData);
        }

        /// <summary>
        /// A null DTO throws NullReferenceException on the first field read, so a null LocationData
        /// is never returned.
        /// </summary>
        public static LocationData convert(LocationDataDto locationDataDto)
        {
            var locationData = new LocationData();
            locationData.Latitude = locationDataDto.Latitude;
            locationData.Longitude = locationDataDto.Longitude;
            locationData.Accuracy = locationDataDto.Accuracy;
            locationData.Provider = locationDataDto.Provider;
            locationData.Time = locationDataDto.Time;
            locationData.GpsEnabled = locationDataDto.GpsEnabled;
            locationData.NetworkEnabled = locationDataDto.NetworkEnabled;
            return locationData;
        }

        /// <summary>
        /// A field added to either type has to be copied in both overloads, or it is dropped during
        /// conversion.
        /// </summary>
        public static LocationDataDto convert(LocationData locationData)
        {
            var dto = new LocationDataDto();
            dto.Latitude = locationData.Latitude;
            dto.Longitude = locationData.Longitude;
            dto.Accuracy = locationData.Accuracy;
            dto.Provider = locationData.Provider;
            dto.Time = locationData.Time;
            dto.GpsEnabled = locationData.GpsEnabled;
            dto.NetworkEnabled = locationData.NetworkEnabled;
            return dto;
        }
    }
}
