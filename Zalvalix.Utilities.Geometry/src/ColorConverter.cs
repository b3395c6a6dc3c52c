/*
 * Converts sketch element colors between integer, decimal string and SketchElementColor enum
 * forms, with any string that does not parse as an int treated as color 0.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry
{
    public static class ColorConverter
    {
        /// <summary>
        /// Null, empty or non-numeric input returns 0, so 0 is both a real color value and the
        /// fallback.
        /// </summary>
        public static int TryGetIntColor(this string color)
        {
            if (int.TryParse(color, out int colorInt))
            {
                return colorInt;
            }

            return 0;
        }

        public static string GetColorString(SketchElementColor color)
        {
            return ((int) color).ToString() ?? "";
        }

        public static string GetColorString(int color)
        {
            return color.ToString() ?? "";
        }

        public static SketchElementColor GetElementColor(string color)
        {
            return (SketchElementColor) TryGetIntColor(color);
        }
    }
}
