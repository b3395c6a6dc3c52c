/*
 * Shows the smart room dialog and the meter prompts raised by the view model. DoOnResume attaches
 * seven handlers and then asks the view model to register its own events, set up its bindings and
 * run its initial logic. DoOnPause removes the same handlers and calls the view model's unregister
 * and release counterparts. A new yes/no prompt replaces any visible one. The IMU message is shown
 * only when no message dialog is visible. A meter connecting dismisses a visible yes/no dialog.
 */
using System;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;

/// <summary>
/// Smart room capture: opens the measurement dialog when the view model asks for it and tells the
/// user when the meter is missing, unsupported or lost.
/// </summary>
public class SmartRoomFragment : SketchSmartRoomFragment<PageSmartRoomViewModelBase, PageSmartRoomModel>
{
    public override void DoOnResume()
    {
        // With no view model nothing is subscribed, and DoOnPause makes the same check, so
        // attaching and detaching stay balanced.
        if (ViewModel == null)
        {
            return;
        }

        ViewModel.ShowSmartRoomDialogEvent += OnShowSmartRoomDialog;
        ViewModel.DeviceDisconnectedEvent += OnDeviceDisconnected;
        ViewModel.ImuDisconnectedEvent += OnImuDisconnected;
        ViewModel.DeviceNotConnectedEvent += OnDeviceNotConnected;
        ViewModel.NotSupportedSmartRoomEvent += OnNotSupported;
        ViewModel.DistocomConnectedEvent += OnDistocomConnected;
        ViewModel.RequestYesNoDialog += OnRequestYesNoDialog;
        // The fragment's handlers are attached before the view model registers its events and runs
        // DoInitialLogic, so an event raised synchronously during that logic already reaches this
        // fragment.
        ViewModel.RegisterSmartRoomEvents();
        ViewModel.SetupZalvalixBindings();
        ViewModel.DoInitialLogic();
    }

    public override void DoOnPause()
    {
        if (ViewModel == null)
        {
            return;
        }

        // This reverses DoOnResume handler for handler; a handler added there must be removed here
        // too.
        ViewModel.ShowSmartRoomDialogEvent -= OnShowSmartRoomDialog;
        ViewModel.DeviceDisconnectedEvent -= OnDeviceDisconnected;
        ViewModel.ImuDisconnectedEvent -= OnImuDisconnected;
        ViewModel.DeviceNotConnectedEvent -= OnDeviceNotConnected;
        ViewModel.NotSupportedSmartRoomEvent -= OnNotSupported;
        ViewModel.DistocomConnectedEvent -= OnDistocomConnected;
        ViewModel.RequestYesNoDialog -= OnRequestYesNoDialog;
        ViewModel.UnregisterSmartRoomEvents();
        ViewModel.ReleaseZalvalixBindings();
    }

    private void OnShowSmartRoomDialog(object sender, EventArgs e)
    {
        // CreateSmartRoomDialog is run on the UI thread because the request may come from
        // elsewhere.
        Activity?.RunOnUiThread(CreateSmartRoomDialog);
    }

    private void OnDeviceDisconnected(object sender, EventArgs e)
    {
        ShowYesNo(ViewModel.DisconnectYesNoVM);
    }

    private void OnImuDisconnected(object sender, EventArgs e)
    {
        Activity?.RunOnUiThread(() =>
        {
            // Unlike ShowYesNo, a message dialog that is already visible keeps its place, and this
            // request is dropped.
            if (!AppContext.IsDialogVisible(MessageDialog.Name))
            {
                CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(ViewModel.DisconnectMessageVM)
                    .Show(FragmentManager, MessageDialog.Name);
            }
        });
    }

    private void OnDeviceNotConnected(object sender, EventArgs e)
    {
        ShowYesNo(ViewModel.ConnectZalvalixDialogVM);
    }

    private void OnNotSupported(object sender, EventArgs e)
    {
        ShowYesNo(ViewModel.ZalvalixNotSupportSmartRoomVM);
    }

    private void OnRequestYesNoDialog(object sender, YesNoDialogViewModel vm)
    {
        ShowYesNo(vm);
    }

    private void OnDistocomConnected(object sender, EventArgs e)
    {
        // A meter that connects closes the connect prompt.
        if (AppContext.IsDialogVisible(YesNoDialog.Name))
        {
            // The check goes by dialog name only, so any visible yes/no dialog is dismissed,
            // whichever view model it shows.
            AppContext.GetDialogViewModel(YesNoDialog.Name).DismissDialog();
        }
    }

    private void ShowYesNo(YesNoDialogViewModel vm)
    {
        Activity?.RunOnUiThread(() =>
        {
            // The newest request wins. For example, a connect prompt that is showing when a
            // disconnect arrives is dismissed, and the disconnect prompt is shown under the same
            // tag.
            if (AppContext.IsDialogVisible(YesNoDialog.Name))
            {
                AppContext.GetDialogViewModel(YesNoDialog.Name).DismissDialog();
            }

            CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(vm)
                .Show(FragmentManager, YesNoDialog.Name);
        });
    }
}
