/*
 * Shows and edits a single wall opening. Three radio buttons pick the type, three text fields show
 * the localized width, height and distance to the ground, and two buttons finish or step back.
 * Taps go to the view model: a type tap sets OpeningType and calls Update, a field tap calls
 * MeasurementAction, and Done and Back dismiss the dialog and run their actions. The view model's
 * ValuesChanged and CloseDialog events come back to refresh or close the dialog on the UI thread.
 * Views are looked up and bound in OnViewCreatedHook and unbound in OnDetach.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.WallOpeningDialog
{
    /// <summary>
    /// Edits one wall opening: door, window or plain opening, and its width, height and distance to
    /// the ground, each asked for when tapped (typed or measured). Done keeps the opening, back
    /// undoes the step.
    /// </summary>
    public class WallOpeningDialog : CustomDialogFragment<WallOpeningDialogViewModel>
    {
        public const string Name = "dialog.wall_opening";
        private RadioButton _door;
        private RadioButton _window;
        private RadioButton _opening;
        private TextView _width;
        private TextView _height;
        private TextView _distanceFromGround;
        private Button _doneButton;
        private Button _backButton;

        public WallOpeningDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A tap outside does not dismiss the dialog; otherwise it could close without
            // DoneAction or BackAction being invoked.
            Dialog.SetCanceledOnTouchOutside(false);
            return inflater.Inflate(Resource.Layout.Dialog_WallOpening, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            _door = view.FindViewById<RadioButton>(Resource.Id.wall_opening_door);
            _window = view.FindViewById<RadioButton>(Resource.Id.wall_opening_window);
            _opening = view.FindViewById<RadioButton>(Resource.Id.wall_opening_opening);
            _door.Text = ViewModel.DoorLabel;
            _window.Text = ViewModel.WindowLabel;
            _opening.Text = ViewModel.WallOpeningLabel;
            _width = view.FindViewById<TextView>(Resource.Id.wall_opening_width);
            _height = view.FindViewById<TextView>(Resource.Id.wall_opening_height);
            _distanceFromGround = view.FindViewById<TextView>(Resource.Id.wall_opening_dist_ground);
            _doneButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _backButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _doneButton.Text = AppContext.TextLocalization.GetLocalizedText("sketch.line.property.done");
            _backButton.Text = AppContext.TextLocalization.GetLocalizedText("sketch.line.property.back");

            // Values are written before the handlers are attached; setting Checked from code does
            // not raise Click, so this first fill does not feed back into the view model.
            ShowValues();
            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();
            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // The hardware back key takes the same path as the Back button: dismiss, then
            // BackAction.
            OnBackClicked(this, EventArgs.Empty);
        }

        private void ShowValues()
        {
            // For each of the three types exactly one button ends up checked; a type outside these
            // three leaves all three unchecked.
            _door.Checked = ViewModel.OpeningType == WallOpeningType.Door;
            _window.Checked = ViewModel.OpeningType == WallOpeningType.Window;
            _opening.Checked = ViewModel.OpeningType == WallOpeningType.WallOpening;
            _width.Text = ViewModel.LocalizedWidth;
            _height.Text = ViewModel.LocalizedHeight;
            _distanceFromGround.Text = ViewModel.LocalizedDistanceFromGround;
        }

        private void OnValuesChanged(object sender, EventArgs e)
        {
            // Activity is null once the fragment is detached, and then the refresh is skipped;
            // otherwise ShowValues runs on the UI thread whatever thread raised the event.
            Activity?.RunOnUiThread(ShowValues);
        }

        private void OnTypeClicked(object sender, EventArgs e)
        {
            // Any sender that is neither the door nor the window button counts as a plain opening;
            // only the three radio buttons are wired to this handler.
            ViewModel.OpeningType = sender == _door ? WallOpeningType.Door : sender == _window ? WallOpeningType.Window : WallOpeningType.WallOpening;
            ViewModel.Update();
        }

        /// <summary>
        /// Each field asks for its own measurement type; with no MeasurementAction set, the tap
        /// does nothing.
        /// </summary>
        private void OnWidthClicked(object sender, EventArgs e) => ViewModel.MeasurementAction?.Invoke(EMeasurementType.WallOpeningWidth);

        private void OnHeightClicked(object sender, EventArgs e) => ViewModel.MeasurementAction?.Invoke(EMeasurementType.WallOpeningHeight);

        private void OnDistanceFromGroundClicked(object sender, EventArgs e) => ViewModel.MeasurementAction?.Invoke(EMeasurementType.WallOpeningDistFromGround);

        private void OnDoneClicked(object sender, EventArgs e)
        {
            // The dialog is dismissed before the action runs; a null DoneAction still closes the
            // dialog.
            Dismiss();
            ViewModel.DoneAction?.Invoke();
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            Dismiss();
            ViewModel.BackAction?.Invoke();
        }

        private void OnCloseDialog(object sender, EventArgs e)
        {
            // Lets the view model close the dialog itself without DoneAction or BackAction; it
            // runs on the UI thread and is skipped once the fragment has no activity.
            Activity?.RunOnUiThread(Dismiss);
        }

        private void SetupBinding()
        {
            _door.Click += OnTypeClicked;
            _window.Click += OnTypeClicked;
            _opening.Click += OnTypeClicked;
            _width.Click += OnWidthClicked;
            _height.Click += OnHeightClicked;
            _distanceFromGround.Click += OnDistanceFromGroundClicked;
            _doneButton.Click += OnDoneClicked;
            _backButton.Click += OnBackClicked;
            ViewModel.ValuesChanged += OnValuesChanged;
            ViewModel.CloseDialog += OnCloseDialog;
        }

        private void ReleaseBinding()
        {
            // The views are looked up only in OnViewCreatedHook; if the fragment is detached
            // before that ran, the fields are null and there is nothing to unhook.
            if (_doneButton == null)
            {
                return;
            }

            _door.Click -= OnTypeClicked;
            _window.Click -= OnTypeClicked;
            _opening.Click -= OnTypeClicked;
            _width.Click -= OnWidthClicked;
            _height.Click -= OnHeightClicked;
            _distanceFromGround.Click -= OnDistanceFromGroundClicked;
            _doneButton.Click -= OnDoneClicked;
            _backButton.Click -= OnBackClicked;
            ViewModel.ValuesChanged -= OnValuesChanged;
            ViewModel.CloseDialog -= OnCloseDialog;
        }
    }
}
