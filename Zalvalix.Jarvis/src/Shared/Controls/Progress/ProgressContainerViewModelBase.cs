/*
 * View model for a progress container that owns circle and bar child view models and ties the
 * model's progress state to the active toolbar. It subscribes at construction. While the model
 * reports progress the toolbar is disabled, and otherwise it is enabled. Blur changes from the
 * model are raised again as ToolbarChanged. Setting a new toolbar view model releases all
 * subscriptions, including the circle's, and creates them again.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Progress
{
    public class ProgressContainerViewModelBase : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Null until SetToolbarViewModel is called; until then progress changes have no effect on
        /// any toolbar.
        /// </summary>
        private IActiveToolbarViewModelBase _activeToolbarViewModel;
        private readonly ProgressCircleViewModelBase _progressCircleViewModel;
        private readonly ProgressBarViewModelBase _progressBarViewModel;
        private readonly ProgressContainerModel _progressModel;

        #endregion Fields

        #region Events

        public event EventHandler ToolbarChanged;

        #endregion Events

        #region Properties

        public bool IsBlured => _progressModel.IsBlured;
        public bool IsInProgress => _progressModel.IsInProgress;
        public ProgressCircleViewModelBase CircleViewModel => _progressCircleViewModel;
        public ProgressBarViewModelBase BarViewModel => _progressBarViewModel;

        #endregion Properties

        public ProgressContainerViewModelBase(ProgressContainerModel model)
        {
            _progressModel = model;

            // Only the circle child is bound and released here; the bar child gets no binding
            // calls in this class.
            _progressCircleViewModel = new ProgressCircleViewModelBase(_progressModel.ProgressCircleModel);
            _progressBarViewModel = new ProgressBarViewModelBase(_progressModel.ProgressBarModel);

            SetupBindings();
        }

        internal void SetToolbarViewModel(IActiveToolbarViewModelBase viewModel)
        {
            // A null argument is ignored and the previous toolbar stays in place.
            if (viewModel != null)
            {
                // Releasing before subscribing again keeps exactly one handler per event.
                ReleaseBindings();

                _activeToolbarViewModel = viewModel;
                // Setting a toolbar does not apply the current progress state; that waits for
                // Update or the next progress event.
                SetupBindings();
            }
        }

        private void SetupBindings()
        {
            if (_progressModel != null)
            {
                _progressModel.ProgressChanged += OnProgressChanged;
                _progressModel.BlurChanged += OnBlurChanged;
            }

            _progressCircleViewModel?.SetupBinding();
        }

        public void ReleaseBindings()
        {
            _progressCircleViewModel?.ReleaseBinding();

            if (_progressModel != null)
            {
                _progressModel.BlurChanged -= OnBlurChanged;
                _progressModel.ProgressChanged -= OnProgressChanged;
            }
        }

        /// <summary>
        /// Applies the current progress state to the toolbar without waiting for an event.
        /// </summary>
        public void Update()
        {
            UpdateToolbar();
        }

        private void OnProgressChanged(object sender, EventArgs args)
        {
            UpdateToolbar();
        }

        private void UpdateToolbar()
        {
            // With no toolbar set, both branches do nothing.
            if (_progressModel.IsInProgress)
            {
                _activeToolbarViewModel?.DisableToolbar();
            }
            else
            {
                _activeToolbarViewModel?.EnableToolbar();
            }
        }

        private void OnBlurChanged(object sender, EventArgs args)
        {
            NotifyBlurChanged();
        }

        private void NotifyBlurChanged()
        {
            // Raised for blur changes, not for toolbar replacement.
            ToolbarChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
