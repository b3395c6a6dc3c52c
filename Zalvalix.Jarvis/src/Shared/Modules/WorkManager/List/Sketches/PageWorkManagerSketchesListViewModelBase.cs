/*
 * Runs a portrait-only work-manager list of plans. It differs from the sketch-on-photo list in two
 * ways: it keeps the base button setup and redirects only the new-sketch button, and it has a
 * fixed localized title. Toolbar choice on SetModel, reset on destroy and name-filtered tiles work
 * as in that list.
 */
using System;
using System.Collections.Generic;
using AndroidX.ViewPager.Widget;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Sketches
{
    public class PageWorkManagerSketchesListViewModelBase : PageWorkManagerListViewModelBase<PageJarvisWorkManagerSketchesListModel>
    {
        public PageWorkManagerSketchesListViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// This page lists plans, whichever list type the shared context holds while it loads.
        /// </summary>
        public override string Title => TextLocalization.GetLocalizedText("jarvis.work_manager.plans");

        /// <summary>
        /// The toolbar is chosen after base.SetModel, from the new model's IsInSelectionMode.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            if (Model.IsInSelectionMode)
            {
                ShowSelectionModeToolbar();
                return;
            }

            ShowDefaultToolbar();
        }

        /// <summary>
        /// base.SetupButtons runs first so _btnNewSketch exists before its Action is replaced.
        /// Tapping it opens the new-sketch tiles page with empty args.
        /// </summary>
        protected override void SetupButtons()
        {
            base.SetupButtons();
            _btnNewSketch.Action = (sender) =>
            {
                AppContext.TryActivatePage(typeof(PageNewSketchTilesModel), ActivationArgs.Empty, false);
            };
        }

        /// <summary>
        /// Clears selection mode and restores the default toolbar before base teardown.
        /// </summary>
        public override void OnDestroy()
        {
            IsInSelectionMode = false;
            ShowDefaultToolbar();
            base.OnDestroy();
        }

        /// <summary>
        /// An item whose Name is null or empty gets no tile and only logs a warning.
        /// </summary>
        protected override void UpdateTile(WorkManagerListItem listItem)
        {
            if (!string.IsNullOrEmpty(listItem.Name))
            {
                CheckAndAddDocumentTile(listItem);
            }
            else
            {
                Logger.Warn(@"ZalvalixItem does not have file name in meta data.");
            }
        }

        /// <summary>
        /// Shows a toast, and doneAction is never called.
        /// </summary>
        protected override void GetProjectNameDialog(Action<EditTextViewModelBase> doneAction)
        {
            ShowLocalizedToast(@"not_implemented_yet");
        }
    }
}
