/*
 * Android text field driven by an edit-text view model. SetViewModel applies the model's
 * background choice, text, hint, hint colour and keypad type, colours the text by validity, blocks
 * the selection action mode and then subscribes to the field's own TextChanged. At runtime data
 * flows from the field to the model: each edit writes Text back into the model and recolours it.
 * An IME Done action calls the model's Done, and detaching from the window removes the
 * subscriptions.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Icu.Text;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Core.Content;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;

public class CustomEditText : Android.Widget.EditText
{
    private EditTextViewModelBase _viewModel;

    public CustomEditText(Context context) : base(context) { }
    public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public CustomEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public CustomEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

    public EditTextViewModelBase ViewModel
    {
        get => _viewModel;
        set => _viewModel = value;
    }

    /// <summary>
    /// The model is only read here and is not subscribed to, so later changes to its Text or Hint
    /// do not reach the field.
    /// </summary>
    public void SetViewModel(EditTextViewModelBase editTextViewModel)
    {
        if (editTextViewModel.UseZalvalixAppDefaultBackground)
        {
            this.SetBackgroundResource(Resource.Drawable.edittext_board);
        }

        _viewModel = editTextViewModel;
        Text = _viewModel.Text;
        Hint = _viewModel.Hint;
        
        var hintColor = ContextCompat.GetColor(Context, Resource.Color.disto_appliccation_subtitle);
        SetHintTextColor(new Color(hintColor));
        
        if (_viewModel.NumericKeyPad)
        {
            // The locale's decimal separator is appended to the accepted digits. For example, in a
            // locale with a comma separator the listener accepts "0123456789," and ignores a typed
            // dot.
            var decimalSeparator = DecimalFormatSymbols.Instance.DecimalSeparator;
            KeyListener = DigitsKeyListener.GetInstance("0123456789" + decimalSeparator);
            
            // The raw input type only chooses the on-screen keyboard. The key listener set above
            // is what limits which characters are accepted.
            SetKeyboardType(EditTextViewModelBase.EKeyboardType.Numeric);
        }
        else
        {
            SetKeyboardType(EditTextViewModelBase.EKeyboardType.Text);
        }
        
        // Runs before SetupBinding, so the initial text is coloured without waiting for a
        // keystroke.
        EvaluateTextColor();
        
        // Because the callback returns false from OnCreateActionMode, the selection toolbar with
        // copy, cut and paste never appears.
        CustomSelectionActionModeCallback = new DisableCopyPasteCallback();
        
        SetupBinding();
    }

    /// <summary>
    /// Default and Text map to the same filter-variant text input. Any other enum value throws.
    /// </summary>
    private void SetKeyboardType(EditTextViewModelBase.EKeyboardType type)
    {
        switch (type)
        {
            case EditTextViewModelBase.EKeyboardType.Default:
                SetRawInputType(InputTypes.ClassText | InputTypes.TextVariationFilter);
                break;
            case EditTextViewModelBase.EKeyboardType.Text:
                SetRawInputType(InputTypes.ClassText | InputTypes.TextVariationFilter);
                break;
            case EditTextViewModelBase.EKeyboardType.Numeric:
                SetRawInputType(InputTypes.ClassNumber | InputTypes.NumberFlagDecimal);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// Copies the field's text into the model on every edit and recolours it. Edits made before
    /// SetupBinding, such as the initial Text assignment, are not copied.
    /// </summary>
    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (ViewModel != null)
        {
            ViewModel.Text = Text;
            EvaluateTextColor();
        }
    }

    /// <summary>
    /// Without a RegexPattern the text colour is left unchanged. Otherwise the model's IsValidInput
    /// chooses between the normal font colour and the invalid colour.
    /// </summary>
    private void EvaluateTextColor()
    {
        if (!string.IsNullOrEmpty(ViewModel.RegexPattern))
        {
            if(_viewModel.IsValidInput())
            {
                var color = ContextCompat.GetColor(Context, Resource.Color.disto_apllication_font_color);
                this.SetTextColor(new Color(color));
            }
            else
            {
                var invalidColor = ContextCompat.GetColor(Context, Resource.Color.invalid_color);
                this.SetTextColor(new Color(invalidColor));
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses. It is subscribed to Click so that an override takes effect.
    /// </summary>
    protected virtual void OnClick(object sender, EventArgs eventArgs)
    {
    }

    /// <summary>
    /// The base handling runs first. Only the Done action is passed on, and only when a model is
    /// set.
    /// </summary>
    public override void OnEditorAction(ImeAction actionCode)
    {
        base.OnEditorAction(actionCode);
        
        if (_viewModel != null)
        {
            if (actionCode == ImeAction.Done)
            {
                _viewModel.Done();
            }
        }
    }

    protected override void OnDetachedFromWindow()
    {
        ReleaseBinding();
        base.OnDetachedFromWindow();
    }

    public void SetupBinding()
    {
        this.TextChanged += OnTextChanged;
        this.Click += OnClick;
    }

    public void ReleaseBinding()
    {
        // SetupBinding runs from SetViewModel, so with no model set the field's handlers were not
        // added there.
        if (_viewModel != null)
        {
            this.TextChanged -= OnTextChanged;
            this.Click -= OnClick;
        }
    }

    /// <summary>
    /// Only a TextValidator gets a listener, and any other IValidator is ignored. Each call adds
    /// one more listener to the field.
    /// </summary>
    public void SetTextWatcher(Service.AppController.Validators.IValidator validator)
    {
        if (validator is Service.AppController.Validators.TextValidator textValidator)
        {
            AddTextChangedListener(new Controls.Dialogs.ListItemDialog.TextWatcher(textValidator));
        }
    }
}

/// <summary>
/// Action-mode callback that refuses to create or prepare a menu, which suppresses the text
/// selection toolbar.
/// </summary>
internal class DisableCopyPasteCallback : Java.Lang.Object, ActionMode.ICallback
{
    public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
    {
        return false;
    }

    public bool OnCreateActionMode(ActionMode mode, IMenu menu)
    {
        return false;
    }

    public void OnDestroyActionMode(ActionMode mode)
    {
    }

    public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
    {
        return false;
    }
}
