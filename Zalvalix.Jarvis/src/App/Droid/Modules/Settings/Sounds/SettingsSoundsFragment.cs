/*
 * Shows the in-app sounds switch. OnViewCreated fills in the label and sets the switch from the
 * view model's ShouldPlaySounds, keeping that starting value. OnPause compares the switch with the
 * kept value, and only on a difference writes the new value back and logs an on or off analytics
 * event.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Modules.Settings.Sounds;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Sounds
{
    public class SettingsSoundsFragment : PageFragment<PageSettingsSoundsViewModelBase>
    {
        #region fields

        private Switch _soundsSwitch;
        private bool _currentStateSounds;

        #endregion


        #region method

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.settings_sounds_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var playSoundsTextView = view.FindViewById<TextView>(Resource.Id.SettingsSoundsPlayTextView);
            playSoundsTextView.Text = ViewModel.PlaySoundsString;

            _soundsSwitch = view.FindViewById<Switch>(Resource.Id.SettingsSoundsSwitch);

            _currentStateSounds = ViewModel.ShouldPlaySounds;

            _soundsSwitch.Checked = _currentStateSounds;
        }

        public override void OnPause()
        {
            base.OnPause();

            var newStateFlash = _soundsSwitch.Checked;

            // Turning the switch on and off again before pausing writes nothing and logs nothing,
            // because the final state matches the kept value.
            if (_currentStateSounds != newStateFlash)
            {
                ViewModel.ShouldPlaySounds = newStateFlash;

                string eventType = newStateFlash ? "InAppSoundsOn" : "InAppSoundsOff";
                LogFirebaseEvent(eventType);
            }
        }
        #endregion
    }
}
