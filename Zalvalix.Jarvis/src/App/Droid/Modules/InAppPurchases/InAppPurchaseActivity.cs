/*
 * Registers the in-app purchase module's activity as a single-task activity that handles
 * orientation, screen-size and keyboard changes itself, and reports "InAppPurchaseScreen" as the
 * current analytics screen each time it resumes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Activities;


namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    [Activity(Label = "InAppPurchaseActivity", LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class InAppPurchaseActivity : ModuleActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SetFirebaseCurrentScreen("InAppPurchaseScreen");
        }
    }
}
