/*
 * Records what triggered an activation. ActivationArgs holds an ActivationSender, which pairs a
 * module with a page and stays null until SetSender builds one. Each type exposes a static Empty
 * instance.
 */
namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class ActivationArgs
    {
        /// <summary>
        /// This is null until SetSender runs, and that includes the shared ActivationArgs.Empty.
        /// </summary>
        private ActivationSender _sender;

        public ActivationSender Sender { get { return _sender; } }

        public void SetSender(ModuleModel module, PageModel page)
        {
            _sender = new ActivationSender(module, page);
        }

        public static readonly ActivationArgs Empty = new ActivationArgs();
    }

    public class ActivationSender
    {
        private readonly ModuleModel _module;
        private readonly PageModel _page;
        public ModuleModel Module { get { return _module; } }

        public PageModel Page { get { return _page; } }

        public ActivationSender(ModuleModel module, PageModel page)
        {
            _module = module;
            _page = page;
        }

        public static readonly ActivationSender Empty = new ActivationSender(ModuleModel.Empty, PageModel.Empty);
    }
}
