/*
 * Shows a list of smart room capture measurements inside a dialog that cannot be dismissed by an
 * outside touch and that keeps the screen on. ImuMeasurementListAdapter reads
 * SmartRoomDialogViewModel.Measurements live and wraps each entry in an ImuDialogItemViewModel
 * when it binds a row, and the view holder offers removal only on the last row. The dialog
 * subscribes to the view model's change events after building its views, posts every update to the
 * UI thread, and unsubscribes in OnDetach. OnDetach also clears the screen flag set in OnCreate. A
 * back press asks for confirmation before cancelling.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.SmartRoomDialog
{
    public class ImuMeasurementItemViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView _textView;
        private readonly ImageView _trashImageView;
        /// <summary>
        /// Replaced on every bind, so the trash click always removes the entry this holder
        /// currently shows; before the first bind it is null and the click does nothing.
        /// </summary>
        private ImuDialogItemViewModel _viewModel;

        public ImuMeasurementItemViewHolder(View itemView) : base(itemView)
        {
            _textView = itemView.FindViewById<TextView>(Resource.Id.MeasurementText);
            _trashImageView = itemView.FindViewById<ImageView>(Resource.Id.TrashImageView);
            _trashImageView.Click += (object sender, EventArgs args) =>
            {
                if (_viewModel != null)
                {
                    _viewModel.Remove();
                }
            };
        }

        internal void SetViewModel(int position, ImuDialogItemViewModel viewModel, int itemCount)
        {
            _viewModel = viewModel;
            _textView.Text = viewModel.GetLocalizedMeasurement(position);
            // Only the last row can show the trash icon. With 4 items, position 3 shows it when
            // CanBeDeleted is true, and positions 0 to 2 get Invisible, which keeps the icon's
            // space in the row.
            if (_viewModel.CanBeDeleted && position == itemCount - 1)
            {
                _trashImageView.Visibility = ViewStates.Visible;
            }
            else
            {
                _trashImageView.Visibility = ViewStates.Invisible;
            }
        }
    }

    public class ImuMeasurementListAdapter : RecyclerView.Adapter
    {
        private readonly SmartRoomDialogViewModel _viewModel;

        public ImuMeasurementListAdapter(SmartRoomDialogViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is ImuMeasurementItemViewHolder viewHolder)
            {
                // A new item view model is built on each bind around the measurement at this
                // position and the shared RemoveAction, so the adapter caches nothing per row.
                var viewModel = new ImuDialogItemViewModel(_viewModel.Measurements[position], _viewModel.RemoveAction);
                viewHolder.SetViewModel(position, viewModel, ItemCount);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ImuMeasurementItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SmartRoomDialogListItem, parent, shouldAttachToParent: false));
        }

        /// <summary>
        /// Reads the view model's list on every call, so a change appears only after
        /// NotifyDataSetChanged, which UpdateMeasurements issues.
        /// </summary>
        public override int ItemCount => _viewModel.Measurements.Count;
    }

    public class SmartRoomDialog : CustomDialogFragment<SmartRoomDialogViewModel>
    {
        public const string Name = "sketch.smart_room_dialog";
        RecyclerView _recyclerView;
        ImuMeasurementListAdapter _adapter;
        Button _cancel;
        Button _finish;
        Button _dist;
        TextView _tvImuData;

        /// <summary>
        /// Both flags control optional views, which keep their layout state unless the flag is true
        /// when the view is created.
        /// </summary>
        bool _shouldShowImuData;
        bool _shouldHaveDistButton;

        private bool _enabledFinishBtn;
        /// <summary>
        /// Mirrors the finish button's enabled state and is updated only when
        /// FinishAccessibillityChanged fires; the initial value set in OnViewCreatedHook is not
        /// copied into it.
        /// </summary>
        public bool EnabledFinishBtn { get => _enabledFinishBtn; set => _enabledFinishBtn = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartRoomDialog"/> class.
        /// </summary>
        public SmartRoomDialog()
            : base(Name)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The keep-screen-on flag is set on the hosting activity's window, not on the
            // dialog's, and OnDetach clears it again.
            Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }
        /// <inheritdoc />
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touches outside the dialog do not close it, so the capture ends only through the
            // buttons or a confirmed back press.
            this.Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.SmartRoomDialogLayout, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(Activity);
            _adapter = new ImuMeasurementListAdapter(ViewModel);
            var horizontalDividerItemDecoration = new ZalvalixDividerItemDecoration(ContextCompat.GetDrawable(Activity, Resource.Drawable.SimpleLineColorBackground));

            _tvImuData = view.FindViewById<TextView>(Resource.Id.tv_imu_data);
            if (_shouldShowImuData)
            {
                _tvImuData.Visibility = ViewStates.Visible;
                _tvImuData.Text = ViewModel.ImuData;
            }

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.ItemListView);
            _recyclerView.HasFixedSize = true;
            _recyclerView.SetLayoutManager(linearLayoutManager);
            _recyclerView.SetAdapter(_adapter);
            _recyclerView.AddItemDecoration(horizontalDividerItemDecoration);

            _cancel = view.FindViewById<Button>(Resource.Id.CancelButton);
            _cancel.Text = ViewModel.CancelText;

            _finish = view.FindViewById<Button>(Resource.Id.FinishMeasurementButton);
            _finish.Text = ViewModel.FinishText;
            _finish.Enabled = ViewModel.FinishAccessibility;

            _dist = view.FindViewById<Button>(Resource.Id.DistButton);
            if (_shouldHaveDistButton)
            {
                _dist.Visibility = ViewStates.Visible;
            }

            // Fills and scrolls the list once for measurements already present, then subscribes so
            // later changes refresh it; SetupBinding needs the buttons found above.
            UpdateMeasurements();
            SetupBinding();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (Activity is BaseActivity)
            {
                ((BaseActivity)Activity).SetFirebaseCurrentScreen("SmartRoom_CaptureProcess");
            }
        }

        protected override void HandleBackPressed()
        {
            // The tag checked here is the same one used for Show below, which keeps repeated back
            // presses from stacking confirmation dialogs.
            if (!AppContext.IsDialogVisible("dialog.yes_no"))
            {
                // The first callback does nothing and leaves the capture running; the second runs
                // CancelAction and closes this dialog too.
                var yesNoContext = new YesNoDialogViewModel(() => { }, () =>
                {
                    this.ViewModel.CancelAction();
                    Dismiss();
                }, "sketch.smart_room.confirm_cancel.title", "sketch.smart_room.confirm_cancel.description", "sketch.smart_room.confirm_cancel.cancel", "sketch.smart_room.confirm_cancel.confirm");
                var dialog = CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(yesNoContext);
                dialog.Show(this.FragmentManager, "dialog.yes_no");
            }
        }

        private void UpdateMeasurements()
        {
            if (ViewModel != null)
            {
                // Posted to the UI thread so the view model may raise its events from any thread;
                // when no activity is attached, the update is skipped.
                this.Activity?.RunOnUiThread(() =>
                {
                    // The whole set is rebound, not just the new row, because the trash icon must
                    // move to the new last position. With 3 measurements, the list then scrolls to
                    // index 2.
                    _adapter.NotifyDataSetChanged();
                    if (ViewModel.Measurements.Count > 0)
                    {
                        _recyclerView.SmoothScrollToPosition(ViewModel.Measurements.Count - 1);
                    }
                });
            }
        }

        private void OnFinishAccessibilityChanged(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                this.Activity?.RunOnUiThread(() =>
                {
                    _finish.Enabled = ViewModel.FinishAccessibility;
                    EnabledFinishBtn = _finish.Enabled;
                });
            }
        }
        private void OnCancelClicked(object sender, EventArgs e)
        {
            this.ViewModel.CancelAction();
            Dismiss();
        }
        private void OnDistClicked(object sender, EventArgs e)
        {
            // Unlike the cancel and finish actions, the dist action leaves the dialog open.
            this.ViewModel.DistAction();
        }
        private void OnFinishClicked(object sender, EventArgs e)
        {
            this.ViewModel.FinishAction();
            Dismiss();
        }

        private void OnMeasurementChanged(object sender, EventArgs e)
        {
            UpdateMeasurements();
        }
        private void OnImuDataChanged(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                Activity?.RunOnUiThread(() =>
                {
                    _tvImuData.Text = ViewModel.ImuData;
                });
            }
        }

        public override void OnDetach()
        {
            // Unsubscribes before the base detach so that no view model event reaches the views of
            // a detached fragment.
            this.ReleaseBinding();
            Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

            base.OnDetach();
        }

        private void SetupBinding()
        {
            if (ViewModel != null)
            {
                ViewModel.ImuDataChanged += OnImuDataChanged;
                ViewModel.MeasurementsChanged += OnMeasurementChanged;
                ViewModel.FinishAccessibillityChanged += OnFinishAccessibilityChanged;
                _finish.Click += this.OnFinishClicked;
                _dist.Click += this.OnDistClicked;
                _cancel.Click += this.OnCancelClicked;
            }
        }

        private void ReleaseBinding()
        {
            if (ViewModel != null)
            {
                ViewModel.ImuDataChanged -= OnImuDataChanged;
                ViewModel.MeasurementsChanged -= OnMeasurementChanged;
                ViewModel.FinishAccessibillityChanged -= OnFinishAccessibilityChanged;
                _finish.Click -= this.OnFinishClicked;
                _dist.Click -= this.OnDistClicked;
                _cancel.Click -= this.OnCancelClicked;

            }
        }
    }

}
