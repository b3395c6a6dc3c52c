using System;

namespace Zalvalix.Service.CadExport.Helpers
{
    /// <summary>
    /// Turns zero-based indices into letter names for edges.
    /// </summary>
    public class CadItemNumberingHelper
    {
        /// <summary>
        /// https://stackoverflow.com/questions/181596/how-to-convert-a-column-number-eg-127-into-an-excel-column-eg-aa
        /// Converts column number to column name (for example  2 -> B)
        /// </summary>
        /// <param name="index">the column number</param>
        /// <param name="capital">lower or upper case</param>
        /// <returns>the column name</returns>
        public static string GetNameFromIndex(int index, bool capital)
        {
            const int skip = 0; //to skip 1-index (A,B,...), 2-index(AA,AB,...) etc. whatever you want

            if (index < 0) return string.Empty;

            var alpha = capital ? 'A' : 'a'; //upper:lower case
            int j;

            var targetString = string.Empty;

            for (;;)
            {
                // Adding the base letter's char code to the remainder gives the letter for this
                // position.
                j = index % 26 + alpha; //letter
                index = index / 26;
                targetString = Convert.ToChar(j) + targetString;

                // The decrement makes the scheme bijective, so 26 becomes "AA" instead of "BA".
                if (index > 0)
                    index--;
                else if (index == skip)
                    break;
            }

            return targetString;
        }

        /// <summary>
        /// Lower-case letter followed by the polygon number, e.g. line 1 of polygon 3 gives "b3".
        /// </summary>
        public static string GetNameFromIndex(int lineIndex, int polygonIndex)
        {
            return GetNameFromIndex(lineIndex, false) + polygonIndex;
        }

        public static string GetNameFromIndex(int lineIndex)
        {
            return GetNameFromIndex(lineIndex, false);
        }

        public static string GetNameFromIndex(int lineIndex, string suffix)
        {
            // Letter and suffix separated by one space.
            return GetNameFromIndex(lineIndex, false) + ' ' + suffix;
        }
    }
}
