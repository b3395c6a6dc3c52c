/*
 * Prepares text for the drawing: superscript two and three are replaced with plain digits, then
 * the text is split into lines.
 */
using System.Collections.Generic;
using Zalvalix.Service.CadExport.Helpers;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
    public static class DwgStringConverter
    {
        /// <summary>
        /// Symbols are replaced before the split, so "m²" in any resulting line reads "m2".
        /// </summary>
        public static List<string> ReplaceSymbols(string text)
        {
            text = ReplaceSquare(text);
            text = ReplaceCubic(text);

            return CadDrawingHelper.GetLineBreaks(text);
        }

        public static string ReplaceSquare(string text)
        {
            return text.Replace("²", "2");
        }

        public static string ReplaceCubic(string text)
        {
            return text.Replace("³", "3");
        }
    }
}
