using System;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Holds the drawing elements of one layer and the label size thresholds that scale with zoom.
    /// </summary>
    public class DrawingLayer
    {
        /// <summary>
        /// Labelling is used for line extents and labels on lines as well as labels on area.
        /// This is the base label displayed
        /// </summary>
        protected double LabelLengthTresholdLine;

        /// <summary>
        /// Labelling is used for line extents and labels on lines as well as labels on area
        /// This is the horizontal area displayed
        /// </summary>
        protected double LabelLengthTresholdAreaWidth;

        /// <summary>
        /// Labelling is used for line extents and labels on lines as well as labels on area
        /// This is the vertical area displayed
        /// </summary>
        protected double LabelLengthTresholdAreaHeight;

        private const int RequiredDisplayPointsForLine = 150;
        private const int RequiredDisplayPointsForAreaX = 220;
        private const int RequiredDisplayPointsForAreaY = 180;

        public event EventHandler LayerContentChanged;
        public event EventHandler<ElementVisibiltyChangedEventArgs> ElementVisibiltyChanged;

        protected readonly ElementCollection DrawingElements;

        public DrawingLayer()
        {
            DrawingElements = new ElementCollection();
        }

        public void NotifyLayerChanged()
        {
            if (LayerContentChanged != null)
                LayerContentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The event is raised only when the visibility actually changes, so calling this
        /// repeatedly with the same value stays silent.
        /// </summary>
        public void UpdateVisibility(DrawingElement label, bool isVisibleNow)
        {
            if (label.IsVisible != isVisibleNow)
            {
                label.IsVisible = isVisibleNow;
                NotifyElementVisibiltyChanged(label);
            }
        }

        /// <summary>
        /// The thresholds grow linearly with zoom; at a zoom of 2 they are 300 for lines and 440 by
        /// 360 for areas.
        /// </summary>
        public virtual void SetLabelLengthThreshold(double zoom)
        {
            LabelLengthTresholdLine = RequiredDisplayPointsForLine * zoom;
            LabelLengthTresholdAreaWidth = RequiredDisplayPointsForAreaX * zoom;
            LabelLengthTresholdAreaHeight = RequiredDisplayPointsForAreaY * zoom;
        }

        private void NotifyElementVisibiltyChanged(DrawingElement element)
        {
            if (ElementVisibiltyChanged != null)
            {
                ElementVisibiltyChanged(this, new ElementVisibiltyChangedEventArgs(element));
            }
        }
    }
}
