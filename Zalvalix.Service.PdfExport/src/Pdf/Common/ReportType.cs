/*
 * Enumerates eight report kinds, from Disto reports through sketches and imported plans to
 * Measure3DPhoto.
 */
namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    public enum ReportType
    {
        Disto,
        RealityCapture,
        Sketch,
        SketchAndDocument,
        SketchOnPhoto,
        SketchImportPlan,
        DocumentImportPlan,
        Measure3DPhoto
    }
}
