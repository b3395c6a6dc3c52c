/*
 * Android switch kept in two-way sync with a switch view model. SetViewModel copies the model's
 * Value into Checked, then subscribes to both the switch's CheckedChange and the model's
 * ValueChanged. A user toggle writes Checked into the model, and a model change writes Value back
 * into the switch. Detaching from the window removes both subscriptions.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomSwitch;

public class CustomSwitch : Android.Widget.Switch
{
    private SwitchViewModelBase _viewModel;

    public CustomSwitch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public CustomSwitch(Context context) : base(context) { }
    public CustomSwitch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public CustomSwitch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    public CustomSwitch(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

    public SwitchViewModelBase ViewModel
    {
        get => _viewModel;
        set => _viewModel = value;
    }

    public void SetViewModel(SwitchViewModelBase viewModel)
    {
        ViewModel = viewModel;
        // Checked is set before subscribing, so the initial value is not written back into the
        // model as a change.
        Checked = ViewModel.Value;
        SetupBinding();
    }

    public void SetupBinding()
    {
        CheckedChange += OnCheckedChange;
        ViewModel.ValueChanged += OnValueChanged;
    }
    
    protected override void OnDetachedFromWindow()
    {
        ReleaseBinding();
        base.OnDetachedFromWindow();
    }

    public void ReleaseBinding()
    {
        if (ViewModel != null)
        {
            CheckedChange -= OnCheckedChange;
            ViewModel.ValueChanged -= OnValueChanged;
        }
    }

    /// <summary>
    /// Android raises CheckedChange only when the checked state actually changes. When the handler
    /// then writes the model's own value back, the next ValueChanged sets an unchanged Checked and
    /// the round trip ends.
    /// </summary>
    private void OnValueChanged(object sender, EventArgs e)
    {
        Checked = ViewModel.Value;
    }

    private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        ViewModel.Value = Checked;
    }
}
