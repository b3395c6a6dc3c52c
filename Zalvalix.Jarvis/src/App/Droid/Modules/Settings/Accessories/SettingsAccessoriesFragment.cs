/*
 * Shows one switch for the device auto-connect setting, seeded from the view model when the view
 * is created. On pause, it writes the switch back to the view model and logs an on or off event,
 * but only if the value differs from the seeded one.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomSwitch;
using Zalvalix.Jarvis.Shared.Modules.Settings.Accessories;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Accessories
{
	public class SettingsAccessoriesFragment : PageFragment<PageSettingsAccessoriesViewModelBase>
	{
		#region Members

		private Switch _switchAutoConnect;
		/// <summary>
		/// Holds the value read from the view model in OnViewCreated. OnPause compares against it
		/// but does not refresh it, so a later pause still compares with this first value.
		/// </summary>
		private bool _currentState;

		#endregion // Members

		#region Methods

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			return inflater.Inflate(Resource.Layout.frament_settings_accessories, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			TextView textView = (TextView) view.FindViewById(Resource.Id.settingsAccessoriesDeviceAutoConnectText);
			textView.Text = ViewModel.DeviceAutoConnectString;

			_switchAutoConnect = (Switch) view.FindViewById(Resource.Id.settingsAccessoriesDeviceAutoConnectSwitch);
			_currentState = ViewModel.DeviceAutoConnect;
			_switchAutoConnect.Checked = _currentState;
		}

		public override void OnPause()
		{
			base.OnPause ();

			bool newState = _switchAutoConnect.Checked;
			if (_currentState != newState) 
			{
				ViewModel.DeviceAutoConnect = newState;

				if(newState)
					LogFirebaseEvent("AutoConnectOn");
				else
					LogFirebaseEvent("AutoConnectOff");
			}
		}

		#endregion // Methods
	}
}
