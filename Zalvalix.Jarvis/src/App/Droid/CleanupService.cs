/*
 * An Android service that the system never restarts on its own. When the app's task is removed
 * from recents, it disconnects every device that the application's device abstraction reports as
 * connected. Binding returns a binder that only hands back the service instance, so a bound client
 * can call the service directly.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.GarnoRix.Wrapper;


namespace Zalvalix.Jarvis.App.Droid
{
    [Service(Exported=false, Label="CleanupService")]
    [IntentFilter(new String[]{"argos.android.CleanupService"})]
    // Service here is Android.App.Service (the bare name would find the Zalvalix.Service namespace).
    public class CleanupService : global::Android.App.Service
    {
        IBinder binder;
	
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // NotSticky means the service is not restarted after its process is killed, and a
            // start request does nothing else.
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            // Each bind creates a new binder and overwrites the previous one.
            binder = new CleanupServiceBinder(this);
            return binder;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            // The cast requires the application context to be a DistoApplication; when the broker
            // is null, the disconnect loop is skipped.
            var deviceBroker = ((DistoApplication)global::Android.App.Application.Context).DistoDeviceAbstraction;

            if (deviceBroker != null)
            {
                foreach (var device in deviceBroker.ConnectedDevices())
                {
                    device.Disconnect();
                }
            }

            base.OnTaskRemoved(rootIntent);
        }
    }

	public class CleanupServiceBinder : Binder
    {
        readonly CleanupService service;

        public CleanupServiceBinder (CleanupService service)
        {
            this.service = service;
        }

        public CleanupService GetCleanupService ()
        {
            return service;
        }
    }
}
