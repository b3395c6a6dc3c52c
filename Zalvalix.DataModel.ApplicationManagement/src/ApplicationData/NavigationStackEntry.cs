/*
 * Immutable pair of a module model and one of its page models, recorded as one step in
 * NavigationStack.
 */
namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class NavigationStackEntry
    {
        private readonly ModuleModel _module;
        private readonly PageModel _page;

        public PageModel Page
        {
            get
            {
                return _page;
            }
        }

        public ModuleModel Module
        {
            get
            {
                return _module;
            }
        }

        public NavigationStackEntry(ModuleModel module, PageModel page)
        {
            _module = module;
            _page = page;
        }
    }
}
