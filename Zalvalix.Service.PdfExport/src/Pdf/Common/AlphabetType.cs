/*
 * Lists three alphabet groups: Latin, Cyrillic and Asian.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    public enum AlphabetType
    {
        Latin,
        Cyrillic,
        Asian
    }
}
