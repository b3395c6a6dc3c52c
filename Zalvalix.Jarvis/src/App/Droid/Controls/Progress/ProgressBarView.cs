/*
 * A layout that shows a progress bar and a text label and keeps them in step with a
 * ProgressBarViewModelBase. SetViewModel unbinds the previous model, paints every property of the
 * new one once, then subscribes to its four change events; each handler repaints only its own
 * part. All painting is posted to the current activity's UI thread, so view updates happen there
 * whatever thread raises the events. The bindings are released when the view is detached from its
 * window.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.App.Droid.Controls.Progress;
using Zalvalix.Jarvis.Shared.Controls.Progress;
using System;

namespace Zalvalix.Jarvis.App.Droid.Controls.Progress
{
    public class ProgressBarView : RelativeLayout
    {
        private ProgressBarViewModelBase _viewModel;
        private readonly ProgressBar _progressBar;
        private readonly TextView _textView;

        public ProgressBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this as root attaches the layout's children to this view, so lookups
            // on the returned view find the bar and the label.
            View view = inflater.Inflate(Resource.Layout.ProgressBar, this);
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progress_bar);
            _textView = view.FindViewById<TextView>(Resource.Id.progress_bar_text);

        }

        /// <summary>
        /// Does nothing until a view model is set. Otherwise all four setters run in a single
        /// UI-thread post.
        /// </summary>
        private void UpdateView()
        {
            if (_viewModel != null)
            {
                ViewHelper.GetActivity().RunOnUiThread(() =>
                {
                    SetVisibility();
                    SetProgress();
                    SetText();
                    SetValidity();
                });
            }
        }

        /// <summary>
        /// viewModel must be non-null, because SetupBinding subscribes to its events. The order is:
        /// unbind the old model, swap, paint once, then subscribe.
        /// </summary>
        public void SetViewModel(ProgressBarViewModelBase viewModel)
        {
            if (_viewModel != null)
            {
                ReleaseBinding();
            }

            _viewModel = viewModel;
            UpdateView();
            SetupBinding();
        }

        /// <summary>
        /// Validity chooses between the normal drawable and the error drawable for the bar's
        /// progress.
        /// </summary>
        private void SetValidity()
        {
            if (_viewModel.Validity)
            {
                _progressBar.ProgressDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ProgressBar);
            }
            else
            {
                _progressBar.ProgressDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ProgressErrorBar);
            }
        }

        /// <summary>
        /// The rounded background is only shown when the model asks for it and the label is
        /// non-empty. Otherwise the transparent color resource is set, so an empty label has no
        /// visible background.
        /// </summary>
        private void SetText()
        {
            _textView.Text = _viewModel.Text;
            if (_viewModel.ShowTextBackground && !string.IsNullOrEmpty(_textView.Text))
            {
                _textView.SetBackgroundResource(Resource.Drawable.RoundedBackground);
            }
            else
            {
                _textView.SetBackgroundResource(Resource.Color.transparent);
            }
        }

        private void SetProgress()
        {
            _progressBar.Progress = _viewModel.Progress;
        }

        private void SetVisibility()
        {
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
        }

        private void SetupBinding()
        {
            _viewModel.VisibilityChanged += OnVisibilityChanged;
            _viewModel.ProgressChanged += OnProgressChanged;
            _viewModel.TextChanged += OnTextChanged;
            _viewModel.ValidityChanged += OnValidityChanged;
        }

        /// <summary>
        /// Public so an owner can unbind early. Removing handlers that are already removed has no
        /// effect, so a later detach can call it again.
        /// </summary>
        public void ReleaseBinding()
        {
            if (_viewModel != null)
            {
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
                _viewModel.ProgressChanged -= OnProgressChanged;
                _viewModel.TextChanged -= OnTextChanged;
                _viewModel.ValidityChanged -= OnValidityChanged;
            }
        }

        /// <summary>
        /// Unsubscribes before the base detach so the view model stops holding handlers that point
        /// at this view.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(SetText);
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(SetProgress);
        }

        private void OnVisibilityChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(SetVisibility);
        }

        private void OnValidityChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(SetValidity);
        }
    }
}
