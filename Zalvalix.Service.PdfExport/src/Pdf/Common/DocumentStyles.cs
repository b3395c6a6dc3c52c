/*
 * Enumerates three style choices: Document, Disto and Header.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    public enum DocumentStyles
    {
        Document,
        Disto,
        Header
    }
}
