/*
 * Turns zero-based indices into letter names in spreadsheet-column style, optionally followed by a
 * number or a suffix.
 */
namespace Zalvalix.Service.PdfExport.Helpers
{
    public class PdfItemNumberingHelper
    {
        /// <summary>
        /// Negative indices give an empty string. Letters are built right to left, with a decrement
        /// after each carry: 0 gives a, 25 gives z, 26 gives aa and 27 gives ab. Setting capital
        /// switches to A to Z.
        /// </summary>
        public static string GetNameFromIndex(int index, bool capital)
        {
            if (index < 0)
            {
                return string.Empty;
            }

            string name = string.Empty;
            int unicodeFlagOffset = capital ? 65 : 97;

            while (true)
            {
                int rem = index % 26 + unicodeFlagOffset;
                index /= 26;
                name = ((char)rem) + name;

                if (index > 0)
                {
                    index--;
                }
                else if (index == 0)
                {
                    break;
                }
            }

            return name;
        }

        public static string GetNameFromIndex(int lineIndex, int polygonIndex)
        {
            return GetNameFromIndex(lineIndex, false) + polygonIndex.ToString();
        }

        public static string GetNameFromIndex(int lineIndex)
        {
            return GetNameFromIndex(lineIndex, false);
        }

        /// <summary>
        /// Gives the lower-case name, a space, then the suffix; for example, 1 and x give "b x".
        /// </summary>
        public static string GetNameFromIndex(int lineIndex, string suffix)
        {
            return GetNameFromIndex(lineIndex, false) + " " + suffix;
        }
    }
}
