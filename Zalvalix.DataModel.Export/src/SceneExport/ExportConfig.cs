/*
 * Holds the switches for one export: which line sets to draw, which labels to show, whether label
 * collision resolution runs, and the PDF font size. Default builds a new instance on every read,
 * so changing the returned object does not alter later defaults. That instance turns on scene
 * lines, all three label kinds and collision resolution, and leaves model lines off.
 */
namespace Zalvalix.DataModel.Export.SceneExport
{
  /// <summary>
  /// A config made with new has every switch false and PdfFontSize at the enum's zero value until
  /// set; Default gives the usual settings.
  /// </summary>
  public class ExportConfig
  {
    private bool _exportModelLines;
    private bool _exportSceneLines;
    private bool _showCircumferenceLabels;
    private bool _showAreaLabels;
    private bool _showDistanceLabels;
    private bool _useLabelCollisionResolution;
    private string _jpgExportFooterText;
    private PdfFontSizes _pdfFontSize;
    private bool _labelCollisionResolution;

    public bool ExportModelLines
    {
      get => _exportModelLines;
      set => _exportModelLines = value;
    }

    public bool ExportSceneLines
    {
      get => _exportSceneLines;
      set => _exportSceneLines = value;
    }

    public bool ShowCircumferenceLabels
    {
      get => _showCircumferenceLabels;
      set => _showCircumferenceLabels = value;
    }

    public bool ShowAreaLabels
    {
      get => _showAreaLabels;
      set => _showAreaLabels = value;
    }

    public bool ShowDistanceLabels
    {
      get => _showDistanceLabels;
      set => _showDistanceLabels = value;
    }

    public bool UseLabelCollisionResolution
    {
      get => _useLabelCollisionResolution;
      set => _useLabelCollisionResolution = value;
    }

    public static ExportConfig Default => DefaultConfig();

    public PdfFontSizes PdfFontSize
    {
      get => _pdfFontSize;
      set => _pdfFontSize = value;
    }

    private static ExportConfig DefaultConfig()
    {
      return new ExportConfig
      {
        PdfFontSize = PdfFontSizes.Default,
        ExportSceneLines = true,
        ExportModelLines = false,
        ShowAreaLabels = true,
        ShowCircumferenceLabels = true,
        ShowDistanceLabels = true,
        UseLabelCollisionResolution = true
      };
    }
  }
}
