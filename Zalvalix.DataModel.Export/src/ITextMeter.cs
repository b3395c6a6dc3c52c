namespace Zalvalix.DataModel.Export
{
    /// <summary>
    /// Defines the interface for measuring text width in different contexts.
    /// </summary>
    public interface ITextMeter
    {
        /// <summary>
        /// Attempts to measure the width of a text string for PDF export.
        /// </summary>
        /// <param name="text">The text to measure.</param>
        /// <param name="fontSize">The font size to use for measurement.</param>
        /// <param name="fontName">The font name to use for measurement.</param>
        /// <param name="width">The measured width of the text.</param>
        /// <returns>True if measurement was successful; otherwise, false.</returns>
        bool TryMeasureTextWidthPdf(string text, double fontSize, string fontName, out double width, out double height);
        
        /// <summary>
        /// Attempts to measure the width of a text string for DWG export.
        /// </summary>
        /// <param name="text">The text to measure.</param>
        /// <param name="fontSize">The font size to use for measurement.</param>
        /// <param name="width">The measured width of the text.</param>
        /// <returns>True if measurement was successful; otherwise, false.</returns>
        bool TryMeasureTextWidthDwg(string text, double fontSize, out double width, out double height);
    }

}
