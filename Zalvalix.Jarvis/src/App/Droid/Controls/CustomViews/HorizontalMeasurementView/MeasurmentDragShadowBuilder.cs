/*
 * Draws the drag shadow for a reading. It fills the whole canvas with the highlight colour, then,
 * if the view's drawing cache is enabled and has a bitmap, stretches that bitmap over the same
 * rectangle. The cache is destroyed after each draw.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
    public class MeasurmentDragShadowBuilder : View.DragShadowBuilder
    {
        public MeasurmentDragShadowBuilder(View view) : base(view)
        {
        }

        public override void OnDrawShadow(Canvas canvas)
        {
            base.OnDrawShadow(canvas);

            var view = this.View;
            Bitmap bitmap = null;

            Bitmap cachedBitmap = view.DrawingCache;

            // With no usable cache, the shadow is just the plain highlight rectangle.
            if (view.DrawingCacheEnabled && cachedBitmap != null)
            {
                bitmap = cachedBitmap;
            }

            var paint = new Paint();
            var colorHighliteBackground = view.Resources.GetColor(Resource.Color.colorHighliteBackground, null);

            paint.Color = colorHighliteBackground;

            var rect1 = new Rect(0, 0, canvas.Width, canvas.Height);
            canvas.DrawRect(rect1, paint);

            if (bitmap != null)
            {
                var rect2 = new Rect(0, 0, bitmap.Width, bitmap.Height);
                // The source rectangle is the whole bitmap, scaled into the full canvas rectangle.
                canvas.DrawBitmap(bitmap, rect2, rect1, null);
            }

            view.DestroyDrawingCache();
        }
    }
}
