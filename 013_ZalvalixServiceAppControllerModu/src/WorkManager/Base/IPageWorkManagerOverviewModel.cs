namespace Zalvalix.Service.AppController.Modules.WorkManager.Base
{
    public interface IPageWorkManagerOverviewModel
    {
    }
}
