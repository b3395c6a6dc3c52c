/*
 * Fragment that only inflates the fragment_splash layout without attaching it to the container. It
 * holds no state, and its OnCreate just calls the base.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace Zalvalix.Jarvis.App.Droid.Modules.License_Agreement
{
    public class SplashFragment : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_splash, container, false);
        }
    }
}
