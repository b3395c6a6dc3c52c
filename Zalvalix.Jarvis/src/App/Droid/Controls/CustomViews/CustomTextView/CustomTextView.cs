/*
 * Android text view bound to a text view model. SetViewModel subscribes to the model's text,
 * visibility and colour events, then applies the current text, visibility and, when IsColorSet,
 * the colour. Each event handler posts its update to the UI thread through the current activity.
 * Taps reach the model's Action with the displayed text in two ways: through Click when the view
 * was clickable at binding time, and through a touch-up on a disabled view, which Android gives no
 * Click.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Color = Android.Graphics.Color;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;

[System.ComponentModel.DesignTimeVisible(true)]
public class CustomTextView : Android.Widget.TextView
{
    private CustomTextViewModelBase _viewModel;

    public CustomTextViewModelBase ViewModel
    {
        get => _viewModel;
        set => _viewModel = value;
    }

    public CustomTextView(Context context) : base(context) { }
    public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public CustomTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public CustomTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

    /// <summary>
    /// Color is treated as a colour resource id and resolved through ContextCompat against the
    /// view's Context.
    /// </summary>
    public virtual void SetViewModel(CustomTextViewModelBase viewModel)
    {
        _viewModel = viewModel;
        SetupBinding();
        Text = _viewModel.GetText();
        Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
        
        if (_viewModel.IsColorSet)
        {
            SetTextColor(new Color(ContextCompat.GetColor(Context, _viewModel.Color)));
        }
    }

    protected virtual void OnTextChanged(object sender, EventArgs eventArgs)
    {
        ViewHelper.GetActivity().RunOnUiThread(()=>
        {
            Text = _viewModel.GetText();
        });
    }

    /// <summary>
    /// A disabled TextView still receives touch events but no Click, so a finger lift on a disabled
    /// view is turned into a text click here. The base handling always runs afterwards, and its
    /// result is returned.
    /// </summary>
    public override bool OnTouchEvent(MotionEvent e)
    {
        if (e.Action == MotionEventActions.Up && Enabled == false)
        {
            OnTextClicked(this, EventArgs.Empty);
        }
        return base.OnTouchEvent(e);
    }

    private void OnTextClicked(object sender, EventArgs e)
    {
        if (_viewModel != null && _viewModel.Action != null)
        {
            _viewModel.Action.Invoke(Text);
        }
    }

    private void OnVisibilityChanged(object sender, EventArgs e)
    {
        ViewHelper.GetActivity().RunOnUiThread(() =>
        {
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
        });
    }

    public void SetupBinding()
    {
        _viewModel.TextChanged += OnTextChanged;
        _viewModel.VisibilityChanged += OnVisibilityChanged;
        _viewModel.ColorChanged += OnColorChanged;
        
        // Clickable is read only once, at binding time. Making the view clickable later does not
        // add the click handler.
        if(Clickable)
        {
            Click += OnTextClicked;
        }
    }

    private void OnColorChanged(object sender, EventArgs eventArgs)
    {
        ViewHelper.GetActivity().RunOnUiThread(() =>
        {
            SetTextColor(new Color(ContextCompat.GetColor(Context, _viewModel.Color)));
        });
    }

    protected override void OnDetachedFromWindow()
    {
        ReleaseBinding();
        base.OnDetachedFromWindow();
    }

    public void ReleaseBinding()
    {
        // Click is removed even when no model is set. Removing a handler that was never added does
        // nothing.
        Click -= OnTextClicked;
        
        if (_viewModel != null)
        {
            _viewModel.TextChanged -= OnTextChanged;
            _viewModel.VisibilityChanged -= OnVisibilityChanged;
            _viewModel.ColorChanged -= OnColorChanged;
        }
    }
}
