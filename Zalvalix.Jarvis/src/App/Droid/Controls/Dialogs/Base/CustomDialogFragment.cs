using System;
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base
{
    /// <summary>
    /// Dialog fragment base of the app: the back key goes to HandleBackPressed instead of the
    /// platform's cancel.
    /// </summary>
    public abstract class CustomDialogFragment : DialogFragment
    {
        protected DistoApplication AppContext => (DistoApplication)Application.Context;

        /// <summary>
        /// Creates the dialog and hands it its view model; the dialog registers the view model in
        /// the application under the tag it is shown with, so IsDialogVisible(tag) holds while it is up.
        /// </summary>
        public static TDialog NewInstance<TDialog, TViewModel>(TViewModel viewModel)
            where TDialog : CustomDialogFragment<TViewModel>, new()
            where TViewModel : DialogViewModel
        {
            var dialog = new TDialog();
            dialog.SetViewModel(viewModel);
            return dialog;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.KeyPress += OnDialogKeyPress;
            return dialog;
        }

        private void OnDialogKeyPress(object sender, DialogKeyEventArgs e)
        {
            if (e.KeyCode != Keycode.Back)
            {
                e.Handled = false;
                return;
            }

            // Down and up both reach here; the press is handled once, on the down event.
            e.Handled = true;
            if (e.Event == null || e.Event.Action == KeyEventActions.Down)
            {
                HandleBackPressed();
            }
        }

        /// <summary>
        /// Back closes the dialog unless a dialog says otherwise.
        /// </summary>
        protected virtual void HandleBackPressed()
        {
            Dismiss();
        }
    }

    /// <summary>
    /// Dialog fragment bound to a dialog view model. The view model is kept in the application's
    /// DialogViewModels under the dialog's tag (or its name) from OnCreate until the dialog is
    /// destroyed, so a dialog recreated after rotation finds it again and others can close it
    /// through DismissDialog.
    /// </summary>
    public abstract class CustomDialogFragment<TViewModel> : CustomDialogFragment
        where TViewModel : DialogViewModel
    {
        private readonly string _name;
        private TViewModel _viewModel;

        protected CustomDialogFragment(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The key the view model is registered under: the tag when shown with one, else the name.
        /// </summary>
        protected string DialogKey => string.IsNullOrEmpty(Tag) ? _name : Tag;

        protected TViewModel ViewModel
        {
            get
            {
                if (_viewModel == null && !_isViewModelCleared && DialogKey != null
                    && AppContext.DialogViewModels.TryGetValue(DialogKey, out var viewModel))
                {
                    _viewModel = viewModel as TViewModel;
                }

                return _viewModel;
            }
            set
            {
                // A view model cleared here stays cleared: the registered one is not fetched again.
                _viewModel = value;
                _isViewModelCleared = value == null;
            }
        }

        private bool _isViewModelCleared;

        internal void SetViewModel(TViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }

            AppContext.DialogViewModels[DialogKey] = viewModel;

            if (viewModel.DialogType != EDialogType.Popup)
            {
                SetStyle((int)DialogFragmentStyle.NoTitle, Android.Resource.Style.Theme);
            }

            if (viewModel.LockedOrientation != DeviceOrientation.Unknown && Activity != null)
            {
                Activity.RequestedOrientation = viewModel.LockedOrientation.ConvertOrientation();
            }

            viewModel.DismissDialogEvent += OnDismissDialogRequested;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A dialog restored without its view model (the app was restarted) has nothing to show.
            if (ViewModel == null)
            {
                Dismiss();
                return;
            }

            OnViewCreatedHook(view, savedInstanceState);
        }

        protected virtual void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();

            if (ViewModel?.DialogType == EDialogType.FullScreen)
            {
                Dialog?.Window?.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
            else if (ViewModel?.DialogType == EDialogType.FullScreenWidthPadding)
            {
                Dialog?.Window?.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            }
        }

        public override void OnDestroy()
        {
            var viewModel = _viewModel;
            if (viewModel != null)
            {
                viewModel.DismissDialogEvent -= OnDismissDialogRequested;

                // On rotation the dialog comes back and keeps its entry; otherwise it is gone.
                bool recreating = Activity != null && Activity.IsChangingConfigurations;
                if (!recreating && AppContext.DialogViewModels.TryGetValue(DialogKey, out var registered)
                    && ReferenceEquals(registered, viewModel))
                {
                    AppContext.DialogViewModels.Remove(DialogKey);
                }
            }

            base.OnDestroy();
        }

        private void OnDismissDialogRequested(object sender, EventArgs e)
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(DismissAllowingStateLoss);
            }
            else
            {
                DismissAllowingStateLoss();
            }
        }
    }
}
