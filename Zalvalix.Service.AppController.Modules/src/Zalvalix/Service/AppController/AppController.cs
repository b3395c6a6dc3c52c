/*
 * Keeps track of which module and page are active, runs their lifecycle callbacks, keeps a
 * back-navigation stack and raises ModuleChanged when the module changes. Start picks the module
 * with the lowest ModuleIndex. After that, the public activation methods route into
 * ActivateModulePage, ActivatePage and SetNewActiveModule, which share one lock. Each of them
 * first stamps the page being left into the args as sender. Every activation method reads
 * ActiveModule, so Start must have run and found at least one module before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.AppController.Validators;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController
{
    public class AppController : IAppController
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AppController));
        /// <summary>
        /// Static, so activations on every AppController instance wait on the same lock, not just
        /// calls on one instance.
        /// </summary>
        private static readonly object ActivateLock = new object();
        private ModuleModel _activeModule;
        private readonly ModuleRegistry _moduleRegistry;
        private readonly DataContext _dataContext;
        private readonly NavigationStack _navigationStack;

        private bool _isRunning;

        public event EventHandler ModuleChanged;

        public ModuleRegistry Registry
        {
            get { return _moduleRegistry; }
        }

        public ModuleModel ActiveModule
        {
            get { return _activeModule; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
        }

        public DataContext DataContext
        {
            get { return _dataContext; }
        }

        public IList<NavigationStackEntry> NavigationStackEntries
        {
            get { return _navigationStack.Entries; }
        }

        public AppController()
        {
            _dataContext = new DataContext();
            // The DataContext property reads _dataContext, so it must be assigned on the line
            // above or the registry would get null.
            _moduleRegistry = new ModuleRegistry(DataContext);
            _navigationStack = new NavigationStack();
        }

        public void Start()
        {
            if (!_isRunning)
            {
                Logger.Info("Starting app controller");
                _isRunning = true;
                // Runs only on the transition from stopped to running. Calling Start again while
                // running does nothing. Stop clears the active module but leaves the navigation
                // stack as it is.
                EvaluateStartupModule();
            }
        }

        public void Stop()
        {
            if (_isRunning)
            {
                Logger.Info("Stoping module controller");
                _isRunning = false;
                _activeModule = null;
            }
        }

        public void ActivateModule(Type module, ActivationArgs args)
        {

            lock (ActivateLock)
            {
                AddSenderToActivationArgs(args);
                // Only the module type is compared. If the requested module is already active,
                // nothing happens. Otherwise the module is switched with a null page, so it keeps
                // whatever page it already had active.
                if (ActiveModule.GetType() != module)
                {
                    SetNewActiveModule(_moduleRegistry.Get(module), null, args, true);
                    NotifyModuleChanged();
                }
            }
        }

        public void ActivateModulePage(Type module, Type page, ActivationArgs args)
        {

            lock (ActivateLock)
            {
                AddSenderToActivationArgs(args);
                ActivateModulePage(module, page, args, true);
            }
        }

        /// <summary>
        /// Runs outside the lock. The module reloads before its page, and listeners are notified
        /// only after both reloads.
        /// </summary>
        public void ReloadModulePage(ActivationArgs args)
        {

            AddSenderToActivationArgs(args);
            ActiveModule.OnReload(args);
            ActiveModule.ActivePage.OnReload(args);
            ActiveModule.NotifyActivePageReloaded();
        }

        public void ActivatePageInTheSameModule(Type type, ActivationArgs args, bool addToStack = true)
        {

            lock (ActivateLock)
            {
                Logger.Info($"Activating page={type.Name}");
                AddSenderToActivationArgs(args);
                ActivatePage(type, args, addToStack);
            }
        }

        private void AddSenderToActivationArgs(ActivationArgs args)
        {
            // At startup there is no active module or page yet, so the args keep no sender.
            if (ActiveModule?.ActivePage != null)
            {
                args.SetSender(ActiveModule, ActiveModule.ActivePage);
            }
        }

        private void ActivateModulePage(Type module, Type page, ActivationArgs args, bool addToStack)
        {
            Logger.Info($"Activating module={module}, page={page}");
            // There are three cases. A different module switches modules and passes the page
            // along. The same module with a different page only changes the page. The same module
            // and the same page does nothing.
            if (ActiveModule.GetType() != module)
            {
                SetNewActiveModule(_moduleRegistry.Get(module), page, args, addToStack);
                NotifyModuleChanged();
            }
            else if (ActiveModule.ActivePage.GetType() != page)
            {
                ActivatePage(page, args, addToStack);
            }
        }

        private void ActivatePage(Type type, ActivationArgs args, bool addToStack)
        {
            // The old page is deactivated before the switch, with the current module type and the
            // target page type. The remembered last page is updated only when addToStack is true,
            // so NavigateBack does not overwrite it. The new page is activated and announced
            // before it is pushed.
            if (ActiveModule.ActivePage.GetType() != type)
            {
                ActiveModule.ActivePage.OnDeactivate(ActiveModule.GetType(), type);
                ActiveModule.SetActivePage(type);
                if (addToStack)
                {
                    ActiveModule.SetLastActivePageToLoad(type);
                }
                ActiveModule.ActivePage.OnActivate(args);
                ActiveModule.NotifyActivePageChanged();
                AddToStackIfNecessary(addToStack, args);
            }
        }

        private void AddToStackIfNecessary(bool addToStack, ActivationArgs args)
        {
            // The page that just became active decides whether it belongs on the back stack. The
            // entry is pushed after activation, so it records the page now showing.
            if (addToStack && _activeModule.ActivePage.ShouldAddToBackStack(args))
            {
                _navigationStack.Push(_activeModule, _activeModule.ActivePage);
            }
        }

        public void NavigateBack()
        {
            lock (ActivateLock)
            {
                var poped = _navigationStack.Pop();
                // Back navigation carries no caller arguments, only the sender added next.
                ActivationArgs args = ActivationArgs.Empty;
                AddSenderToActivationArgs(args);
                Logger.Info(
                    $"Navigating back from m={_activeModule.GetType()}, p={_activeModule.ActivePage.GetType()} to m={poped.Module.GetType()}, p={poped.Page.GetType()}");
                // addToStack is false, so returning to a page pushes no new entry and leaves the
                // module's remembered last page as it was.
                ActivateModulePage(poped.Module.GetType(), poped.Page.GetType(), args, false);
            }
        }

        public Type DetermineLastPageToLoad(Type moduleType)
        {
            ModuleModel module = GetModule(moduleType);
            // As a side effect, this makes the module's remembered last page its active page, and
            // then returns that page's type.
            module.SetActivePage(module.LastActivePageToLoad.GetType());
            return module.ActivePage.GetType();
        }

        private void SetNewActiveModule(ModuleModel value, Type page, ActivationArgs args, bool addToStack)
        {
            Logger.Info($"Activating module={value}, page={page}");
            if (_activeModule != null)
            {
                // The outgoing page learns the next module and page. The page may be null when the
                // new module keeps its current page.
                _activeModule.ActivePage.OnDeactivate(value.GetType(), page);
                _activeModule.OnModuleDeactivate();
            }
            _activeModule = value;
            // The value is null when the registry holds no modules. In that case nothing is
            // activated, but ModuleChanged is still raised by the caller.
            if (_activeModule != null)
            {
                _activeModule.OnModuleActivate(args);
                if (page != null)
                {
                    _activeModule.SetActivePage(page);
                }
                _activeModule.ActivePage.OnActivate(args);
                AddToStackIfNecessary(addToStack, args);
            }
        }

        private void EvaluateStartupModule()
        {
            IList<ModuleModel> modules = _moduleRegistry.GetAll();
            // OrderBy is stable, so modules with equal ModuleIndex keep their registry order.
            ModuleModel first = modules.OrderBy(p => p.ModuleIndex).FirstOrDefault();
            SetNewActiveModule(first, null, ActivationArgs.Empty, true);
            NotifyModuleChanged();
        }

        public IList<ModuleModel> GetAllModules()
        {
            return _moduleRegistry.GetAll();
        }

        public ModuleModel GetModule(Type type)
        {
            return _moduleRegistry.Get(type);
        }

        /// <summary>
        /// In landscape with more than three modules, the list is reordered so the first and second
        /// halves alternate. For six modules s0..s5 the result is s0,s3,s1,s4,s2,s5. With an odd
        /// count, the first module is placed in front and the rest are interleaved behind it. For
        /// five modules the result is s0,s1,s3,s2,s4. In portrait, modules stay in index order.
        /// </summary>
        public IList<ModuleModel> GetSortedModules(bool landscape, IList<ModuleModel> modules)
        {
            IList<ModuleModel> sortedList = modules.OrderBy(model => model.ModuleIndex).ToList();
            IList<ModuleModel> result = new List<ModuleModel>();
            if (sortedList.Count < 1)
            {
                return new List<ModuleModel>();
            }

            if (sortedList.Count > 0 && sortedList.Count <= 3)
            {
                return sortedList; // no need for reordering
            }

            if (landscape)
            {
                int shift = 0;
                if (sortedList.Count % 2 != 0)
                {
                    result.Insert(0, sortedList[0]);
                    sortedList.RemoveAt(0);
                    shift = 1;
                }
                int i = 1;
                // The starting offset is chosen so the first odd step reads index 0. With four
                // items: j=-1, and 4/2 + (-1) - 1 = 0.
                int j = (sortedList.Count / 2 - 1) * -1;
                for (int k = 1; k <= sortedList.Count; k++)
                {

                    if (k % 2 == 0)
                    {
                        // Even steps walk the second half starting at Count/2. Odd steps walk the
                        // first half starting at 0.
                        int indexOrigin = sortedList.Count / 2 + i - 1;
                        result.Insert(k - 1 + shift, sortedList[indexOrigin]);
                        i++;
                    }
                    else
                    {
                        int indexOrigin = sortedList.Count / 2 + j - 1;
                        result.Insert(k - 1 + shift, sortedList[indexOrigin]);
                        j++;
                    }
                }
            }
            else
            {
                result = sortedList;
            }
            return result;
        }

        public void ResetNavigationStack()
        {
            lock (ActivateLock)
            {
                // Removes every entry above index 0 from the top down. With zero or one entries
                // the loop body never runs.
                for (int i = _navigationStack.Entries.Count - 1; i >= 1; i--)
                {
                    _navigationStack.Entries.RemoveAt(i);
                }
            }
        }

        private void NotifyModuleChanged()
        {
            if (ModuleChanged != null)
            {
                ModuleChanged(this, EventArgs.Empty);
            }
        }
    }
}
