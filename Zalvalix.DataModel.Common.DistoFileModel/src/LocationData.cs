using System;
using System.IO;
using Newtonsoft.Json;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class LocationData
    {
		/// <summary>
		/// Get or sets the Latitude of this measured location.
		/// </summary>
		public double Latitude { get; set; }

		/// <summary>
		/// Get or sets the Longitude of this measured location.
		/// </summary>
		public double Longitude { get; set; }

		/// <summary>
		/// Get or sets the Accuracy of the measured location.
		/// </summary>
		public double Accuracy { get; set; }

		/// <summary>
		/// Get or sets the Provider - name of the provider (GPS or Network) of the measurement. 
		/// </summary>
		public string Provider { get; set; }

		/// <summary>
		/// Get or sets the Time of the location measurement.
		/// </summary>
		public DateTime Time { get; set; }

		/// <summary>
		/// Returns true if the Location provider GPS is enabled 
		/// </summary>
		public bool GpsEnabled { get; set; }

		/// <summary>
		/// Returns true if the Location provider NETWORK is enabled 
		/// </summary>
		public bool NetworkEnabled { get; set; }

		/// <summary>
		/// Returns the JSON string of the LocationData object given
		/// </summary>
		/// <returns></returns>
		public string ToJson()
        {
            // The properties are written by hand so that the computed IsEmpty flag is included;
            // FromJson ignores it because IsEmpty has no setter.
            using (var sw = new StringWriter())
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("Latitude");
                writer.WriteValue(Latitude);
                writer.WritePropertyName("Longitude");
                writer.WriteValue(Longitude);
                writer.WritePropertyName("Accuracy");
                writer.WriteValue(Accuracy);
                writer.WritePropertyName("Provider");
                writer.WriteValue(Provider);
                writer.WritePropertyName("Time");
                // DateTime values use Json.NET's default ISO 8601 format.
                writer.WriteValue(Time);
				writer.WritePropertyName("GpsEnabled");
				writer.WriteValue(GpsEnabled);
				writer.WritePropertyName("NetworkEnabled");
				writer.WriteValue(NetworkEnabled);
				writer.WritePropertyName("IsEmpty");
                writer.WriteValue(IsEmpty);
                writer.WriteEndObject();

                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns a new instance of the LocationData based on json string given.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static LocationData FromJson(string value)
        {
            // Properties missing from the JSON keep their default values; latitude 0 and longitude
            // 0 count as a real location, not as empty.
            return JsonConvert.DeserializeObject<LocationData>(value);
        }
        /// <summary>
        /// Empty instance of location data. use IsEmpty check in order to check if instance of the location data is empty. 
        /// </summary>
        public static LocationData Empty
		{
            get
            {
                // Each call returns a new instance. Provider stays null and Time stays
                // DateTime.MinValue.
                return new LocationData
                {
                    Latitude = Double.NaN,
                    Longitude = Double.NaN,
                    Accuracy = Double.NaN
                };
            }
        }

        /// <summary>
        /// Returns true if this instance of the LocationData is empty. (contains Double.NaN as location values). 
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Empty needs both coordinates to be NaN, while IsValid needs both to be numbers;
                // a value with only one NaN is neither empty nor valid.
                return Double.IsNaN(Latitude) && Double.IsNaN(Longitude);
            }
        }
		/// <summary>
		/// Returns true if this instance of the LocationData has valid location.
		/// Instance is invalid if it contains double. NaN values
		/// </summary>
		[JsonIgnore]
        public bool IsValid
        {
            get
            {
                return !Double.IsNaN(Latitude) && !Double.IsNaN(Longitude);
            }
        }
	}
}
