/*
 * Wraps a progress container model for a progress bar view. The constructor starts with visibility
 * Inivisible, keeps the model and subscribes to its progress bar model's ProgressChanged event.
 * Both the model and its ProgressBarModel must therefore be non-null at construction.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public class ProgressbarViewModelBase : ViewModelBase
    {
        protected string _message;
        protected readonly ProgressContainerModel _model;

        public event EventHandler ProgressChanged;

        public string Message
        {
            get {
                return _message;
            }
            
            private set {
                _message = value;
            }
        }

        public ProgressbarViewModelBase(ProgressContainerModel model)
        {
            Visibility = VisibilityStates.Inivisible;
            _model = model;
            SetupBinding();
        }

        private void SetupBinding()
        {
            // The model's event holds a reference to this view model for as long as the
            // subscription stays.
            _model.ProgressBarModel.ProgressChanged += OnProgressChanged; 
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
        }

        private void NotifyProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }


    }
}
