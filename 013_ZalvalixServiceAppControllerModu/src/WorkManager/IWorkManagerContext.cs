namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public interface IWorkManagerContext
    {
    }
}
