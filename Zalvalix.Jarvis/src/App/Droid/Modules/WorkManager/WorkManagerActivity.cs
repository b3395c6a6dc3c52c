/*
 * Module activity that sets its Firebase current-screen name to WorkManager on each resume;
 * single-task launch mode keeps at most one instance in its task.
 */
using Android.App;
using Android.Content.PM;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager
{
    [Activity(LaunchMode = LaunchMode.SingleTask)]
    public class WorkManagerActivity : ModuleActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SetFirebaseCurrentScreen("WorkManager");
        }
    }
}
