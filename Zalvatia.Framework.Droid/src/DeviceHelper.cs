/*
 * Wraps Android system services to answer device questions: whether the device counts as locked,
 * which screen orientation is in effect, which package an APK file declares, and whether the GPS
 * provider is enabled.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Runtime;

namespace Zalvatia.Framework.Droid
{
    public static class DeviceHelper
    {
        /// <summary>
        /// The device counts as locked when the keyguard restricts input. It also counts as locked
        /// when the screen is not interactive, which is checked with IsInteractive on SDK 20 and
        /// above and IsScreenOn below that.
        /// </summary>
        public static bool IsDeviceLocked(Context context)
        {
            KeyguardManager kmgr = (KeyguardManager)context.GetSystemService(Context.KeyguardService);
            bool isLocked = kmgr.InKeyguardRestrictedInputMode();
            if (isLocked)
            {
                return true;
            }
            else
            {
                PowerManager pmgr = (PowerManager)context.GetSystemService(Context.PowerService);
                if ((int)Build.VERSION.SdkInt >= 20)
                {
                    return !pmgr.IsInteractive;
                }
                else
                {
                    return !pmgr.IsScreenOn;
                }
            }
        }

        /// <summary>
        /// Works out the device's natural orientation by comparing the current rotation with the
        /// current pixel dimensions, then maps the rotation into that frame. For example, a phone
        /// reporting Rotation90 with 1920x1080 pixels is wider than tall at a quarter turn, so its
        /// natural orientation is portrait and the result is Landscape.
        /// </summary>
        public static ScreenOrientation GetScreenOrientation(Context context)
        {
            IWindowManager windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            SurfaceOrientation screenOrientation = windowManager.DefaultDisplay.Rotation;

            DisplayMetrics dm = new DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(dm);

            // if the device's natural orientation is portrait:
            if (((screenOrientation == SurfaceOrientation.Rotation0
                    || screenOrientation == SurfaceOrientation.Rotation180) && dm.HeightPixels > dm.WidthPixels ||
                 (screenOrientation == SurfaceOrientation.Rotation90
                  || screenOrientation == SurfaceOrientation.Rotation270) && dm.WidthPixels > dm.HeightPixels))
            {
                switch (screenOrientation)
                {
                    case SurfaceOrientation.Rotation0:
                        return Android.Content.PM.ScreenOrientation.Portrait;
                    case SurfaceOrientation.Rotation90:
                        return Android.Content.PM.ScreenOrientation.Landscape;
                    case SurfaceOrientation.Rotation180:
                        return Android.Content.PM.ScreenOrientation.ReversePortrait;
                    case SurfaceOrientation.Rotation270:
                        return Android.Content.PM.ScreenOrientation.ReverseLandscape;
                    default:
                        return Android.Content.PM.ScreenOrientation.Portrait;
                }
            }
            // if the device's natural orientation is landscape or if the device
            // is square:
            else
            {
                // A square display matches neither strict comparison, so it is handled here as if
                // it were naturally landscape.
                switch (screenOrientation)
                {
                    case SurfaceOrientation.Rotation0:
                        return Android.Content.PM.ScreenOrientation.Landscape;
                    case SurfaceOrientation.Rotation90:
                        return Android.Content.PM.ScreenOrientation.Portrait;
                    case SurfaceOrientation.Rotation180:
                        return Android.Content.PM.ScreenOrientation.ReverseLandscape;
                    case SurfaceOrientation.Rotation270:
                        return Android.Content.PM.ScreenOrientation.ReversePortrait;
                    default:
                        return Android.Content.PM.ScreenOrientation.Landscape;
                }
            }
        }

        public static string GetPackageName(Context context, string pathToApk)
        {
            // Passing flags of 0 requests only basic package information. The `!` only silences
            // the nullable warning, so a null result would throw when PackageName is read.
            return context.PackageManager.GetPackageArchiveInfo(pathToApk, 0)!.PackageName;
        }

        /// <summary>
        /// Uses the application context rather than a caller's context. Returns false if the
        /// location service is unavailable or the GPS provider is disabled.
        /// </summary>
        public static bool IsGpsAvailable()
        {
            Context context = Application.Context;
            LocationManager? locationManager = context.GetSystemService(Context.LocationService) as LocationManager;
            bool gps_enabled = locationManager is not null && locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            return gps_enabled;
        }
    }
}
