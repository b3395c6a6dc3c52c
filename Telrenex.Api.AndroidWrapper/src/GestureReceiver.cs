/*
 * Relays gestures from the view to camera and touch handlers, posting every handler call to the GL
 * thread through the map view's QueueEvent. Positions are converted to World2DPoint values.
 * Several calls read the shared ScreenPosition, which BaseView updates on each touch event,
 * instead of their own arguments.
 */
using System;
using Android.Graphics;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service.DataModel;
using Object = Java.Lang.Object;

namespace Telrenex.Api.AndroidWrapper
{
    public class GestureReceiver : Object, IGestureReceiver
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (GestureReceiver));

        private readonly Telrenex.Api.AndroidWrapper.Controls.MapView _view;
        private readonly ICameraHandler _cameraHandler;
        private readonly ITouchHandler _touchHandler;

        public GestureReceiver(Telrenex.Api.AndroidWrapper.Controls.MapView view,  ICameraHandler cameraHandler,
            ITouchHandler touchHandler)
        {
            _view = view;
            _cameraHandler = cameraHandler;
            _touchHandler = touchHandler;
        }

        #region IGestureReceiver Members

        public void OnTapUp(PointF position)
        {
        }

        public void OnSingleTapUp(PointF pos)
        {
            _view.QueueEvent(() => _touchHandler.OnSingleTapUp(new Zalvalix.Utilities.Geometry.World2DPoint(pos.X, pos.Y)));
        }

        /// <summary>
        /// Copies into the existing ScreenPosition; if that PointF has been disposed, a new one is
        /// installed and the copy repeated.
        /// </summary>
        public void SetScreenPosition(PointF screenPosition)
        {
            try
            {
                _view.ScreenPosition.Set(screenPosition);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Point is disposed...", ex);
                var newPoint = new PointF();
                _view.ScreenPosition = newPoint;
                _view.ScreenPosition.Set(screenPosition);
            }
        }

        public void OnSingleTap(PointF pos)
        {
            _view.QueueEvent(() => _touchHandler.OnSingleTapConfirmed(new Zalvalix.Utilities.Geometry.World2DPoint(pos.X, pos.Y)));
        }

        public void OnLongPress(PointF pos)
        {
            _view.QueueEvent(() => _touchHandler.OnLongPress(new Zalvalix.Utilities.Geometry.World2DPoint(pos.X, pos.Y)));
        }

        public void OnDoubleTap(PointF pos)
        {
            _view.QueueEvent(() => _touchHandler.OnDoubleTap(new Zalvalix.Utilities.Geometry.World2DPoint(pos.X, pos.Y)));
        }

        /// <summary>
        /// The center argument is unused: zoom is anchored at the stored screen position, which
        /// during two-finger moves is their flipped midpoint. delta is the scale factor, e.g. 1.05
        /// for a 5% spread.
        /// </summary>
        public void OnZoom(PointF center, float delta)
        {
            _view.QueueEvent(() => _cameraHandler.OnZoomEvent(GetScreenPosition(), delta));
        }

        public void OnSingleMove()
        {
            _view.QueueEvent(() => _touchHandler.OnSingleMove(GetScreenPosition()));
        }

        /// <summary>
        /// position is unused; the handler receives the stored screen position and the scroll
        /// distance carried in toPosition.
        /// </summary>
        public void OnScroll(PointF position, PointF toPosition)
        {
            _view.QueueEvent(
                () =>
                    {
                        var pos = new Zalvalix.Utilities.Geometry.World2DPoint(toPosition.X, toPosition.Y);
                        _cameraHandler.OnScroll(GetScreenPosition(), pos); /*start => end*/
                    });
        }

        public void OnRotate(PointF center, double delta)
        {
            _view.QueueEvent(
                () =>
                    {
                        var pos = new Zalvalix.Utilities.Geometry.World2DPoint(center.X, center.Y);
                        _cameraHandler.OnRotate(pos, delta);
                    });
        }

        public void OnTilt(PointF center, float delta)
        {
            // Nothing to do yet
        }

        public void OnContact()
        {
            _view.QueueEvent(
                () => _touchHandler.OnContact(GetScreenPosition()));
        }

        public void OnNoContact()
        {
            _view.QueueEvent(
                () => _touchHandler.OnNoContact(GetScreenPosition()));
        }

        /// <summary>
        /// Reads ScreenPosition when the queued action runs on the GL thread, not when it was
        /// queued, so it reflects the latest SetScreenPosition by then.
        /// </summary>
        private Zalvalix.Utilities.Geometry.World2DPoint GetScreenPosition()
        {
            return new Zalvalix.Utilities.Geometry.World2DPoint(_view.ScreenPosition.X, _view.ScreenPosition.Y);
        }

        /// <summary>
        /// Called by drag multitouch gesture
        /// </summary>
        /// <param name="deltaX">The change of the x-coordinate of the midpoint of both fingers</param>
        /// <param name="deltaY">The change of the y-coordinate of the midpoint of both fingers</param>
        public void OnTwoFingerDrag(double deltaX, double deltaY)
        {
            // The handler receives a default-constructed point alongside the deltas.
            _view.QueueEvent(() =>
                _cameraHandler.OnTwoFingerDrag(deltaX, deltaY, new Zalvalix.Utilities.Geometry.World2DPoint()));
        }

        #endregion
    }
}
