/*
 * Orders the stages of a PDF export; the five middle stages have message keys.
 */
namespace Zalvalix.DataModel.Export
{
  public enum ExportProgressSteps
  {
    Start,
    InitializeHeader,
    PreparingSketch,
    PreparingScenes,
    PreparingFoto,
    FinalizingPdf,
    Finished
  }
}
