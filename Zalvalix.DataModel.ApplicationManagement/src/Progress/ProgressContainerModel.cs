/*
 * Wraps a progress circle and a progress bar behind one lock and adds a blur flag, so callers on
 * different threads change the overlay only through this class. Each change to the children or the
 * flag happens inside the lock. The container raises its own events only after the lock is
 * released, so a handler that calls back into the container does not run while the lock is held.
 * The child models raise their own ProgressChanged from inside the lock.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Progress
{
    /// <summary>
    /// The progress overlay of one module: a progress circle, a progress bar and a blurred screen.
    /// IsInProgress holds while the circle runs or the bar is shown; HideAll ends all three.
    /// </summary>
    public class ProgressContainerModel
    {
        private readonly object _lock = new object();

        public event EventHandler ProgressChanged;

        public event EventHandler BlurChanged;

        public ProgressCircleModel ProgressCircleModel { get; } = new ProgressCircleModel();

        public ProgressBarModel ProgressBarModel { get; } = new ProgressBarModel();

        public bool IsBlured { get; private set; }

        public bool IsInProgress => ProgressCircleModel.InProgress || ProgressBarModel.Visible;

        public void ShowProgressCircle()
        {
            ShowProgressCircle(string.Empty);
        }

        public void ShowProgressCircle(string textId)
        {
            ShowProgressCircle(textId, new string[0]);
        }

        public void ShowProgressCircle(string textId, string[] substitution)
        {
            lock (_lock)
            {
                ProgressCircleModel.Show(textId, substitution);
            }
            NotifyProgressChanged();
        }

        public void StartProgressBar()
        {
            lock (_lock)
            {
                ProgressBarModel.Start();
            }
            NotifyProgressChanged();
        }

        public void SetProgressBarProgress(int progress)
        {
            lock (_lock)
            {
                // Only the bar's own event fires here. The container's ProgressChanged is not
                // raised for a progress step, so container listeners see the start and the end but
                // not each percent.
                ProgressBarModel.SetProgress(progress);
            }
        }

        /// <summary>
        /// Blurs the screen without a circle, for example while a picture is taken.
        /// </summary>
        public void BlurScreen()
        {
            lock (_lock)
            {
                IsBlured = true;
            }
            NotifyBlurChanged();
        }

        public void HideAll()
        {
            bool wasBlured;
            lock (_lock)
            {
                ProgressCircleModel.Hide();
                ProgressBarModel.Hide();
                // The old blur state is read inside the lock, so BlurChanged is raised only when
                // the blur went from on to off. HideAll on an unblurred screen raises
                // ProgressChanged alone.
                wasBlured = IsBlured;
                IsBlured = false;
            }
            if (wasBlured)
            {
                NotifyBlurChanged();
            }
            NotifyProgressChanged();
        }

        private void NotifyProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyBlurChanged()
        {
            BlurChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
