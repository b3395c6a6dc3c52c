/*
 * Wraps a progress bar model for display: the constructor subscribes to the model's
 * ProgressChanged and copies its state at once, and each later model change runs UpdateBar again.
 * UpdateBar sets the visibility and, only while the model is visible, pushes progress, text id and
 * validity through the setters. Those setters raise the matching event only when a value really
 * changes. ReleaseBinding detaches from the model; until it is called the subscription stays in
 * place.
 */
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Progress
{
    public class ProgressBarViewModelBase : ViewModelBase
    {
        private readonly ProgressBarModel _model;

        private string _textId;
        private string _text;
        private bool _showTextBackground = true;
        private int _progress;
        private bool _validity;

        public event EventHandler ProgressChanged;
        public event EventHandler TextChanged;
        public event EventHandler ValidityChanged;

        public ProgressBarViewModelBase(ProgressBarModel model)
        {
            _model = model;

            SetupBinding();
            UpdateBar();
        }

        /// <summary>
        /// While a text id is set, the text is localized from the model's TextId, and the model's
        /// substitution values are passed in when there are any; otherwise the plain text from
        /// SetText is returned.
        /// </summary>
        public string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(_textId))
                {
                    return (_model.Substitution.Length == 0) ?
                        TextLocalization.GetLocalizedText(_model.TextId) :
                        TextLocalization.GetLocalizedText(_model.TextId, _model.Substitution);
                }

                return _text;
            }
        }

        public int Progress
        {
            get { return _progress; }
        }
        
        public bool Validity
        {
            get { return _validity; }
        }

        public bool ShowTextBackground
        {
            get { return _showTextBackground; }
            set { _showTextBackground = value; }
        }

        public void SetTextId(string textId)
        {
            // The event also fires for an unchanged id whenever the model carries substitution
            // values, because the localized text can change with them while the id stays the same.
            if (_textId != textId || _model.Substitution.Length != 0)
            {
                _textId = textId;
                NotifyTextChanged();
            }
        }

        public void SetText(string text)
        {
            if (_text != text)
            {
                _text = text;
                NotifyTextChanged();
            }
        }
        
        public void SetProgress(int progress)
        {
            if (_progress != progress)
            {
                _progress = progress;
                NotifyProgressChanged();
            }
        }
        
        public void SetValidity(bool valid)
        {
            if (_validity != valid)
            {
                _validity = valid;
                NotifyValidityChanged();
            }
        }
        
        private void UpdateBar()
        {
            // A hidden model leaves progress, text and validity at their last values; they are
            // refreshed only once the model is visible again.
            Visibility = _model.Visible ? VisibilityStates.Visible : VisibilityStates.Inivisible;

            if (_model.Visible)
            {
                SetProgress(_model.Progress);
                SetTextId(_model.TextId);
                SetValidity(_model.Validity);
            }
        }

        /// <summary>
        /// Each call adds one more handler, so each call pairs with one ReleaseBinding; the
        /// constructor already calls it once.
        /// </summary>
        public void SetupBinding()
        {
            _model.ProgressChanged += OnProgressChanged;
        }

        public void ReleaseBinding()
        {
            _model.ProgressChanged -= OnProgressChanged;
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
            UpdateBar();
        }

        private void NotifyValidityChanged()
        {
            ValidityChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
