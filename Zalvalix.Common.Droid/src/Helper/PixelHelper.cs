/*
 * Converts between physical pixels and density-independent pixels using the default display's
 * density, read fresh from the window manager on each call.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Zalvalix.Common.Droid.Helper
{
    public class PixelHelper
    {
        public static int PixelToDp(int pixel, Context context)
        {
            var displayMetrics = new DisplayMetrics();
            var windowManager = context.ApplicationContext.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);
            var density = displayMetrics.Density;
            // The cast truncates toward zero, so 100 px at density 2.75 gives 36.36 and returns
            // 36.
            return (int)(pixel / density);
        }
        public static int DpToPixel(int dp, Context context)
        {
            var displayMetrics = new DisplayMetrics();
            var windowManager = context.ApplicationContext.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);
            var density = displayMetrics.Density;
            // This also truncates: 10 dp at density 2.75 gives 27.5 and returns 27, so a round
            // trip can lose a pixel.
            return (int)(dp * density);
        }
       
    }
}
