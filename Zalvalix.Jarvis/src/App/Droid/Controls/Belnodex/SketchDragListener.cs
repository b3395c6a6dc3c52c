/*
 * A drag listener that acts only on drop: it raises DropEvent, stores the dragged measurement on
 * the view's view model and passes the drop point to the sketch composite. Y is flipped from the
 * view's top-down axis into a bottom-up world axis; for a view 800 high, a drop at y 200 becomes
 * world y 600.
 */
using Android.Content;
using Android.Views;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using System;
using View = Android.Views.View;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchDragListener : Java.Lang.Object, View.IOnDragListener
    {
        private readonly JarvisSketchView _view;
        private readonly SketchCompositeWindow _composite;

        public event EventHandler DropEvent;

        public SketchDragListener(JarvisSketchView view, SketchCompositeWindow composite)
        {
            _view = view;
            _composite = composite;
        }

        public bool OnDrag(View v, DragEvent e)
        {
            if (e.Action == DragAction.Drop)
            {
                DropEvent?.Invoke(this, EventArgs.Empty);

                // Reads a double extra from the intent of the first clip item; GetDoubleExtra
                // yields 0 when the extra is absent.
                var measurement = e.ClipData.GetItemAt(0).Intent.GetDoubleExtra("measuremenr_data_as_double", 0);
                _view.SketchViewModel.LastDraggedMeasurement = measurement;

                var worldPosition = new World2DPoint(e.GetX(), _view.Height - e.GetY());
                _composite.OnDropEvent(worldPosition);
            }

            // Returning true for every action, including the drag-start event, keeps the view
            // receiving the rest of the drag up to the drop.
            return true;
        }
    }
}
