/*
 * A tiles page for this module with no members of its own.
 */
namespace Zalvalix.Service.AppController.Modules.Home
{
    public class PageP2PTilesModel : PageTilesModel
    {
    }
}
