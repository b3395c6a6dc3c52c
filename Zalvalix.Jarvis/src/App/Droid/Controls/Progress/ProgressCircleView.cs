/*
 * A layout that shows a progress circle with a message, bound to a ProgressCircleViewModelBase. It
 * subscribes only to ProgressChanged, and each change repaints the message, the view's visibility
 * and the circle's visibility together through one UI-thread post. SetViewModel releases the
 * previous binding first, and the binding is also dropped when the view is detached.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.App.Droid.Controls.Progress;
using Zalvalix.Jarvis.Shared.Controls.Progress;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zalvalix.Jarvis.App.Droid.Controls.Progress
{
    public class ProgressCircleView : RelativeLayout
    {
        private readonly TextView _textView;
        private readonly ProgressBar _progressCircle;
        private ProgressCircleViewModelBase _viewModel;

        public ProgressCircleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View view = inflater.Inflate(Resource.Layout.ProgressCircle, this);
            _progressCircle = view.FindViewById<ProgressBar>(Resource.Id.progress_circle);
            _textView = view.FindViewById<TextView>(Resource.Id.progress_circle_text);
        }

        /// <summary>
        /// Does nothing without a model. Otherwise it sets the text, then the view's visibility,
        /// then the circle's visibility, all in one UI-thread post.
        /// </summary>
        private void UpdateView()
        {
            if (_viewModel != null)
            {
                ViewHelper.GetActivity().RunOnUiThread(() =>
                {
                    SetText();
                    SetVisibility();
                    SetCircleVisibility();
                });
            }
        }

        /// <summary>
        /// null is accepted: the old model is unbound, and UpdateView and SetupBinding both skip a
        /// null model, so the view simply stops tracking.
        /// </summary>
        public void SetViewModel(ProgressCircleViewModelBase viewModel)
        {
            if (_viewModel != null)
            {
                ReleaseBinding();
            }

            _viewModel = viewModel;
            UpdateView();
            SetupBinding();
        }

        private void SetVisibility()
        {
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
        }

        private void SetText()
        {
            _textView.Text = _viewModel.Message;
        }

        /// <summary>
        /// The circle's visibility comes from its own property, so the spinner can be hidden while
        /// the message stays visible.
        /// </summary>
        private void SetCircleVisibility()
        {
            _progressCircle.Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.CircleVisibility);
        }

        private void SetupBinding()
        {
            if (_viewModel != null)
            {
                _viewModel.ProgressChanged += OnProgressChanged;
            }
        }

        public void ReleaseBinding()
        {
            if (_viewModel != null)
            {
                _viewModel.ProgressChanged -= OnProgressChanged;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// Repaints every part on any progress change; there are no per-property handlers.
        /// </summary>
        private void OnProgressChanged(object sender, EventArgs e)
        {
            UpdateView();
        }
    }
}
