/*
 * Shared base fragment for the point-to-point sketch pages, generic over the page view model and
 * its P2P model. Subclasses inflate their layout, assign the button and toolbar fields and provide
 * SketchView, and this class runs the lifecycle around them. OnStart and OnStop resume and pause
 * the sketch view and keep the screen on, and OnResume starts background initialization and tracks
 * orientation. OnPause closes the P2P controller and saves to recents unless the activity is only
 * changing configuration. SetupBinding and ReleaseBinding pair view model events with handlers
 * that show, replace or dismiss dialogs by tag.
 */
using System;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Opengl;
using Android.Views;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using System.Threading.Tasks;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P
{
    public abstract class SketchP2PFragment<TViewModel, TModel> : PageFragment<TViewModel>
        where TViewModel : PageSketchP2PViewModelBase<TModel> where TModel: PageJarvisP2PModel
    {
        /// <summary>
        /// Subclasses assign these in OnViewCreated; the unusable width and height callbacks read
        /// BtnArea and BtnDist, so both must be set before the view model calls them.
        /// </summary>
        protected Controls.CustomViews.CustomActionButton.CustomActionButton BtnArea;
        
        protected Controls.CustomViews.CustomActionButton.CustomActionButton BtnDist;
        protected Controls.CustomViews.CustomActionButton.CustomActionButton BtnSecurePoint;
        
        protected SketchToolbarItem ItemSketch;
        protected SketchToolbarItem Item3D;

        protected abstract MultiCompositeView SketchView { get; }

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each concrete fragment
        /// type has its own locks, shared by all its instances; this one serializes replacing the
        /// yes/no dialog.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Serializes Init's background work, so overlapping resumes run the sketch start sequence
        /// one at a time.
        /// </summary>
        private static readonly object _initLockObject = new object();

        /// <summary>
        /// Width from the area button's left edge to the sketch view's right edge; for a view at x
        /// 0 with width 1080 and the button at x 960, the result is 120.
        /// </summary>
        protected virtual double GetUnuseableScreenWidth()
        {
            var actionButtonX = BtnArea.GetX();
            var sketchWidth = SketchView.Width;

            return SketchView.GetX() + sketchWidth - actionButtonX;
        }

        protected double GetUnuseableScreenHeight()
        {
            return BtnDist.Height;
        }
        
        public override void OnResume()
        {
            base.OnResume();
            // Init returns at once and does its work on a task, so the orientation check below can
            // run before the sketch has loaded.
            Init();
            
            Orientation orientation = Resources.Configuration.Orientation;
            // Zoom to fit is requested when the stored orientation differs from the current one,
            // such as a page left in portrait and reopened in landscape; the current value is then
            // stored for the next resume.
            if (ViewModel.Model.ViewArea.LastOrientation != (int)orientation)
            {
                ViewModel.Model.ViewArea.ZoomToFitRequired = true;
            }

            ViewModel.Model.ViewArea.LastOrientation = (int)orientation;
        }

        public override void OnPause()
        {
            // A configuration change such as rotation keeps the current mode; any other pause
            // returns the view model to base mode.
            if (Activity != null && !Activity.IsChangingConfigurations)
            {
                ViewModel.StartBaseMode();
            }

            // The flag is consumed once: when set, it is cleared and the controller is not closed
            // here; otherwise, outside a configuration change, the controller is finished and the
            // sketch is saved to recents before the base pause.
            if (ViewModel.Model.IsControllerClosedFromOnDeactivate) ViewModel.Model.IsControllerClosedFromOnDeactivate = false;
            else if (Activity != null && !Activity.IsChangingConfigurations)
            {
                ViewModel.Model.P2PController.Done(true);
                ViewModel.Model.SaveP2PSketchToRecents();
            }

            base.OnPause();
        }

        public override void OnStart()
        {
            base.OnStart();
            // The sketch view is resumed and paused with the fragment's start and stop, and the
            // keep-screen-on flag covers the same span; OnStop undoes both in reverse order.
            SketchView?.OnResume();
            Activity?.Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        public override void OnStop()
        {
            Activity?.Window?.ClearFlags(WindowManagerFlags.KeepScreenOn);
            SketchView?.OnPause();
            base.OnStop();
        }
        
        /// <summary>
        /// Each subscription has a matching removal in ReleaseBinding, and both return without
        /// doing anything when there is no view model; OnShowInfoDialog serves two events.
        /// </summary>
        protected override void SetupBinding()
        {
            if(ViewModel == null) return;
            ViewModel.RequestMessageDialog += OnMessageDialogRequested;
            ViewModel.RequestYesNoDialog += OnYesNoDialogRequested;
            ViewModel.DeviceDisconnectedEvent += OnDeviceDisconnected;
            ViewModel.DistButtonStateEvent += OnDistBtnStateChanged;
            ViewModel.DeviceNotConnectedEvent += DeviceNotSupportedDialog;
            ViewModel.DistocomConnectedEvent += OnDistocomConnected;
            ViewModel.BottomToolbarEnabledEvent += OnBottomToolbarEnabled;

            ViewModel.ShowStartRelocationDialog += OnShowMessageDialog;
            ViewModel.ShowRelocationFinishedDialog += OnShowInfoDialog;
            ViewModel.ShowSecureStationFinishedDialog += OnShowInfoDialog;
            ViewModel.ShowRelocationFinishedWithLowResultDialog += OnShowRelocationFinishedWithLowResultDialog;
        }

        protected override void ReleaseBinding()
        {
            if (ViewModel == null) return;
            ViewModel.RequestMessageDialog -= OnMessageDialogRequested;
            ViewModel.RequestYesNoDialog -= OnYesNoDialogRequested;
            ViewModel.DeviceDisconnectedEvent -= OnDeviceDisconnected;
            ViewModel.DistButtonStateEvent -= OnDistBtnStateChanged;
            ViewModel.DeviceNotConnectedEvent -= DeviceNotSupportedDialog;
            ViewModel.DistocomConnectedEvent -= OnDistocomConnected;
            ViewModel.BottomToolbarEnabledEvent -= OnBottomToolbarEnabled;
            
            ViewModel.ShowStartRelocationDialog -= OnShowMessageDialog;
            ViewModel.ShowRelocationFinishedDialog -= OnShowInfoDialog;
            ViewModel.ShowSecureStationFinishedDialog -= OnShowInfoDialog;
            ViewModel.ShowRelocationFinishedWithLowResultDialog -= OnShowRelocationFinishedWithLowResultDialog;
        }

        private void OnBottomToolbarEnabled(object sender, EventArgs e)
        {
            UpdateSketchAnd3DEnabled();
        }

        protected virtual void UpdateSketchAnd3DEnabled()
        {
            // Runs on the UI thread because the toolbar items are views; if the fragment has no
            // activity, the update is skipped.
            Activity?.RunOnUiThread(() =>
            {
                try
                {
                    // Both items are disabled while onboarding should be shown; any exception is
                    // logged and swallowed, which leaves the previous enabled state.
                    ItemSketch.Enabled = !ViewModel.ShouldShowOnboarding();
                    Item3D.Enabled = !ViewModel.ShouldShowOnboarding();
                }
                catch (Exception exception)
                {
                    Logger.Error("Something went wrong in UpdateSketchAnd3DEnabled - should not happen, state is not updated", exception);
                }
            });
        }
        
        private void OnYesNoDialogRequested(object sender, YesNoDialogViewModel e)
        {
            // Under the lock, the check, dismiss and show steps of two requests cannot interleave,
            // so a visible yes/no dialog is always dismissed before the new one is shown.
            lock(_lockObject)
            {
                if(AppContext.IsDialogVisible("dialog.yes_no"))
                {
                    AppContext.GetDialogViewModel("dialog.yes_no").DismissDialog();
                }
                CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(e)
                                    .Show(FragmentManager, "dialog.yes_no");
            }
        }

        private void OnMessageDialogRequested(object sender, EventArgs e)
        {
            // A message dialog already on screen wins, and the new request is dropped rather than
            // replacing it.
            if (AppContext.IsDialogVisible("sketch.p2p.message_dialog"))
            {
                return;
            }

            ShowMessageDialog(ViewModel.MessageDialogViewModel);
        }


        private void ShowConnectZalvalixMsg()
        {
            ShowNotSupportedDialog(ViewModel.ConnectDistoDialogVM);
            ViewModel.NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }


        private void ShowNotSupportedDialog(YesNoDialogViewModel notSupportedDialogVm)
        {
            // Visibility is checked by the view model's Name, but the fragment is tagged
            // "dialog.yes_no", the same tag that OnDistocomConnected and OnYesNoDialogRequested
            // dismiss.
            if (!AppContext.IsDialogVisible(notSupportedDialogVm.Name))
            {
                CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(notSupportedDialogVm)
                                    .Show(FragmentManager, "dialog.yes_no");
            }
        }

        private void OnDistocomConnected(object sender, EventArgs e)
        {
            if (AppContext.IsDialogVisible("dialog.yes_no"))
            {
                // Closes any yes/no dialog, including the connect prompt shown under this tag,
                // before the measurement starts.
                AppContext.GetDialogViewModel("dialog.yes_no").DismissDialog();
            }

            ViewModel.StartP2PMeasurement();
        }

        private void OnDistBtnStateChanged(object sender, bool hasConnectedDevice)
        {
            Activity?.RunOnUiThread(() =>
            {
                ToggleDistButtonImage(hasConnectedDevice);
            });
        }

        private void OnDeviceDisconnected(object sender, EventArgs e)
        {
            const string dialogName = "dialog.device_disconnected";
            // The check uses the general "dialog.message" tag, so any message dialog under that
            // tag blocks this one; the action handed to the new dialog calls GoToHome.
            if (!AppContext.IsDialogVisible("dialog.message"))
            {
                CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(new MessageDialogViewModel(
                                    dialogName,
                                    "dialog.connection_lost",
                                    "dialog.ok",
                                    ()=> ViewModel.GoToHome(),
                                    true))
                                    .Show(FragmentManager, "dialog.message");
            }
        }

        private void OnShowInfoDialog(object sender, InfoDialogViewModel viewModel)
        {
            // Relocation-finished and secure-station-finished dialogs both arrive here, and each
            // is deduplicated by its own name.
            var tag = viewModel.Name;
            if (!AppContext.IsDialogVisible(tag))
            {
                CustomDialogFragment.NewInstance<InfoDialog, InfoDialogViewModel>(viewModel)
                                    .Show(FragmentManager, tag);
            }
        }

        private void OnShowMessageDialog(object sender, MessageDialogViewModel viewModel)
        {
            var tag = viewModel.Name;
            if (!AppContext.IsDialogVisible(tag))
            {
                CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(viewModel)
                                    .Show(FragmentManager, tag);
            }
        }

        private void OnShowRelocationFinishedWithLowResultDialog(object sender, YesNoDialogViewModel viewModel)
        {
            const string tag = "RelocationLowDialog";
            if (!AppContext.IsDialogVisible(tag))
            {
                CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(viewModel)
                                    .Show(FragmentManager, tag);
            }
        }

        private void DeviceNotSupportedDialog(object sender, EventArgs e)
        {
            ShowConnectZalvalixMsg();
        }

        private void ToggleDistButtonImage(bool hasConnectedDevice)
        {
            // Chooses the connected or disconnected distance icon; when the fragment has no
            // context, the drawable passed on is null.
            int resourceId = hasConnectedDevice
                ? Resource.Mipmap.icon_sketch_measure_dist_connected
                : Resource.Mipmap.icon_sketch_measure_dist_disconnected;

            Drawable drawable = Context?.GetDrawable(resourceId);
            BtnDist.SetDrawable(drawable);
        }        

        private void Init()
        {
            // The work runs on a separate task, so the blocking WaitForSketchLoaded below does not
            // hold up the lifecycle call.
            Task.Factory.StartNew(() =>
            {
                lock (_initLockObject)
                {
                    ViewModel.Model.WaitForSketchLoaded();

                    // The screen name is the active module's activity name followed by "P2P";
                    // ActiveActivity must be a ModuleActivity or the cast throws.
                    SetFirebaseCurrentScreen(FirebaseUtil.GetActivityName(((ModuleActivity)ActiveActivity).ActiveModule) + "P2P");

                    // Only an initialized sketch gets StartP2P, then UpdateCamera, then the
                    // relocation check; otherwise a fatal error is logged and nothing starts.
                    if (ViewModel.Model.IsSketchInitialized)
                    {
                        ViewModel.StartP2P();
                        ViewModel.UpdateCamera();
                        ViewModel.CheckForRelocationDialog();
                    }
                    else
                    {
                        Logger.Fatal("Something went wrong! Sketch should be loaded");
                    }
                }
            });
        }
    }
}
