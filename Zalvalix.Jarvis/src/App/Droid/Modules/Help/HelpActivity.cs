using Android.App;
using Android.Content.PM;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.Help
{
    /// <summary>
    /// Hosts the help module (ModuleJarvisHelpModel), whose page shows the help videos.
    /// </summary>
    [Activity(Label = "HelpActivity", LaunchMode = LaunchMode.SingleTask)]
    public class HelpActivity : ModuleActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SetFirebaseCurrentScreen("Help");
        }
    }
}
