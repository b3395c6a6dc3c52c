/*
 * Abstract Android view model base that exposes the running application context as
 * IDistoJarvisApplication.
 */
using Android.App;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.App.Droid.Base.ViewModels
{
    public abstract class ViewModelDroid : IViewModel
    {
        public IDistoJarvisApplication DistoApplication => (IDistoJarvisApplication)Application.Context;

    }

}
