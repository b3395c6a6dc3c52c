/*
 * Hosts an OpenGL ES 2 surface that turns raw touch events into gesture calls on a GestureReceiver
 * and runs rendering commands on the GL thread. Each touch event first updates the receiver's
 * screen position and this view's tap, scale and single-move state. It is then fed to a scale, a
 * tap/scroll, a rotation and a drag detector, in that order. Commands go through Execute, which
 * runs them at once, posts them to the render thread, or buffers them until ExecutePendingCommands
 * while ContextValid is false. Receiver must be set before the first touch event, since the
 * detectors are only built there.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Zalvatia.Framework.Logging;
using Javax.Microedition.Khronos.Opengles;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.ViewUtilities;
using EGLContext = Javax.Microedition.Khronos.Egl.EGLContext;
using EGLDisplay = Javax.Microedition.Khronos.Egl.EGLDisplay;
using IEGL10 = Javax.Microedition.Khronos.Egl.IEGL10;

namespace Telrenex.Api.AndroidWrapper.Controls
{
    /// <summary>
    /// This is the base view class for OpenGl using android glSurfaceView.
    /// The class provides the gesture detection on android
    /// </summary>
    public class BaseView : GLSurfaceView, IRotationGestureListener, IDragGestureListener
    {
        #region Constants (8)

        private const int ScrollThreshold160Dpi = 10;
        /// <summary>
        /// OpenGL ES 2 client version and an 8-bit-per-channel RGBA surface with 24-bit depth and
        /// 8-bit stencil, applied in Init.
        /// </summary>
        private const int EglContextClientVersion = 2;
        private const int RedSize = 8;
        private const int GreenSize = 8;
        private const int BlueSize = 8;
        private const int AlphaSize = 8;
        private const int DepthSize = 24;
        private const int StencilSize = 8;

        #endregion Constants

        #region Fields (15)

        /// <summary>
        /// Commands that arrived while ContextValid was false, kept in arrival order until
        /// ExecutePendingCommands runs them.
        /// </summary>
        private readonly IList<Action> _mapCommands = new List<Action>();
        
        /// <summary>
        /// Only read in this class; while false, Execute buffers non-configuration commands instead
        /// of posting them to the render thread.
        /// </summary>
        protected bool ContextValid;

        private GestureDetector _gestureDetector;
        private ScaleGestureDetector _scaleGestureDetector;
        private ScaleGestureListener _scaleGestureListener;
        private GestureReceiver _gestureReceiver;
        private RotationGestureDetector _rotationGestureDetector;
        private DragGestureDetector _dragGestureDetector;
        private float _downX;
        private float _downY;
        private bool _isOnClick;
        private bool _inScale;
        protected ILogger Logger;
        /// <summary>
        /// Samples two-finger moves in batches of more than eight to classify the gesture; its
        /// Center feeds the screen position during multi-finger moves and its StartCenter anchors
        /// rotation.
        /// </summary>
        private readonly MotionDetector _motionDetector = new MotionDetector(8);
        private readonly int _scrollThreshold;

        #endregion Fields

        #region Constructors (1)
        public BaseView(Context context, IAttributeSet attrs, ILogger logger) : base(context, attrs)
        {
            Logger = logger;
            // Runs in the constructor because GLSurfaceView accepts the client version and config
            // chooser only before a renderer is attached.
            Init();
            // Density-scaled pixel threshold, truncated to int: at density 1.5 it is 15 px, at 2.0
            // it is 20 px.
            _scrollThreshold = (int) (ScrollThreshold160Dpi*Application.Context.Resources.DisplayMetrics.Density);
        }
        #endregion Constructors

        #region Properties (1)

        public GestureReceiver Receiver
        {
            get { return _gestureReceiver; }

            set
            {
                // Detectors are rebuilt only when a different receiver is assigned; assigning the
                // same instance again keeps the current detectors and their tracking state.
                if (_gestureReceiver != value)
                {
                    _gestureReceiver = value;
                    _gestureDetector = new GestureDetector(Context,
                                                           new GestureListener(this, _gestureReceiver));

                    // Long press stays on unless a derived view overrides IsLongPressEnabled.
                    _gestureDetector.IsLongpressEnabled = IsLongPressEnabled();
                    _scaleGestureListener = new ScaleGestureListener(_gestureReceiver);
                    _scaleGestureDetector = CreateScaleGestureDetector(_scaleGestureListener);
                    _rotationGestureDetector = new RotationGestureDetector(this);
                    _dragGestureDetector = new DragGestureDetector(this);
                }
            }
        }

        #endregion Properties

        #region Methods (12)

        protected virtual bool IsLongPressEnabled()
        {
            return true;
        }

        private void Init()
        {
            SetEGLContextClientVersion(EglContextClientVersion);
            SetEGLConfigChooser(RedSize, GreenSize, BlueSize,
                                AlphaSize, DepthSize, StencilSize);
        }

        private ScaleGestureDetector CreateScaleGestureDetector(ScaleGestureListener gestureListener)
        {
            return new ScaleGestureDetector(Context, gestureListener);
        }

        /// <summary>
        /// Always returns true so the view keeps receiving the rest of the gesture (Move, Up) even
        /// when handling threw; failures are only logged.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                HandleTouchEvent(e);
            }
            catch (System.Exception ex)
            {
                Logger.Error("Failed to handle touch event", ex);
            }

            return true;
        }

        private void HandleTouchEvent(MotionEvent e)
        {
            // Flips y to a bottom-left origin, as OpenGL uses: with Height 800 a touch at y 100
            // becomes 700. With no Receiver set this call throws and OnTouchEvent logs it.
            var point = new PointF(e.GetX(), Height - e.GetY());
            _gestureReceiver.SetScreenPosition(point);

            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    _gestureReceiver.OnContact();
                    // Starts a fresh sample batch and records the down point that later
                    // single-finger moves are measured against.
                    _motionDetector.Clear();
                    _downX = e.GetX();
                    _downY = e.GetY();
                    _isOnClick = true;
                    break;

                case MotionEventActions.PointerUp:
                    // PointerCount still includes the lifting finger, so a count of 2 means one
                    // finger remains and scale mode ends; with three or more fingers scale mode
                    // stays on and the tap/scroll detector stays muted.
                    _inScale = !(e.PointerCount == 2);
                    break;
                // Cancel clears the flags without calling OnNoContact, unlike Up.
                case MotionEventActions.Cancel:
                    _inScale = false;
                    _isOnClick = false;
                    break;
                case MotionEventActions.Up:
                    _isOnClick = false;
                    _gestureReceiver.OnNoContact();
                    _inScale = false;
                    break;
                case MotionEventActions.PointerDown:
                    _motionDetector.Clear();
                    // A second finger rules out a click and restarts sampling for the two-finger
                    // gesture.
                    _isOnClick = false;
                    break;

                case MotionEventActions.Move:
                    // _isOnClick stays true across moves, so once the threshold is passed
                    // OnSingleMove fires on every further single-finger Move outside scale mode.
                    if (e.PointerCount == 1 && _isOnClick)
                    {
                        // Example with threshold 20: down at (100,100), a move to (115,125) has dy
                        // 25 and fires; a move to (110,115) does not.
                        if (Math.Abs(_downX - e.GetX()) > _scrollThreshold || Math.Abs(_downY - e.GetY()) > _scrollThreshold)
                        {
                            if (!_inScale)
                            {
                                _gestureReceiver.OnSingleMove();
                            }
                        }
                    }

                    // The motion detector only samples exactly two pointers, so with three fingers
                    // Center keeps its last two-finger value. The flipped midpoint replaces the
                    // screen position that later queued receiver calls read.
                    if (e.PointerCount >= 2)
                    {
                        _inScale = true;
                        _motionDetector.Add(e);
                        var screenPos = new PointF(_motionDetector.Center.X, Height - _motionDetector.Center.Y);
                        _gestureReceiver.SetScreenPosition(screenPos);
                    }
                    break;
            }
            // Runs after the switch so _inScale already reflects this event when the tap/scroll
            // detector is gated.
            OnGestureDetectorTouchEvent(e);
        }

        private void OnGestureDetectorTouchEvent(MotionEvent e)
        {
            try
            {
                // Every detector call that throws ObjectDisposedException is retried once on a
                // newly created detector; a second failure propagates to OnTouchEvent's handler.
                _scaleGestureDetector.OnTouchEvent(e);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Error("ScaleGestureDetecotr has been disposed, try to recreate it.", ex);
                _scaleGestureDetector = CreateScaleGestureDetector(_scaleGestureListener);
                _scaleGestureDetector.OnTouchEvent(e);
            }
            try
            {
                // While _inScale is set, the tap/scroll detector gets no events, so taps, long
                // presses and scrolls do not fire during multi-finger gestures.
                if (!_inScale)
                    _gestureDetector.OnTouchEvent(e);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Error("GestureDetecotr has been disposed, try to recreate it.", ex);
                _gestureDetector = new GestureDetector(Context,
                                                       new GestureListener(this, _gestureReceiver));
                _gestureDetector.OnTouchEvent(e);
            }   
            
            try
            {
                _rotationGestureDetector.OnTouchEvent(e);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Error("RotationGestureDetecotr has been disposed, try to recreate it.", ex);
                _rotationGestureDetector = new RotationGestureDetector(this);
                _rotationGestureDetector.OnTouchEvent(e);
            }

            try
            {
                _dragGestureDetector.OnTouchEvent(e);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Error("DragGestureDetecotr has been disposed, try to recreate it.", ex);
                _dragGestureDetector = new DragGestureDetector(this);
                _dragGestureDetector.OnTouchEvent(e);
            }
        }

        protected void ExecuteCreateLayerCommand(int compositeId, Layer layer, bool configuration)
        {
            // The service call is wrapped in a closure so Execute can run it now, queue it or
            // buffer it.
            Action command = delegate
                                 {
                                     TelrenexService.Instance.Execute(compositeId, layer);
                                 };
            Execute(command, configuration);
        }

        protected void ExecuteJsonCommand(int compositeId, string command, bool configuration)
        {
            Action mapcommand = delegate
                                    {
                                        TelrenexService.Instance.Execute(compositeId, command);
                                    };
            Execute(mapcommand, configuration);
        }

        protected void ExecuteLayerCommand(int compositeId, LayerCommand cmd, bool configuration)
        {
            Action mapcommand = () => TelrenexService.Instance.Execute(compositeId, cmd);
            Execute(mapcommand, configuration);
        }

        /// <summary>
        /// Configuration commands run synchronously on the calling thread regardless of
        /// ContextValid. Others are posted to the GL thread through QueueEvent when the context is
        /// valid, or buffered otherwise; exceptions are logged, not rethrown.
        /// </summary>
        public void Execute(Action action, bool configuration)
        {
            if (configuration)
            {
                ExecuteExceptionAware(action, "Failed to execute command");
                return;
            }
            
            if (ContextValid)
            {
                QueueEvent(() => ExecuteExceptionAware(action, "Failed to execute command"));
            }
            else
            {
                // Buffered actions are stored bare; ExecutePendingCommands adds the exception
                // handling when it runs them.
                _mapCommands.Add(action);
            }
        }

        /// <summary>
        /// Runs buffered commands synchronously on the calling thread, in order, each isolated so a
        /// failure is logged and the rest still run. While ContextValid is false it does nothing
        /// and keeps the buffer.
        /// </summary>
        protected void ExecutePendingCommands()
        {
            if (!ContextValid)
                return;
            foreach (var action in _mapCommands)
            {
                ExecuteExceptionAware(() => action(), "Failed to execute action");
            }
            // Cleared after the loop, so each buffered action runs exactly once whether it
            // succeeded or not.
            _mapCommands.Clear();
        }

        /// <summary>
        /// Swallows any exception after logging it with errorMessage; callers get no failure
        /// signal.
        /// </summary>
        protected void ExecuteExceptionAware(Action action, string errorMessage)
        {
            try
            {
                action();
            }
            catch (System.Exception ex)
            {
                Logger.Error(errorMessage, ex);
            }
        }

        #endregion
        #region IRotationGestureListener Members

        /// <summary>
        /// Rotation is reported about StartCenter, the two-finger midpoint the motion detector
        /// recorded before classifying the gesture, as raw view coordinates.
        /// </summary>
        public void OnRotate(double angle)
        {
            _gestureReceiver.OnRotate(_motionDetector.StartCenter, angle);
        }

        #endregion
        #region IDragGestureListener Members

        public void OnTwoFingerDrag(double deltaX, double deltaY)
        {
            _gestureReceiver.OnTwoFingerDrag(deltaX, deltaY);
        }

        #endregion
    }
}
