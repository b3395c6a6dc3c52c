/*
 * Android settings activity, launched single-task, that reports "Settings" as the current Firebase
 * screen each time it resumes, after the base resume.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings
{
    [Activity(Label = "SettingsActivity", LaunchMode = LaunchMode.SingleTask)]
    public class SettingsActivity : ModuleActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SetFirebaseCurrentScreen("Settings");
        }
    }
}
