/*
 * Declares a page model that adds no members to PageModel.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.Help
{
    public class PageHelpOverviewModel : PageModel
    {
        public PageHelpOverviewModel() : base()
        {
        }
    }
}
