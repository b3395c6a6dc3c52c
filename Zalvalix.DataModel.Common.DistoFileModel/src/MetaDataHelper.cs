/*
 * Static helpers over MetaDataCollection. A location is stored as JSON text under the Location key
 * and read back with Json.NET, and a general lookup returns "empty" when a key is missing.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using Newtonsoft.Json;

    public class MetaDataHelper
    {
        public static void SetLocation(MetaDataCollection metaData, LocationData location)
        {
            // If ToJson returns an empty string, SetValue ignores it and any earlier location
            // stays.
            metaData.SetValue(MetaDataCollection.LocationKey, location.ToJson());
        }

        public static LocationData GetLocation(MetaDataCollection metaData)
        {
            string locationJson;
            if (metaData.TryGetValue(MetaDataCollection.LocationKey, out locationJson))
            {
                // A key that is present but whose value is empty still goes to the deserializer.
                return JsonConvert.DeserializeObject<LocationData>(locationJson);
            }


            // Used when no Location entry exists.
            return LocationData.Empty;
        }

        public static string GetValueFromMetadata(MetaDataCollection metaData, string key)
        {
            string detailsMetaData;

            if (metaData.TryGetValue(key, out detailsMetaData))
            {
                return detailsMetaData;
            }

            // Only a missing key gives "empty"; a key that is present with an empty value returns
            // "".
            return "empty";
        }
    }
}
