namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public interface ISketchDrawController
    {
    }
}
