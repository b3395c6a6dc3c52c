/*
 * A container that shows or hides the progress overlay according to a
 * ProgressContainerViewModelBase. SetViewModel moves its bindings to the new model, subscribes to
 * ToolbarChanged and passes the circle and bar child models to SetProgressViewModels, which binds
 * only the circle view and hides the bar view. Two paths set this container's visibility: circle
 * progress changes show it while IsInProgress is true, and toolbar changes show it while IsBlured
 * is true, so whichever fires last decides. Every visibility change is posted to the activity's UI
 * thread.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Controls.Progress;
using Java.Lang;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zalvalix.Jarvis.App.Droid.Controls.Progress
{
    public class ProgressContainer : RelativeLayout
    {
        private ProgressContainerViewModelBase _progressContainerViewModel;
        private ProgressCircleViewModelBase _progressCircleViewModel;
        private ProgressBarViewModelBase _progressBarViewModel;

        private ProgressCircleView _progressCircleView;
        private ProgressBarView _progressBarView;

        public ProgressContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.ProgressContainer, this);
        }

        /// <summary>
        /// A null model is ignored and the current one stays bound.
        /// </summary>
        public void SetViewModel(ProgressContainerViewModelBase viewModel)
        {
            if (viewModel != null)
            {
                // The old model releases its own bindings and loses the toolbar handler before the
                // new model is attached, so only one model drives this container.
                if (_progressContainerViewModel != null)
                {
                    _progressContainerViewModel.ReleaseBindings();
                    _progressContainerViewModel.ToolbarChanged -= OnToolbarChanged;
                }

                _progressContainerViewModel = viewModel;
                _progressContainerViewModel.ToolbarChanged += OnToolbarChanged;
                SetProgressViewModels(viewModel.CircleViewModel, viewModel.BarViewModel);
            }
        }

        private void SetProgressViewModels(ProgressCircleViewModelBase circleViewModel, ProgressBarViewModelBase progressBarViewModel)
        {
            // Runs first, so handlers on the previous child models are removed even when the new
            // pair is incomplete. If either child model is null, the fields keep the released
            // models and nothing is rebound.
            ReleaseBindings();

            if (circleViewModel != null && progressBarViewModel != null)
            {
                _progressCircleViewModel = circleViewModel;
                _progressBarViewModel = progressBarViewModel;

                _progressCircleView = FindViewById<ProgressCircleView>(Resource.Id.ProgressCircle);
                _progressCircleView.SetViewModel(_progressCircleViewModel);

                // The bar view is looked up only to be set to Gone; no model is given to it on
                // this path.
                FindViewById<ProgressBarView>(Resource.Id.ProgressBar).Visibility = ViewStates.Gone;

                SetupBindings();

                // Applies the initial visibility from IsInProgress once the bindings are in place.
                ViewHelper.GetActivity().RunOnUiThread(() => { SetVisibility(); });
            }
        }

        private void SetupBindings()
        {
            if (_progressCircleViewModel != null)
            {
                _progressCircleViewModel.ProgressChanged += UpdateCircleView;
            }
        }

        /// <summary>
        /// Order: the child views drop their handlers, then the child models release their own
        /// bindings, then this container's circle handler is removed. Null child views or models
        /// are skipped.
        /// </summary>
        public void ReleaseBindings()
        {
            _progressCircleView?.ReleaseBinding();
            _progressBarView?.ReleaseBinding();

            _progressCircleViewModel?.ReleaseBinding();
            _progressBarViewModel?.ReleaseBinding();

            if (_progressCircleViewModel != null)
            {
                _progressCircleViewModel.ProgressChanged -= UpdateCircleView;
            }
        }

        private void UpdateCircleView(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(() => { SetVisibility(); });
        }

        private void UpdateBarView(object sender, EventArgs e)
        {
            ViewHelper.GetActivity().RunOnUiThread(() => { SetVisibility(); });
        }

        private void OnToolbarChanged(object sender, System.EventArgs args)
        {
            ViewHelper.GetActivity().RunOnUiThread(CheckAndShowBlurScreen);
        }

        /// <summary>
        /// Reads the container model without a null check; the only callers are handlers subscribed
        /// after SetViewModel has stored a non-null model.
        /// </summary>
        private void SetVisibility()
        {
            if (_progressContainerViewModel.IsInProgress)
            {
                Visibility = VisibilityHelper.EvaluateVisibility(VisibilityStates.Visible);
            }
            else
            {
                Visibility = VisibilityHelper.EvaluateVisibility(VisibilityStates.Collapsed);
            }
        }

        private void CheckAndShowBlurScreen()
        {
            if (_progressContainerViewModel != null)
            {
                if (_progressContainerViewModel.IsBlured)
                {
                    Visibility = VisibilityHelper.EvaluateVisibility(VisibilityStates.Visible);
                }
                else
                {
                    Visibility = VisibilityHelper.EvaluateVisibility(VisibilityStates.Collapsed);
                }
            }
        }

        /// <summary>
        /// Both kinds of handler are removed on detach; OnAttachedToWindow restores only the
        /// toolbar one.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            ReleaseBindings();
            if (_progressContainerViewModel != null)
            {
                _progressContainerViewModel.ToolbarChanged -= OnToolbarChanged;
            }
            base.OnDetachedFromWindow();
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (_progressContainerViewModel != null)
            {
                // Removing before adding leaves exactly one toolbar subscription, even if
                // SetViewModel already subscribed before the view was attached.
                _progressContainerViewModel.ToolbarChanged -= OnToolbarChanged;
                _progressContainerViewModel.ToolbarChanged += OnToolbarChanged;
            }
        }
    }
}
