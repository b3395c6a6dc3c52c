/*
 * Carries one progress report of an export: the step, optional scene counters, and a localization
 * key chosen for that step. MessageKey maps each step with a key to one of the constants below.
 * For scene preparation it picks the single-scene key or the multiple-scenes key. With the
 * multiple-scenes key it also puts the current and total scene numbers into InfoStrings.
 * InfoStrings is therefore only filled once MessageKey has been read.
 */
using System;
using System.ComponentModel;

namespace Zalvalix.DataModel.Export
{
  public class ExportProgressArgs : EventArgs
  {

    public const string InitializeHeaderKey = "export.pdf.progress.initializing_front_page_info";
    public const string PreparingSketchKey = "export.pdf.progress.preparing_sketch";
    public const string PreparingSceneKey = "export.pdf.progress.preparing_scene";
    public const string PreparingPhotoKey = "export.pdf.progress.preparing_photo";
    public const string PreparingMultipleScenesKey = "export.pdf.progress.preparing_multiple_scenes";
    public const string FinalizingPdfKey = "export.pdf.progress.writing_pdf";


    private readonly ExportProgressSteps _step;

    /// <summary>
    /// For steps without scene counters; with zero totals, a PreparingScenes step reports the
    /// finalizing key.
    /// </summary>
    public ExportProgressArgs(ExportProgressSteps step) : this(step, 0, 0)
    {
    }

    public ExportProgressArgs(ExportProgressSteps step, int numberOfCurrentScene, int totalNumberOfScenes) : base()
    {
      _step = step;
      CurrentSceneNumber = numberOfCurrentScene;
      TotalScenes = totalNumberOfScenes;
      InfoStrings = new string[0];
    }

    public string MessageKey => GetMessageKey();

    public int CurrentSceneNumber { get; }
    public int TotalScenes { get; }
    public string[] InfoStrings;

    public ExportProgressSteps Step => _step;

    private string GetMessageKey()
    {
      switch (_step)
      {
        case ExportProgressSteps.InitializeHeader:
          return InitializeHeaderKey;
        case ExportProgressSteps.PreparingSketch:
          return PreparingSketchKey;
        case ExportProgressSteps.PreparingScenes:
          return GetSceneMessageKey();
        case ExportProgressSteps.PreparingFoto:
          return PreparingPhotoKey;
        case ExportProgressSteps.FinalizingPdf:
          return FinalizingPdfKey;
        default:
          // Start and Finished have no key, so reading MessageKey for them throws.
          throw new InvalidEnumArgumentException($"The following export step doesn't exist: {_step}!");
      }
    }

    private string GetSceneMessageKey()
    {
      // Example: scene 2 of 5 gives the multiple-scenes key with InfoStrings {"2", "5"}. Scene 1
      // of 1 gives the single-scene key and leaves InfoStrings empty. A total of 0, or a current
      // number above the total, falls back to the finalizing key.
      if (TotalScenes > 0 && CurrentSceneNumber <= TotalScenes)
      {
        if (TotalScenes == 1) { return PreparingSceneKey; }
        InfoStrings = new[] { CurrentSceneNumber.ToString(), TotalScenes.ToString() };
        return PreparingMultipleScenesKey;
      }
      return FinalizingPdfKey;
    }
  }
}
