/*
 * Android implementation of the shared page view model. Application-wide flags are read from and
 * written to the DistoApplication instance. Progress dialogs and toasts are shown on the current
 * active activity. Export visibility is worked out from ConfigData.IncludedExport flags, and
 * drawable ids are found by name through reflection. Log zipping is passed on to the application's
 * FileCompression. A generic subclass adds typed access to the page model.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System.Threading;
using Zalvatia.Framework.Logging;
using Resource = Zalvalix.Jarvis.App.Droid.Resource;

namespace Zalvalix.Jarvis.App.Droid.Base.ViewModels
{
    /// <summary>
    /// ViewModel base class for Page controls (e.g. DashboardOverview)
    /// </summary>
    public class PageViewModel : PageViewModelBase<IToolbarItemViewModelBase, ToolbarViewModel, ToolbarImageTextItemViewModel, ImageViewViewModel, LocalizedTextViewViewModelBase, ActiveToolbarViewModel, SketchLinePropertyViewModel>
    {
        #region Private Fields

        /// <summary>
        /// Marker text that GetFixedPath searches for; everything before its first occurrence is
        /// cut from a path.
        /// </summary>
        private const string ExportPathSeparator = "Alrinor Valleren";

        #endregion

        protected DistoApplication AppContext => (DistoApplication)Application.Context;


        /// <summary>
        /// Stored on the application object rather than on this instance, so every page view model
        /// sees the same value for as long as the application lives.
        /// </summary>
        public override bool ModuleOnboardingsAlreadyShown
        {
            get => AppContext.ModuleOnboardingsAlreadyShown;
            set => AppContext.ModuleOnboardingsAlreadyShown = value;
        }

        public override bool IsP2PStarted
        {
            get => AppContext.IsP2PStarted;
            set => AppContext.IsP2PStarted = value;
        }

        /// <summary>
        /// Pages that host a GL view override this to return true.
        /// </summary>
        public virtual bool ContainsGlView => false;

        /// <summary>
        /// The action runs on a new background thread while an indeterminate dialog blocks the
        /// active activity; the dialog is dismissed on the UI thread when the action ends.
        /// </summary>
        protected override void ShowProgressDialog(Action action, string message)
        {
            // The activity is captured once, so the dialog is dismissed on the same activity it
            // was shown on, even if another activity becomes active meanwhile.
            var activity = ((DistoApplication)Application.Context).ActiveActivity;
            ProgressDialog dialog = ProgressDialog.Show(activity, string.Empty, message, true);
            new Thread(() =>
            {
                // Exceptions from the action are logged and not rethrown, so the background thread
                // cannot crash the process and the finally block still dismisses the dialog.
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Logger.Error("Progress dialog action failed", ex);
                }
                finally
                {
                    // Dialogs may only be touched from the UI thread, so dismissal is posted there
                    // from the worker thread.
                    activity.RunOnUiThread(() => dialog.Dismiss());
                }

            }).Start();
        }

        protected override void ShowToast(string message, bool isExportToast = false, bool isLongToast = false)
        {
            var activity = ((DistoApplication)Application.Context).ActiveActivity;
            // No toast is shown when there is no active activity or it is finishing, because a
            // toast needs a living activity context.
            if (activity == null || activity.IsFinishing)
                return;

            activity.RunOnUiThread(() =>
            {
                // Export toasts are always long, whatever isLongToast says; the other toasts are
                // long only when isLongToast is true.
                if (isExportToast)
                {
                    Toast.MakeText(activity, message, ToastLength.Long).Show();
                    return;
                }
                if (isLongToast)
                {
                    Toast.MakeText(activity, message, ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(activity, message, ToastLength.Short).Show();
                }
            });
        }

        /// <summary>
        /// Keeps the path from the first occurrence of ExportPathSeparator onward. For example,
        /// "/storage/emulated/0/" followed by the marker and "/a.pdf" becomes the marker plus
        /// "/a.pdf". A path without the marker is returned unchanged.
        /// </summary>
        protected override string GetFixedPath(string fullPath)
        {
            var startPos = fullPath.IndexOf(ExportPathSeparator);

            if (startPos < 0)
                return fullPath;

            var fixedPath = fullPath.Substring(startPos);

            if (string.IsNullOrEmpty(fixedPath))
                return fullPath;

            return fixedPath;
        }

        protected bool IsExportVisible()
        {
            // True if any main export is enabled or any DXF or DWG variant is enabled. A key that
            // is missing from IncludedExport counts as false through GetValueOrDefault.
            return AreMainExportsVisible()

                    || ConfigData.IncludedExport.GetValueOrDefault("dxf2DExport")
                    || ConfigData.IncludedExport.GetValueOrDefault("dxf3DExport")
                    || ConfigData.IncludedExport.GetValueOrDefault("dxfRowExport")
                    || ConfigData.IncludedExport.GetValueOrDefault("dwg2DExport")
                    || ConfigData.IncludedExport.GetValueOrDefault("dwg3DExport")
                    || ConfigData.IncludedExport.GetValueOrDefault("dwgRowExport");
        }

        /// <summary>
        /// Each check widens the one below it: ArePDFExportsVisible covers the two PDF flags, this
        /// adds JPG, and IsExportVisible adds the DXF and DWG flags.
        /// </summary>
        protected bool AreMainExportsVisible()
        {
            return ArePDFExportsVisible()
                   || ConfigData.IncludedExport.GetValueOrDefault("jpgExport");
        }

        protected bool ArePDFExportsVisible()
        {
            return ConfigData.IncludedExport.GetValueOrDefault("pdfBasicExport") ||
                   ConfigData.IncludedExport.GetValueOrDefault("pdfProExport");
        }

        protected override ActiveToolbarViewModel CreateToolbarViewModel()
        {
            return new ActiveToolbarViewModel();
        }

        protected override SketchLinePropertyViewModel CreateSketchLineViewModel()
        {
            return new SketchLinePropertyViewModel();
        }

        protected void SimulateBackPress()
        {
            AppContext.ActiveActivity.OnBackPressed();
        }

        /// <summary>
        /// Looks up a static field of Resource.Drawable with exactly this name. An unknown name
        /// makes GetField return null, and the failure when reading it is caught, so the result
        /// stays 0 and a debug line is logged.
        /// </summary>
        protected override int GetImageId(string imageName)
        {
            var imageId = 0;
            try
            {
                imageId = (int)typeof(Resource.Drawable).GetField(imageName).GetValue(null);
            }
            catch
            {
                Logger.Debug("Cannot find image with image name: " + imageName);
            }
            return imageId;
        }

        /// <summary>
        /// Empty hook; subclasses override it to react once their view is ready.
        /// </summary>
        public virtual void HandleViewReady()
        {

        }

        protected override void CreateZipFile(object sender, ZipFileArgs args)
        {
            AppContext.FileCompression.CreateZipFileWithPass(args.LogFiles, args.LogFolder, args.Password);
        }

        /// <summary>
        /// Returns "" when there is no billing service or it has no receipt id. Otherwise the
        /// stored previous receipt id is returned only when the current id is "" and the previous
        /// one is not "". In every other case, including a non-empty current id, the result is
        /// null.
        /// </summary>
        public string GetReceiptId()
        {
            if (InAppBillingService == null || InAppBillingService.ReceiptId == null)
            {
                return "";
            }

            var receiptId = InAppBillingService.ReceiptId;
            // The shared preference "previous_receipt_id" is used first, and the service's
            // PreviousReceiptId is the fallback when that key is absent.
            var prevreceiptId = AppContext?.SharedPreferences?.GetString("previous_receipt_id", InAppBillingService.PreviousReceiptId);
            if (receiptId == "" && prevreceiptId != "")
            {
                return prevreceiptId;
            }

            return null;
        }

        public PageViewModel()
            : base()
        { }
    }

    /// <summary>
    /// ViewModel base class for Page control with a certain model
    /// </summary>
    public class PageViewModel<TModel> : PageViewModel
        where TModel : IPageModel
    {
        /// <summary>
        /// Getter for corresponding Page Model
        /// </summary>
        public TModel Model => (TModel)PageModel;


        /// <summary>
        /// Has the same name and signature as the base method, so it hides it. Calls made through a
        /// PageViewModel&lt;TModel&gt; reference run this version, which has no early return for a
        /// missing service or receipt id. Calls made through a plain PageViewModel reference still
        /// reach the base method.
        /// </summary>
        public string GetReceiptId()
        {
            var receiptId = InAppBillingService.ReceiptId;
            var prevreceiptId = AppContext?.SharedPreferences?.GetString("previous_receipt_id", InAppBillingService.PreviousReceiptId);
            if (receiptId == "" && prevreceiptId != "")
            {
                return prevreceiptId;
            }


            return null;

        }
    }
}
