/*
 * Shows a dialog with a title, a description, an image, one radio button for each key of the view
 * model's Choices, and a left and right button. Each radio button's label is its choice key.
 * Checking one enables the right button and stores its text in CurrentChoice, and the right button
 * then looks up that same text in Choices to run the chosen action. Button click handlers are
 * attached only between OnResume and OnPause, while the checked-change listener is set once when
 * the view is built.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.Widget;

using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.RadioButtonDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.RadioButtonDialog
{
    public class RadioButtonDialog : CustomDialogFragment<RadioButtonViewModel>, RadioGroup.IOnCheckedChangeListener
    {
        public const string Name = "dialog.radio_button";
        
        Button _leftBtn;
        Button _rightBtn;
        RadioGroup _radioGroup;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonDialog"/> class.
        /// </summary>
        public RadioButtonDialog()
            : base(Name)
        {
        }

        /// <inheritdoc />
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.RadioButtonDialog, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            var title = view.FindViewById<TextView>(Resource.Id.Title);
            title.Text = this.ViewModel.TitleText;

            var description = view.FindViewById<TextView>(Resource.Id.Description);
            description.Text = this.ViewModel.DescriptionText;

            var imageView = view.FindViewById<ImageView>(Resource.Id.RadioButtonImageView);
            imageView.SetImageResource(this.ViewModel.ImageId);

            this._leftBtn = view.FindViewById<Button>(Resource.Id.LeftBtn);
            this._leftBtn.Text = this.ViewModel.LeftBtnText;

            this._rightBtn = view.FindViewById<Button>(Resource.Id.RightBtn);
            this._rightBtn.Text = this.ViewModel.RightBtnText;
            // The right button stays disabled until a radio button is checked, because its handler
            // needs a checked choice to act on.
            this._rightBtn.Enabled = false;

            this._radioGroup = view.FindViewById<RadioGroup>(Resource.Id.RadioButtonGroup);
            // The listener is registered before the buttons are added, so the Check below that
            // preselects the current choice already runs OnCheckedChanged, which enables the right
            // button and writes the same text back to CurrentChoice.
            this._radioGroup.SetOnCheckedChangeListener(this);
            // dynamically add radio buttons
            List<string> keys = new List<string>(ViewModel.Choices.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                string choice = keys[i];
                var radioButton = this.CreateRadioButton(view.Context, choice);

                this._radioGroup.AddView(radioButton);

                if (!string.IsNullOrEmpty(ViewModel.CurrentChoice) && ViewModel.CurrentChoice.Equals(choice))
                {
                    // The group gives each added child that has no id a generated one.
                    // GetChildAt(i) returns the button just added only while the group holds no
                    // children besides these, in the order of the keys.
                    this._radioGroup.Check(this._radioGroup.GetChildAt(i).Id); // select built in radio button
                }
            }
        }

        private AppCompatRadioButton CreateRadioButton(Android.Content.Context context, string text)
        {
            var radioButton = new AppCompatRadioButton(context);
            // Removes the default radio circle, so the left compound drawable from
            // RadioButtonBackground acts as the check indicator, spaced from the text by the
            // halfSpace dimension.
            radioButton.SetButtonDrawable(null);
            radioButton.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.RadioButtonBackground, 0, 0, 0);
            var padding = (int)this.Resources.GetDimension(Resource.Dimension.halfSpace);
            radioButton.CompoundDrawablePadding = padding;
            radioButton.SetTextColor(this.Context.GetColorStateList(Resource.Color.text_white_colorstatelist));
            radioButton.Text = text;

            return radioButton;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (this._leftBtn != null)
            {
                // Handlers are attached here and removed in OnPause, so each resume adds exactly
                // one subscription; the null checks cover a resume before the view was built.
                this._leftBtn.Click += this.OnLeftButtonClicked;
            }

            if (this._rightBtn != null)
            {
                this._rightBtn.Click += this.OnRightButtonClicked;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (this._leftBtn != null)
            {
                this._leftBtn.Click -= this.OnLeftButtonClicked;
            }

            if (this._rightBtn != null)
            {
                this._rightBtn.Click -= this.OnRightButtonClicked;
            }
        }

        private void OnRightButtonClicked(object sender, EventArgs e)
        {
            // -1 means no button in the group is checked; in that case the click does nothing and
            // the dialog stays open.
            var radioId = this._radioGroup.CheckedRadioButtonId;
            if (radioId != -1)
            {
                var radio = this._radioGroup.FindViewById(radioId) as RadioButton;
                if (radio != null)
                {
                    // The button text is the Choices key it was created from, so this runs the
                    // action of the checked choice before the dialog closes.
                    ViewModel.Choices[radio?.Text]?.Invoke();
                    Dismiss();
                }
            }
        }

        private void OnLeftButtonClicked(object sender, EventArgs e)
        {
            // Runs the left action if one is set, then closes the dialog either way.
            this.ViewModel.LeftButtonAction?.Invoke();
            Dismiss();
        }

        public void OnCheckedChanged(RadioGroup group, int checkedId)
        {
            if(this._rightBtn != null)
            {
                this._rightBtn.Enabled = true;
                var radio = this._radioGroup.FindViewById(checkedId) as RadioButton;
                ViewModel.CurrentChoice = radio?.Text;
            }
        }
    }
}
