/*
 * Android button that mirrors a text-button view model. SetViewModel detaches from any previous
 * model, subscribes to the new model's visibility, text and enabled events and to the button's own
 * Click, then copies the current Text and Enabled values. Each model event handler posts its view
 * update through the current activity's RunOnUiThread, so the change is applied on the UI thread
 * even when the model raises it from another thread. Clicks are forwarded to the model's Action,
 * and detaching from the window removes every subscription.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomButton
{
    public class CustomTextButton : Android.Widget.Button
    {
        private TextButtonViewModelBase _viewModel;
        
        public TextButtonViewModelBase ViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        public CustomTextButton(Context context) : base(context)
        {
        }

        public CustomTextButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        
        public CustomTextButton(IntPtr javaReference, JniHandleOwnership transfer) : 
            base(javaReference, transfer)
        {
        }

        public CustomTextButton(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
        }

        public void SetViewModel(TextButtonViewModelBase viewModel)
        {
            // Unsubscribing from the old model first stops a second SetViewModel call from leaving
            // stale handlers attached, and from adding OnClick twice, which would run the Action
            // twice per click.
            ReleaseBinding();
            _viewModel = viewModel;
            SetupBinding();
            // Initial values are copied only once here, and later changes arrive only through the
            // subscribed events. Visibility is not copied, so it follows the model only after the
            // model's first VisibilityChanged event.
            Text = _viewModel.Text;
            Enabled = viewModel.Enabled;
        }

        private void OnVisibilityChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(() =>
            {
                Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            });
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(() =>
            {
                Text = _viewModel.Text;
            });
        }
        
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(() =>
            {
                Enabled = _viewModel.Enabled;
            });
        }

        /// <summary>
        /// Does nothing when no model or no Action is set. When Click raises it, the sender passed
        /// on is the button itself.
        /// </summary>
        protected virtual void OnClick(object sender, EventArgs eventArgs)
        {
            if (_viewModel != null && _viewModel.Action != null)
            {
                _viewModel.Action.Invoke(sender);
            }
        }

        /// <summary>
        /// SetViewModel calls this after assigning _viewModel. Calling it twice without
        /// ReleaseBinding in between adds every handler twice.
        /// </summary>
        public void SetupBinding()
        {
            _viewModel.VisibilityChanged += OnVisibilityChanged;
            _viewModel.TextChanged += OnTextChanged;
            _viewModel.EnabledChanged += OnEnabledChanged;
            Click += OnClick;
        }
        
        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        public void ReleaseBinding()
        {
            // Without a model, SetViewModel has not run SetupBinding, so there is nothing to
            // remove.
            if (_viewModel != null)
            {
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
                _viewModel.TextChanged -= OnTextChanged;
                _viewModel.EnabledChanged -= OnEnabledChanged;
                Click -= OnClick;
            }
        }
    }
}
