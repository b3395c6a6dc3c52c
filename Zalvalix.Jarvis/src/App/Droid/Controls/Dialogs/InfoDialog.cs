/*
 * Shows a modal info dialog with title, description, optional image and one optional button, all
 * read from InfoDialogViewModel when the view is created. The view model holds localization ids
 * and actions; the fragment reads its text and flags, wires the button click and the view model's
 * CloseDialog event in SetupBinding and removes both in OnDetach. The dialog closes through the
 * button or the back key when CanDismissDialog is true, or through InfoDialogViewModel.Close,
 * which raises CloseDialog. Each constructor fixes a different mix of action, image, substitution,
 * switch and back-press settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.DataModel.Localization;
using Color = Android.Graphics.Color;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs
{
    public class InfoDialog : CustomDialogFragment<InfoDialogViewModel>
    {
        public const string Name = "dialog.info";
        private Button _button;

        public InfoDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Tapping outside does not cancel the dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_Info, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            var descriptionTextView = view.FindViewById<TextView>(Resource.Id.TextViewDescription);
            descriptionTextView.Text = ViewModel.DescriptionText;
            var imageView = view.FindViewById<ImageView>(Resource.Id.ImageViewImage);
            // Only a positive resource id shows the image; constructors that pass no image leave
            // _imageId at 0, so the image view keeps its layout visibility.
            if (ViewModel.ImageResource > 0)
            {
                imageView.SetImageResource(ViewModel.ImageResource);
                imageView.Visibility = ViewStates.Visible;
            }

            _button = view.FindViewById<Button>(Resource.Id.ButtonOk);
            // Without a ButtonAction the button is made Invisible, which hides it but keeps its
            // space in the layout.
            if (ViewModel.ButtonAction != null)
            {
                _button.Text = ViewModel.ButtonText;
            }
            else
            {
                _button.Visibility = ViewStates.Invisible;
            }

            // Switches description and image to a transparent background, with white description
            // text.
            if (ViewModel.TransparentBackground)
            {
                descriptionTextView.SetBackgroundColor(Color.Transparent);
                descriptionTextView.SetTextColor(Color.White);
                imageView.SetBackgroundColor(Color.Transparent);
            }

            // Runs last, after _button has been looked up, because SetupBinding subscribes to its
            // Click event.
            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // The back key runs BackPressedAction even when the dialog then stays open because
            // CanDismissDialog is false.
            ViewModel.BackPressedAction?.Invoke();

            if (ViewModel.CanDismissDialog)
            {
                Dismiss();
            }
        }

        private void OnButtonClicked(object sender, EventArgs e)
        {
            ViewModel.ButtonAction?.Invoke();

            if (ViewModel.CanDismissDialog)
            {
                Dismiss();
            }
        }

        private void SetupBinding()
        {
            _button.Click += OnButtonClicked;

            ViewModel.CloseDialog += OnCloseDialog;
        }

        private void ReleaseBinding()
        {
            // Skips unsubscribing when no view model is set.
            if (ViewModel != null)
            {
                _button.Click -= OnButtonClicked;

                ViewModel.CloseDialog -= OnCloseDialog;
            }
        }

        /// <summary>
        /// Handler for the view model's CloseDialog event; it dismisses regardless of
        /// CanDismissDialog.
        /// </summary>
        private void OnCloseDialog(object sender, EventArgs e)
        {
            Dismiss();
        }
    }

    /// <summary>
    /// Holds the localization ids, actions and flags one InfoDialog shows; texts are localized each
    /// time their properties are read.
    /// </summary>
    public class InfoDialogViewModel : DialogViewModel
    {
        private readonly Action _buttonAction;
        private readonly string _titleTextId;
        private readonly string _descriptionTextId;
        private readonly int _imageId;
        private readonly string _buttonTextId;
        private readonly IList<string> _substitutions = new List<string>();
        private string _localizedDescriptionText;
        private bool _transparentBackground;
        private readonly Action<bool> _switchAction;
        private readonly string _switchTextId;
        private readonly Action _backPressedAction;
        /// <summary>
        /// True unless the three-string constructor sets it to false.
        /// </summary>
        private readonly bool _canDismissDialog = true;

        public event EventHandler CloseDialog;
        
        public Action ButtonAction => _buttonAction;
        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        /// <summary>
        /// A non-empty description id wins over LocalizedDescriptionText. With id "x" and
        /// substitutions ["5"], the text is GetLocalizedText("x", ["5"]); with an empty list it is
        /// GetLocalizedText("x"); with a null or empty id it is the stored
        /// LocalizedDescriptionText, which starts as an empty string.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                if (!string.IsNullOrEmpty(_descriptionTextId))
                {
                    if (_substitutions.Any())
                    {
                        return TextLocalization.GetLocalizedText(_descriptionTextId, _substitutions.ToArray());
                    }

                    return TextLocalization.GetLocalizedText(_descriptionTextId);
                }

                return _localizedDescriptionText;
            }
        }

        public int ImageResource => _imageId;
        public string ButtonText => TextLocalization.GetLocalizedText(_buttonTextId);

        public bool TransparentBackground
        {
            get => _transparentBackground;
            set => _transparentBackground = value;
        }

        public Action<bool> SwitchAction => _switchAction;

        public string SwitchText => string.IsNullOrEmpty(_switchTextId) ? string.Empty : TextLocalization.GetLocalizedText(_switchTextId);

        public string LocalizedDescriptionText
        {
            get => _localizedDescriptionText;
            set => _localizedDescriptionText = value;
        }

        public Action BackPressedAction => _backPressedAction;
        public bool CanDismissDialog => _canDismissDialog;

        public InfoDialogViewModel(
            Action buttonAction,
            string titleTextId,
            string descriptionTextId,
            string buttonTextId)
        {
            _buttonAction = buttonAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _imageId = 0;
            _buttonTextId = buttonTextId;
            _localizedDescriptionText = string.Empty;
        }

        /// <summary>
        /// No button action and no dismissal: the button is hidden, back does not close the dialog,
        /// and only Close on this view model dismisses it.
        /// </summary>
        public InfoDialogViewModel(string titleTextId, string descriptionTextId, string buttonTextId)
        {
            _buttonAction = null;
            _backPressedAction = null;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _imageId = 0;
            _buttonTextId = buttonTextId;
            _localizedDescriptionText = string.Empty;
            _canDismissDialog = false;
        }

        public InfoDialogViewModel(
            Action buttonAction,
            string titleTextId,
            string descriptionTextId,
            string buttonTextId,
            string descriptionSubstition)
        {
            _buttonAction = buttonAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _imageId = 0;
            _buttonTextId = buttonTextId;
            // Replaces the empty list from the field initializer with one entry, so
            // DescriptionText takes the substituting localization path.
            _substitutions  = new List<string>() { descriptionSubstition };

            _localizedDescriptionText = string.Empty;
        }

        public InfoDialogViewModel(
            Action buttonAction,
            string titleTextId,
            string descriptionTextId,
            int imageId,
            string buttonTextId)
        {
            _buttonAction = buttonAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _imageId = imageId;
            _buttonTextId = buttonTextId;
            _localizedDescriptionText = string.Empty;
        }

        /// <summary>
        /// Leaves _imageId at 0, so the dialog shows no image.
        /// </summary>
        public InfoDialogViewModel(
            Action buttonAction, 
            string titleTextId, 
            string descriptionTextId, 
            string buttonTextId, 
            Action<bool> switchAction, 
            string switchTextId)
        {
            _buttonAction = buttonAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _buttonTextId = buttonTextId;
            _switchAction = switchAction;
            _switchTextId = switchTextId;
            _localizedDescriptionText = string.Empty;
        }

        /// <summary>
        /// Chains to the image constructor and then adds the back-press action.
        /// </summary>
        public InfoDialogViewModel(
            Action buttonAction,
            string titleTextId,
            string descriptionTextId,
            int imageId,
            string buttonTextId, 
            Action backPressedAction) : this(buttonAction, titleTextId, descriptionTextId, imageId, buttonTextId)              
        {
            _backPressedAction = backPressedAction;
        }

        private void NotifyCloseDialog()
        {
            CloseDialog?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises CloseDialog; an InfoDialog bound to this view model dismisses itself, and without
        /// a subscriber nothing happens.
        /// </summary>
        public void Close()
        {
            NotifyCloseDialog();
        }
    }

}
