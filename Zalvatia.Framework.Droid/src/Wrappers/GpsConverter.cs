/*
 * Converts decimal coordinates into hemisphere letters and degree/minute/second rational strings.
 */
using System;
using System.Text;

namespace Zalvatia.Framework.Droid.Wrappers
{
    class GpsConverter
    {
        /// <summary>
        /// Shared buffer reused by every ConvertToDms call and cleared at the start of each one.
        /// </summary>
        private static StringBuilder _stringBuilder = new StringBuilder(20);
        private static string North = "N";
        private static string South = "S";
        private static string East = "E";
        private static string West = "W";

        public static string LatitudeRef(double latitude)
        {
            return latitude < 0.0 ? South : North;
        }

        public static string LongitudeRef(double longitude)
        {
            return longitude < 0.0 ? West : East;
        }

        /// <summary>
        /// The sign is dropped here, since the hemisphere comes from LatitudeRef or LongitudeRef.
        /// Minutes and seconds are truncated, with seconds kept in thousandths: -47.5 gives
        /// "47/1,30/1,0/1000," including the trailing comma.
        /// </summary>
        public static string ConvertToDms(double coordinate)
        {
            coordinate = Math.Abs(coordinate);
            var degrees = (int)coordinate;
            coordinate *= 60;
            coordinate -= degrees * 60.0d;
            var minutes = (int)coordinate;
            coordinate *= 60;
            coordinate -= minutes * 60.0d;
            var seconds = (int)(coordinate * 1000.0d);

            _stringBuilder.Length = 0;
            _stringBuilder.Append(degrees);
            _stringBuilder.Append("/1,");
            _stringBuilder.Append(minutes);
            _stringBuilder.Append("/1,");
            _stringBuilder.Append(seconds);
            _stringBuilder.Append("/1000,");


            return _stringBuilder.ToString();
        }
    }
}
