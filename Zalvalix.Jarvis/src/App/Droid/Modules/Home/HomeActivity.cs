/*
 * Registers the home module activity under a fixed Android name with single-task launch mode, and
 * holds a static flag that starts as true.
 */
using Android.App;
using Android.Content.PM;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    [Activity(Name = "com.alrinor.jarvis.HomeActivity", LaunchMode = LaunchMode.SingleTask)]
    public class HomeActivity : ModuleActivity
    {
        public static bool ShouldShowSubscriptionScreen = true;
    }
}
