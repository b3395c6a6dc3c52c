/*
 * Android fragment for the smart room sketch page. It inflates its layout and, while resumed,
 * subscribes to view model events that ask it to show yes/no, message or smart room dialogs.
 * Dialogs are shown through the fragment manager under fixed tags, and AppContext checks by tag
 * whether one is already visible. Subclasses add work through DoOnResume and DoOnPause, which run
 * after binding is set up and before it is released.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.SmartRoomDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;

public class SketchSmartRoomFragment<TViewModel, TPageModel> : PageFragment<TViewModel>
    where TViewModel : PageSketchSmartRoomViewModel<TPageModel>
    where TPageModel : PageSketchSmartRoomModel
{
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_sketch_smart_room, container, false);
    }

    public virtual void DoOnResume()
    {
    }

    public void CreateSmartRoomDialog()
    {
        // The tag check keeps repeated calls from stacking a second smart room dialog on top of
        // one already showing.
        if (!AppContext.IsDialogVisible("sketch.smart_room_dialog"))
        {
            var dialog = CustomDialogFragment.NewInstance<SmartRoomDialog, SmartRoomDialogViewModel>(ViewModel.CreateSmartRoomDialogViewModel());
            dialog.Show(FragmentManager, "sketch.smart_room_dialog");
        }
    }

    public override void OnResume()
    {
        base.OnResume();
        // Subscribing here and unsubscribing in OnPause keeps events away from a fragment that is
        // not in the foreground, and avoids duplicate handlers across resume cycles.
        SetupBinding();
        DoOnResume();
    }

    public override void OnPause()
    {
        // DoOnPause runs while the handlers are still attached, mirroring DoOnResume, which runs
        // after they are attached.
        DoOnPause();
        ReleaseBinding();
        base.OnPause();
    }

    public virtual void DoOnPause()
    {
    }

    private void OnShowDialog(object sender, YesNoDialogViewModel vm)
    {
        // A new yes/no request replaces any yes/no dialog already shown, dismissing it through its
        // view model, so the newest question is the one on screen.
        if (AppContext.IsDialogVisible("dialog.yes_no"))
        {
            AppContext.GetDialogViewModel("dialog.yes_no").DismissDialog();
        }

        var dialog = CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(vm);
        dialog.Show(FragmentManager, "dialog.yes_no");
    }

    private void OnInfoDialog(object sender, MessageDialogViewModel vm)
    {
        // Unlike the yes/no case, a message request is dropped while a message dialog is already
        // showing.
        if (!AppContext.IsDialogVisible("dialog.message"))
        {
            var dialog = CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(vm);
            dialog.Show(FragmentManager, "dialog.message");
        }
    }

    private void SetupBinding()
    {
        if (ViewModel != null)
        {
            ViewModel.ShowYesNoDialog += OnShowDialog;
            ViewModel.ShowInfoDialog += OnInfoDialog;
            ViewModel.ReopenMeasurementDialog += OnReopenMeasurementDialog;
        }
    }

    private void ReleaseBinding()
    {
        if (ViewModel != null)
        {
            ViewModel.ShowYesNoDialog -= OnShowDialog;
            ViewModel.ShowInfoDialog -= OnInfoDialog;
            ViewModel.ReopenMeasurementDialog -= OnReopenMeasurementDialog;
        }
    }

    /// <summary>
    /// The dialog is shown with the view model carried by the event, without a visibility check,
    /// under the same tag that CreateSmartRoomDialog and EnabledToCalculateSmartRoom look up.
    /// </summary>
    private void OnReopenMeasurementDialog(object sender, SmartRoomDialogViewModel e)
    {
        var dialog = CustomDialogFragment.NewInstance<SmartRoomDialog, SmartRoomDialogViewModel>(e);
        dialog.Show(FragmentManager, "sketch.smart_room_dialog");
    }

    protected bool EnabledToCalculateSmartRoom()
    {
        // The dialog is looked up by the same tag it was shown under, so its Finish button state
        // can be read.
        var dialog = (SmartRoomDialog)FragmentManager?.FindFragmentByTag("sketch.smart_room_dialog");

        // Dialog is visible and Finish button is enabled.
        return AppContext.IsDialogVisible("sketch.smart_room_dialog") && dialog.EnabledFinishBtn;
    }
}
