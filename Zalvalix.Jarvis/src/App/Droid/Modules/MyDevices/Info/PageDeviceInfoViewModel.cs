/*
 * Android subclass of the shared device info view model. It supplies the back icon drawable and
 * runs ForgetDevice on a background task without waiting for it.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Jarvis.Shared.Modules.MyDevices.Info;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{
    public class PageDeviceInfoViewModel : PageDeviceInfoViewModelBase
    {
        protected override int GetBackIcon()
        {
            return Resource.Drawable.back_icon;
        }

        protected override void OnForgetDeviceAction()
        {
            // The task is not awaited, so the caller returns at once and any exception stays on
            // the task.
            Task.Factory.StartNew(() =>
            {
                ForgetDevice();
            });
        }
    }
}
