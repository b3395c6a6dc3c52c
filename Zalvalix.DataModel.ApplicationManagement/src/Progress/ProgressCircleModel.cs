using System;

namespace Zalvalix.DataModel.ApplicationManagement.Progress
{
    /// <summary>
    /// State of the progress circle overlay: whether work runs, the text id with its substitutions,
    /// and whether the spinner and the blur are shown. Raises ProgressChanged on every change.
    /// </summary>
    public class ProgressCircleModel
    {
        public event EventHandler ProgressChanged;

        public bool InProgress { get; private set; }

        public bool ShowCircle { get; private set; }

        public bool ShowBlur { get; private set; }

        public string TextId { get; private set; } = string.Empty;

        public string[] Substitution { get; private set; } = new string[0];

        internal void Show(string textId, string[] substitution)
        {
            TextId = textId ?? string.Empty;
            Substitution = substitution ?? new string[0];
            InProgress = true;
            ShowCircle = true;
            ShowBlur = true;
            NotifyProgressChanged();
        }

        internal void Hide()
        {
            InProgress = false;
            ShowCircle = false;
            ShowBlur = false;
            NotifyProgressChanged();
        }

        private void NotifyProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
