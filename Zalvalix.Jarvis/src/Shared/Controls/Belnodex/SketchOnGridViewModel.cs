/*
 * A sketch view model that lets the view raise drop and click events and passes on the last
 * dragged measurement exactly once.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchOnGridViewModel : SketchViewModel
    {
        public event EventHandler DropEvent;
        public event EventHandler ClickEvent;


        private double _lastSelectedMeasurment;

        /// <summary>
        /// Reading resets the value to NaN. For example, after setting 2.5, the first read returns
        /// 2.5 and the next returns NaN until it is set again. Before any set, the field holds 0.0,
        /// not NaN.
        /// </summary>
        public double LastDraggedMeasurement
        {
            get
            {
                double m = _lastSelectedMeasurment;
                _lastSelectedMeasurment = Double.NaN;
                return m;
            }
            set
            {
                _lastSelectedMeasurment = value;
            }
        }

        public void NotifyDropEvent()
        {
            DropEvent?.Invoke(this, EventArgs.Empty);
        }

        public void NotifyClickEvent()
        {
            ClickEvent?.Invoke(this, EventArgs.Empty);
        }

        public SketchOnGridViewModel()
            : base()
        { }
    }
}
