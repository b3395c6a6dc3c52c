/*
 * Represents one application module as a set of page models keyed by page type, with one active
 * page and a page to restore on load. Activation runs the module's own OnActivate hook before
 * notifying each page. Deactivation notifies the pages first and runs the module's OnDeactivate
 * hook last. Subclasses override the virtual hooks and the GetPageFor methods, which pick pages
 * for new or kept data and throw in the base class. ActivePageChanged fires only from the
 * ActivePage setter or an explicit NotifyActivePageChanged call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvatia.Framework.Logging;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class ModuleModel
    {
        public event EventHandler ActivePageChanged;
        public event EventHandler ActivePageReloaded;

        protected readonly ILogger Logger;
        private DataContext _dataContext;

        private int _moduleIndex;
        private string _moduleId;
        /// <summary>
        /// May stay null until first read; the getter then falls back to the first page.
        /// </summary>
        private PageModel _activePage;
        private PageModel _lastActivePageToLoad;
        private Type _startPageType;
        private Dictionary<Type, PageModel> _pages;
        private readonly bool _isHomeScreenModule;
        private readonly ProgressContainerModel _progressContainerModel;

        public int ModuleIndex
        {
            get { return _moduleIndex; }
            set { _moduleIndex = value; }
        }

        public PageModel ActivePage
        {
            get
            {
                // Falls back to the first entry the dictionary enumerates. With no pages
                // registered, First throws InvalidOperationException.
                if (_activePage == null)
                {
                    _activePage = Pages.First().Value;
                }

                return _activePage;
            }
            set
            {
                // Compared by reference, so setting the same page again raises no event.
                if (_activePage != value)
                {
                    _activePage = value;
                    NotifyActivePageChanged();
                }
            }
        }

        public PageModel LastActivePageToLoad
        {
            get
            {
                // Copies the active page on first read and keeps it. Later changes to ActivePage
                // are not reflected unless SetLastActivePageToLoad is called.
                if (_lastActivePageToLoad == null)
                {
                    _lastActivePageToLoad = ActivePage;
                }

                return _lastActivePageToLoad;
            }
        }

        public string ModuleId
        {
            get { return _moduleId; }
            set { _moduleId = value; }
        }

        public Dictionary<Type, PageModel> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        public DataContext DataContext
        {
            get { return _dataContext; }
            set { _dataContext = value; }
        }

        public bool IsHomeScreenModule { get { return _isHomeScreenModule; } }

        public Type StartPageType
        {
            get { return _startPageType; }
            set { _startPageType = value; }
        }

        /// <summary>
        /// Shared placeholder with no pages; reading its ActivePage throws because its page
        /// dictionary is empty.
        /// </summary>
        public static readonly ModuleModel Empty = new ModuleModel(string.Empty, 0, false, new ProgressContainerModel());

        public ModuleModel(string name, int index, bool isHomeScreenModule, ProgressContainerModel containerModel)
        {
            _moduleId = name;
            _moduleIndex = index;
            _isHomeScreenModule = isHomeScreenModule;
            _progressContainerModel = containerModel;
            _pages = new Dictionary<Type, PageModel>();
            // Uses the runtime type, so subclasses log under their own names.
            Logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Unlike the ActivePage setter, this raises no ActivePageChanged event.
        /// </summary>
        public void SetActivePage(Type type)
        {
            _activePage = GetPage(type);
        }

        public void SetLastActivePageToLoad(Type type)
        {
            _lastActivePageToLoad = GetPage(type);
        }

        public PageModel GetPage(Type type)
        {
            try
            {
                return _pages[type];
            }
            catch (KeyNotFoundException)
            {
                // Rethrows with the missing type in the message. A null type is not caught here
                // and throws ArgumentNullException from the dictionary.
                throw new KeyNotFoundException("Could not find key of type: " + type);
            }
        }

        /// <summary>
        /// The base versions of both GetPageFor methods throw, so any module that is asked for
        /// these pages must override them.
        /// </summary>
        public virtual Type GetPageForNewData()
        {
            throw new InvalidOperationException();
        }

        public virtual Type GetPageForKeepingData()
        {
            throw new InvalidOperationException();
        }

        public virtual bool HasWorkData
        {
            get { return false; }
        }

        public ProgressContainerModel ProgressContainerModel
        {
            get { return _progressContainerModel; }
        }

        public void OnModuleActivate(ActivationArgs args)
        {
            Logger.Info("On module activate");
            OnActivate(args);
            foreach (PageModel page in Pages.Values)
            {
                page.OnModuleActivate();
            }
        }

        protected virtual void OnActivate(ActivationArgs args)
        {
        }

        public void OnModuleDeactivate()
        {
            foreach (PageModel page in Pages.Values)
            {
                page.OnModuleDeactivate();
            }
            OnDeactivate();
        }

        protected virtual void OnDeactivate()
        {
            Logger.Info("On module deactivate");
        }

        public void NotifyActivePageChanged()
        {
            if (ActivePageChanged != null)
            {
                ActivePageChanged(this, EventArgs.Empty);
            }
        }

        public void NotifyActivePageReloaded()
        {
            if (ActivePageReloaded != null)
            {
                ActivePageReloaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only logs; raising ActivePageReloaded is left to callers through
        /// NotifyActivePageReloaded.
        /// </summary>
        public virtual void OnReload(ActivationArgs args)
        {
            Logger.Info("On module reload");
        }
    }
}
