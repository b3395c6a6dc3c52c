/*
 * Mirrors the work manager context's recents list for an overview page and passes filter, refresh
 * and save requests straight on to that context. The page listens to the context's RecentsChanged
 * only between OnActivate and OnDeactivate. Each notification copies the context's Recents into a
 * fresh list and assigns it to Recents, and that assignment raises this model's own
 * RecentsChanged. UpdateRecents therefore returns nothing itself: the refreshed list reaches this
 * model only through that event chain, and only while the page is active.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerOverviewModel: PageModel, IPageWorkManagerOverviewModel
    {
        private readonly IWorkManagerContext _workManagerContext;
        /// <summary>
        /// Stays null until the first context notification after activation, so readers of Recents
        /// must allow for null.
        /// </summary>
        private IList<WorkManagerListItem> _recents;
        private readonly ILicensingService _licensingService;

        public event EventHandler<EventArgs> RecentsChanged;

        public PageWorkManagerOverviewModel(IWorkManagerContext wmContext, ILicensingService licensingService)
        {
            _workManagerContext = wmContext;
            _licensingService = licensingService;
        }

        /// <summary>
        ///     Gets the list of last used projects
        /// </summary>
        public IList<WorkManagerListItem> Recents
        {
            get { return _recents; }
            private set
            {
                _recents = value;
                NotifyListChanged();
            }
        }  

        /// <summary>
        ///     Returns the current user name
        /// </summary>
        public string CurrentUserName => _workManagerContext.CurrentUserName;

        /// <summary>
        /// A missing licensing service counts as licensed, so the feature is enabled when no
        /// service was injected.
        /// </summary>
        public bool IsSketchAndDocumentLicensed=> _licensingService?.CheckFeature(ELicenseFeature.SketchAndDocument) ?? true;

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _workManagerContext.RecentsChanged += OnRecentsChanged;

        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            // Unsubscribes before the base deactivation, so no recents update lands on a page that
            // is leaving.
            _workManagerContext.RecentsChanged -= OnRecentsChanged;
            base.OnDeactivate(newModule, newPage);
        }

        public void SetFilterForList(WorkManagerListType type)
        {
            // Sets the list type on the shared context, which every page using the same context
            // also sees.
            _workManagerContext.Type = type;
        }

        public void UpdateRecents()
        {
            // The refreshed items come back through OnRecentsChanged, not from this call.
            _workManagerContext.UpdateRecents();
        }

        private void NotifyListChanged()
        {
            RecentsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateRecentsList()
        {
            // A new list is built so the one already handed out through Recents does not change
            // when the context's collection later changes.
            var list = new List<WorkManagerListItem>();
            list.AddRange(_workManagerContext.Recents);
            Recents = list;
        }

        private void OnRecentsChanged(object sender, EventArgs e)
        {
            UpdateRecentsList();
        }

        public void SaveDistoFile(DistoFile file)
        {
            _workManagerContext.SaveDistoFile(file);
        }
    }
}
