namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// A page model whose sketch can be exported from the export menu.
    /// </summary>
    public interface IExportPageModel
    {
        bool IsSketchEmpty { get; }

        void Export(ExportType type);

        void NotifyLocalizedUserInfo(string textId);

        void UpdateSketchWithCurrentController();
    }
}
