/*
 * View model that copies a progress circle model into visibility, a localized message, circle
 * visibility and a blur flag. SetupBinding subscribes to the model's ProgressChanged and refreshes
 * at once; ReleaseBinding unsubscribes. On each model change the state is refreshed first and only
 * then is this view model's own ProgressChanged raised, so listeners read current values.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Progress
{
    public class ProgressCircleViewModelBase : ViewModelBase
    {
        #region Fields

        private string _message;
        private readonly ProgressCircleModel _progressModel;
        private VisibilityStates _circleVisibility;
        private bool _showBlur;

        #endregion Fields

        #region Events

        public event EventHandler ProgressChanged;

        #endregion Events

        #region Properties

        public string Message
        {
            get { return _message; }
            // Set only from the model inside UpdateCircle.
            private set { _message = value; }
        }

        public VisibilityStates CircleVisibility
        {
            get { return _circleVisibility; }
            set { _circleVisibility = value; }
        }

        public bool ShowBlur
        {
            get { return _showBlur; }
            private set { _showBlur = value; }
        }

        #endregion Properties

        public ProgressCircleViewModelBase(ProgressCircleModel progressModel)
        {
            _progressModel = progressModel;
        }

        public void SetupBinding()
        {
            _progressModel.ProgressChanged += OnProgressChanged;
            // An immediate refresh, so the state is correct even before the first model event.
            UpdateCircle();
        }

        public void ReleaseBinding()
        {
            _progressModel.ProgressChanged -= OnProgressChanged;
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
            UpdateCircle();
            NotifyProgressChanged();
        }

        private void UpdateCircle()
        {
            // The whole view is shown only while the model reports progress; the circle has its
            // own visibility below.
            Visibility = _progressModel.InProgress ? VisibilityStates.Visible : VisibilityStates.Collapsed;

            // An empty substitution array selects the overload without arguments.
            if (_progressModel.Substitution.Length > 0)
            {
                Message = TextLocalization.GetLocalizedText(_progressModel.TextId, _progressModel.Substitution);
            }
            else
            {
                Message = TextLocalization.GetLocalizedText(_progressModel.TextId);
            }

            // The circle can be hidden while the view stays visible, for example to show only the
            // message.
            CircleVisibility = _progressModel.ShowCircle
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            ShowBlur = _progressModel.ShowBlur;
        }

        private void NotifyProgressChanged()
        {
            // Raised after UpdateCircle, so handlers see the new message and flags.
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
