using System;

namespace Zalvalix.DataModel.ApplicationManagement.Progress
{
    /// <summary>
    /// State of the progress bar: visible while a counted job runs, its progress in percent and
    /// whether that progress is valid. Raises ProgressChanged on every change.
    /// </summary>
    public class ProgressBarModel
    {
        public event EventHandler ProgressChanged;

        public bool Visible { get; private set; }

        public int Progress { get; private set; }

        public bool Validity { get; private set; }

        public string TextId { get; private set; } = string.Empty;

        public string[] Substitution { get; private set; } = new string[0];

        internal void Start()
        {
            Visible = true;
            Progress = 0;
            Validity = true;
            NotifyProgressChanged();
        }

        internal void SetProgress(int progress)
        {
            Progress = progress;
            NotifyProgressChanged();
        }

        internal void Hide()
        {
            Visible = false;
            Validity = false;
            NotifyProgressChanged();
        }

        private void NotifyProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
