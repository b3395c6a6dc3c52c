namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// The view model of a page that offers the export menu.
    /// </summary>
    public interface IExportPageViewModel
    {
        void RemoveGestures();

        void SendFirebaseEventWithLocationInApp(string eventId);
    }
}
