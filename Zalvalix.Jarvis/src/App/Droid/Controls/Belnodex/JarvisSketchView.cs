/*
 * A sketch view that passes Android drag and touch input on to the sketch composite and its view
 * model. Init builds a drag listener bound to this view and Composite, plus a touch listener, and
 * registers both with the view. OnResume subscribes to their drop and click events and OnPause
 * removes those subscriptions, so SketchViewModel is notified only between those two calls.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using System;
using Rect = Android.Graphics.Rect;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class JarvisSketchView : SketchView
    {
        private SketchDragListener _sketchDragListener;
        private SketchClickListener _sketchClickListener;

        /// <summary>
        /// A direct cast, so an InvalidCastException is thrown if ViewModel holds a non-null object
        /// of another type.
        /// </summary>
        public SketchOnGridViewModel SketchViewModel => (SketchOnGridViewModel)ViewModel;

        public JarvisSketchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public JarvisSketchView(Context context, IAttributeSet attrs, StyleManager styleManager) : base(context, attrs, styleManager)
        {
            Init();
        }

        /// <summary>
        /// Both constructors run this once after the base constructor. The listeners are created
        /// and registered here, but their events are only handled after OnResume attaches the
        /// handlers.
        /// </summary>
        private void Init()
        {
            _sketchDragListener = new SketchDragListener(this, Composite);
            _sketchClickListener = new SketchClickListener();
            SetOnDragListener(_sketchDragListener);
            SetOnTouchListener(_sketchClickListener);
        }

        /// <summary>
        /// Passes the flag straight to the composite's IgonerAreaMeasurments.
        /// </summary>
        public void IgnoreAreaMeasurements(bool ignore)
        {
            Composite.IgonerAreaMeasurments(ignore);
        }

        public override void OnResume()
        {
            base.OnResume();
            _sketchDragListener.DropEvent += OnDropEvent;
            _sketchClickListener.ClickEvent += OnClickEvent;
        }

        public override void OnPause()
        {
            base.OnPause();
            _sketchDragListener.DropEvent -= OnDropEvent;
            _sketchClickListener.ClickEvent -= OnClickEvent;
        }

        private void OnClickEvent(object sender, EventArgs e)
        {
            SketchViewModel.NotifyClickEvent();
        }
        private void OnDropEvent(object sender, EventArgs e)
        {
            SketchViewModel.NotifyDropEvent();
        }
    }
}
