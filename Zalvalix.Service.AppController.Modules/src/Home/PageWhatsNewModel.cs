/*
 * A what's-new page that reuses the start-screen page model unchanged.
 */
namespace Zalvalix.Service.AppController.Modules.Home
{
    public class PageWhatsNewModel : PageStartScreenModel
    {
    }
}
