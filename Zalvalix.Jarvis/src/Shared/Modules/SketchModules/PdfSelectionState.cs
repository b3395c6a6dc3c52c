/*
 * States of selecting a PDF and its pages; Done is the default value 0.
 */
namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    public enum PdfSelectionState
    {
        Done,
        ShowingPdfPicker,
        PdfSelected,
        ComputingPages,
        Rendering,
        ShowingPdfPageSelection
    }
}
