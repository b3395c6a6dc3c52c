/*
 * Provides the shared page logic for smart-room sketch measurement. It turns the page model's
 * events into dialog view models, which it hands to the view through its own events. The
 * measurement dialog is either resolved lazily from AppContext.DialogViewModels under a fixed key
 * or built by CreateSmartRoomDialogViewModel with finish, cancel and remove callbacks.
 * SetupBinding subscribes to the model's measurement, IMU, orientation-warning and
 * closing-distance events, and ReleaseBinding detaches them. Warning handlers hide the measurement
 * dialog, raise an info or yes/no dialog and play the error sound. Finishing runs the model's Done
 * off the UI thread and activates the sketch page when it succeeds.
 */
using System;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.Imu;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    public abstract class PageSketchSmartRoomViewModelBase<TPageModel> : PageViewModel<TPageModel>
        where TPageModel : PageSketchSmartRoomModel
    {
        /// <summary>
        /// Cached measurement dialog, set either by the lazy lookup in SmartRoomDialogViewModel or
        /// by CreateSmartRoomDialogViewModel, which overwrites it.
        /// </summary>
        private SmartRoomDialogViewModel _dialogViewModel;

        public event EventHandler<YesNoDialogViewModel> ShowYesNoDialog;
        public event EventHandler<MessageDialogViewModel> ShowInfoDialog;
        public event EventHandler<SmartRoomDialogViewModel> ReopenMeasurementDialog;

        public PageSketchSmartRoomViewModelBase()
        {
            // Calls the subclass override before the subclass constructor body has run, so
            // overrides must not depend on state that constructor sets.
            SetupToolbar();
        }

        public SmartRoomDialogViewModel SmartRoomDialogViewModel
        {
            get
            {
                // Once a dialog is cached it is returned without another lookup. If the registered
                // entry is missing or of another type, the field stays null and the lookup repeats
                // on the next access.
                if (_dialogViewModel == null && AppContext.DialogViewModels.ContainsKey(GetSmartRoomDialogType()))
                {
                    if (AppContext.DialogViewModels[GetSmartRoomDialogType()] is SmartRoomDialogViewModel dialogViewModel)
                    {
                        _dialogViewModel = dialogViewModel;
                    }
                }

                return _dialogViewModel;
            }
        }

        public override bool ContainsGlView => true;

        protected abstract void SetupToolbar();

        public abstract void CancelAction();

        public virtual void RemoveAction(ImuSketchMeasurement measurement)
        {
            Model.RemoveLastMeasurement();
        }

        protected abstract void ActivatePageSketch();

        public SmartRoomDialogViewModel CreateSmartRoomDialogViewModel()
        {
            // The finish, cancel and remove callbacks are bound here, so FinishAction can rely on
            // _dialogViewModel being this instance.
            _dialogViewModel = new SmartRoomDialogViewModel(
                "sketch.smart_room.measure_dialog.cancel", "sketch.smart_room.measure_dialog.finish", Model.GetDialogModel(),
                FinishAction, CancelAction, RemoveAction);
            _dialogViewModel.Visibility = VisibilityStates.Visible;
            return _dialogViewModel;
        }

        private void FinishAction()
        {
            // Hides the dialog before the model computation starts, so it is not left showing
            // while Done runs on the background task.
            _dialogViewModel.Visibility = VisibilityStates.Collapsed;
            // Done may be slow, so it runs on a background task, and FinishSync catches its
            // failures there rather than on the caller's thread.
            Task.Factory.StartNew(FinishSync);
        }

        private void FinishSync()
        {
            try
            {
                if (Model.Done())
                {
                    ActivatePageSketch();
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to complete SmartRoom computation!", e);
                // When the computation throws, the model is told to continue, so the user can keep
                // measuring instead of being left in a half-finished state.
                Model.Continue();
            }
        }


        private void OnMeasurementsChanged(object sender, EventArgs e)
        {
            // Null-conditional because no dialog may exist yet when the model reports a change.
            SmartRoomDialogViewModel?.UpdateMeasurementData();
        }


        private void OnShowDisplayOrientationWarning(object sender, EventArgs e)
        {
            // The measurement dialog is collapsed so that the warning dialog raised below is the
            // one visible.
            SmartRoomDialogViewModel.Visibility = VisibilityStates.Collapsed;

            MessageDialogViewModel messageDialogViewModel = new MessageDialogViewModel(
                "sketch.smart_room.orientation_warning_dialog.title",
                "sketch.smart_room.orientation_warning_dialog.description",
                "sketch.smart_room.orientation_warning_dialog.ok",
                ActionContinueSmartRoomAftreWarning
            );
            NotifyInfoDialog(messageDialogViewModel);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        private void ActionContinueSmartRoomAftreWarning()
        {
            // The OK callback of the orientation warning finishes the model directly. Unlike
            // FinishSync, it runs on the caller's thread without a catch, and it opens the sketch
            // page only when Finish returns true.
            if (Model.Finish())
            {
                ActivatePageSketch();
            }
        }

        private void NotifyShowDialog(YesNoDialogViewModel vm)
        {
            ShowYesNoDialog?.Invoke(this, vm);
        }

        private void NotifyInfoDialog(MessageDialogViewModel vm)
        {
            ShowInfoDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Reference to the warning dialog which is displayed after the smart measurement was canceled.
        /// This functionality is deprecated since the "with room height" measurement was introduced.
        /// </summary>
        [Obsolete]
        private void ActionDoNotAddRoomHeight()
        {
            if (Model.Finish(false))
            {
                ActivatePageSketch();
            }
        }

        /// <summary>
        /// Reference to the warning dialog which is displayed after the smart measurement was canceled.
        /// This functionality is deprecated since the "with room height" measurement was introduced.
        /// </summary>
        [Obsolete]
        private void ActionAddRoomHeight()
        {
            if (Model.Finish(true))
            {
                ActivatePageSketch();
            }
        }

        public override void SetupBinding()
        {
            base.SetupBinding();
            Model.MeasurementsChanged += OnMeasurementsChanged;
            Model.ShowDisplayOrientationWarning += OnShowDisplayOrientationWarning;
            Model.ShowBigClosingDistance += OnShowBigClosingDistance;
            Model.ImuDataChanged += OnImuDataChanged;
        }

        public override void ReleaseBinding()
        {
            // Detaches the same four handlers that SetupBinding attaches, before the base release,
            // mirroring the subscribe order.
            Model.MeasurementsChanged -= OnMeasurementsChanged;
            Model.ShowDisplayOrientationWarning -= OnShowDisplayOrientationWarning;
            Model.ShowBigClosingDistance -= OnShowBigClosingDistance;
            Model.ImuDataChanged -= OnImuDataChanged;
            base.ReleaseBinding();
        }

        private void OnShowBigClosingDistance(object sender, EventArgs eventArgs)
        {
            SmartRoomDialogViewModel.Visibility = VisibilityStates.Collapsed;
            YesNoDialogViewModel dialogViewModel = new YesNoDialogViewModel(
                ActionCancelAfterClosingLineWarning,
                ActionDoneAfterClosingLineWarning,
                "sketch.smart_room.big_closing_distance_dialog.title",
                "sketch.smart_room.big_closing_distance_dialog.description",
                "sketch.smart_room.big_closing_distance_dialog.cancel",
                "sketch.smart_room.big_closing_distance_dialog.finish"
            );

            NotifyShowDialog(dialogViewModel);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        private void ActionDoneAfterClosingLineWarning()
        {
            // The "finish" button of the closing-distance warning accepts the gap. The sketch page
            // opens only if the model reports success.
            if (Model.DoneAfterCloseDistanceWarning())
            {
                ActivatePageSketch();
            }
        }

        private void ActionCancelAfterClosingLineWarning()
        {
            // The "cancel" button of the closing-distance warning undoes the collapse done in
            // OnShowBigClosingDistance and raises ReopenMeasurementDialog, so the view shows the
            // same dialog instance again.
            _dialogViewModel.Visibility = VisibilityStates.Visible;
            ReopenMeasurementDialog?.Invoke(this, _dialogViewModel);
        }

        private void OnImuDataChanged(object sender, EventArgs e)
        {
            SmartRoomDialogViewModel?.UpdateImuDate();
        }

        private string GetSmartRoomDialogType()
        {
            // The same key is used for both the ContainsKey check and the indexer in the
            // SmartRoomDialogViewModel getter.
            return "sketch.smart_room_dialog";
        }
    }
}
