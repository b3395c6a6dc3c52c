using Android.App;
using Android.Content.PM;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.About
{
    /// <summary>
    /// Hosts the about module (ModuleJarvisAboutModel), whose page shows the app and device information.
    /// </summary>
    [Activity(Label = "AboutActivity", LaunchMode = LaunchMode.SingleTask)]
    public class AboutActivity : ModuleActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SetFirebaseCurrentScreen("About");
        }
    }
}
