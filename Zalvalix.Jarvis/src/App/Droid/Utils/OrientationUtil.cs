/*
 * Extension method that maps the shared DeviceOrientation to Android's ScreenOrientation;
 * LandscapeRight becomes ReverseLandscape, and any unlisted value becomes Unspecified, which
 * leaves the choice to the system.
 */
using Android.Content.PM;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.App.Droid.Utils
{
    public static class OrientationUtil
    {
        public static ScreenOrientation ConvertOrientation(this DeviceOrientation deviceOrientation)
        {
            return deviceOrientation switch
            {
                DeviceOrientation.Portrait => ScreenOrientation.Portrait,
                DeviceOrientation.LandscapeLeft => ScreenOrientation.Landscape,
                DeviceOrientation.LandscapeRight => ScreenOrientation.ReverseLandscape,
                _ => ScreenOrientation.Unspecified,
            };
        }
    }
}
