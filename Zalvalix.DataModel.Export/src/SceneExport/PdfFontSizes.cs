/*
 * Four PDF font size levels, with underlying values 0 (Small) through 3 (Largest).
 */
namespace Zalvalix.DataModel.Export.SceneExport
{
    public enum PdfFontSizes
    {
        Small,
        Default,
        Large,
        Largest
    }
}
