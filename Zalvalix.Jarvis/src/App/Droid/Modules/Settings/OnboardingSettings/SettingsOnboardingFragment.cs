/*
 * Shows one switch per onboarding flow (measure plan, smart room, sketch on photo, sketch plan,
 * measure 3D, start screen and what's new screen) deciding whether that flow is shown again.
 * OnViewCreated reveals the feature rows the configuration enables, seeds each switch from the
 * view model and records that value. OnPause compares every switch with its recorded value and,
 * only on a change, writes the view model and logs an on/off event. The start-screen and
 * what's-new switches also persist a negated flag to shared preferences and mark the screens as
 * already presented in the app context.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.OnboardingSettings
{
	public class SettingsOnboardingFragment : PageFragment<PageSettingsOnboardingViewModel>
	{
		#region Members

		/// <summary>
		/// Each flow has a container, a switch and a recorded state. The container is assigned only
		/// when its row is made visible, while the switch is always looked up.
		/// </summary>
		LinearLayout _measurePlanContainer;
		Switch _measurePlanOnboardingSwitch;
		bool _currentStateOnboardingMeasurePlane;

		LinearLayout _smartRoomContainer;
		Switch _smartRoomOnboardingSwitch;
		bool _currentStateOnboardingSmartRoom;

		LinearLayout _sketchOnPhotoContainer;
		Switch _sketchOnPhotoOnboardingSwitch;
		bool _currentStateOnboardingSketchOnPhoto;

		LinearLayout _sketchPlanContainer;
		Switch _sketchPlanOnboardingSwitch;
		bool _currentStateOnboardingSketchPlan;

		LinearLayout _measure3DContainer;
		Switch _measure3DOnboardingSwitch;
		bool _currentStateOnboardingMeasure3D;

		LinearLayout _startScreenLayout;
		Switch _startScreenOnboardingSwitch;
		bool _currentStateOnboardingStartScreen;

		LinearLayout _whatsNewScreenLayout;
		Switch _whatsNewScreenOnboardingSwitch;
		bool _currentStateOnboardingWhatsNewScreen;

		#endregion // Members

		#region Methods

		/// <summary>
		/// Only inflates the layout; OnViewCreated does all lookups.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			return inflater.Inflate(Resource.Layout.frament_settings_onboarding, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// A feature row becomes visible only when the feature is enabled and, for measure
			// plan, sketch on photo and sketch plan, at least one onboarding is configured.
			// Otherwise its visibility stays as the layout defines it.
			if (ViewModel.ConfigData.IsMeasurePlanVisible && ViewModel.ConfigData.MeasurePlanOnboardings.Count > 0)
			{
				_measurePlanContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingMeasurePlanContainer);
				_measurePlanContainer.Visibility = ViewStates.Visible;
				TextView textView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingMeasurePlanSettingsText);
				textView.Text = ViewModel.OnboardingMeasurPlanString;
			}

			// Smart room and measure 3D need only their visibility flag, with no onboarding count
			// check.
			if (ViewModel.ConfigData.IsSmartRoomVisible)
			{
				_smartRoomContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingSmartRoomContainer);
				_smartRoomContainer.Visibility = ViewStates.Visible;
				TextView textView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingSmartRoomSettingsText);
				textView.Text = ViewModel.OnboardingSmartRoomString;
			}

			if (ViewModel.ConfigData.IsSketchOnPhotoVisible && ViewModel.ConfigData.SketchOnPhotoOnboardings.Count > 0)
			{
				_sketchOnPhotoContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingSketchOnPhotoContainer);
				_sketchOnPhotoContainer.Visibility = ViewStates.Visible;
				TextView textView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingSketchOnPhotoSettingsText);
				textView.Text = ViewModel.OnboardingSketchOnPhotoString;
			}

			if (ViewModel.ConfigData.IsMeasure3DVisible)
			{
				_measure3DContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingMeasure3DContainer);
				_measure3DContainer.Visibility = ViewStates.Visible;
				TextView textView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingMeasure3DSettingsText);
				textView.Text = ViewModel.OnboardingMeasure3DString;
			}

			if (ViewModel.ConfigData.IsSketchPlanVisible && ViewModel.ConfigData.SketchPlanOnboardings.Count > 0)
			{
				_sketchPlanContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingSketchPlanContainer);
				_sketchPlanContainer.Visibility = ViewStates.Visible;
				TextView textView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingSketchPlanSettingsText);
				textView.Text = ViewModel.OnboardingSketchPlanString;
			}

			// Start screen 
			TextView startScreenTextView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingStartScreenSettingsText);
			// The start-screen and what's-new labels are filled regardless of configuration;
			// whether their rows show is decided later in the two visibility methods.
			startScreenTextView.Text = ViewModel.OnboardingStartScreenString;

			// What's new screen
			TextView whatsNewScreenTextView = (TextView) view.FindViewById(Resource.Id.settingsOnboardingWhatsNewScreenSettingsText);
			whatsNewScreenTextView.Text = ViewModel.OnboardingWhatsNewScreenString;

			// Switches
			_measurePlanOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingMeasurePlanSettingsSwitch);
			// Switches are looked up and seeded even for hidden rows, so OnPause can read every
			// switch without null checks.
			_currentStateOnboardingMeasurePlane = ViewModel.ShouldShowOnboardingMeasurePlan;
			_measurePlanOnboardingSwitch.Checked = _currentStateOnboardingMeasurePlane;

			_smartRoomOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingSmartRoomSettingsSwitch);
			_currentStateOnboardingSmartRoom = ViewModel.ShouldShowOnboardingSmartRoom;
			_smartRoomOnboardingSwitch.Checked = _currentStateOnboardingSmartRoom;

			_sketchOnPhotoOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingSketchOnPhotoSettingsSwitch);
			_currentStateOnboardingSketchOnPhoto = ViewModel.ShouldShowOnboardingSketchOnPhoto;
			_sketchOnPhotoOnboardingSwitch.Checked = _currentStateOnboardingSketchOnPhoto;

			_sketchPlanOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingSketchPlanSettingsSwitch);
			_currentStateOnboardingSketchPlan = ViewModel.ShouldShowOnboardingSketchPlan;
			_sketchPlanOnboardingSwitch.Checked = _currentStateOnboardingSketchPlan;

			_measure3DOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingMeasure3DSettingsSwitch);
			_currentStateOnboardingMeasure3D = ViewModel.ShouldShowOnboardingMeasure3D;
			_measure3DOnboardingSwitch.Checked = _currentStateOnboardingMeasure3D;

			// The two screen rows are looked up here but seeded in the visibility methods, which
			// need these fields set first.
			_startScreenLayout = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingStartScreenContainer);
			_startScreenOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingStartScreenSettingsSwitch);

			_whatsNewScreenLayout = (LinearLayout) view.FindViewById(Resource.Id.settingsOnboardingWhatsNewScreenContainer);
			_whatsNewScreenOnboardingSwitch = (Switch) view.FindViewById(Resource.Id.settingsOnboardingWhatsNewScreenSettingsSwitch);

			// Must run after the lookups above, since both methods use these layout and switch
			// fields.
			SetStartScreensVisibility();
			SetWhatsNewScreensVisibility();
		}

		private void SetWhatsNewScreensVisibility()
		{
			// When disabled, the row is collapsed and the recorded state keeps its default of
			// false, so OnPause compares the hidden switch against false.
			if(ViewModel.ConfigData.EnableWhatsNewScreens)
			{ 
				_currentStateOnboardingWhatsNewScreen = ViewModel.ShouldShowOnboardingWhatsNewScreen;
				_whatsNewScreenOnboardingSwitch.Checked = _currentStateOnboardingWhatsNewScreen;
			}
			else
				_whatsNewScreenLayout.Visibility = ViewStates.Gone;
		}

		private void SetStartScreensVisibility()
		{
			// Follows the same pattern as the what's-new method: when enabled it seeds the switch
			// and recorded state; when disabled it collapses the row and leaves the recorded state
			// false.
			if(ViewModel.ConfigData.EnableStartScreens)
			{ 
				_currentStateOnboardingStartScreen = ViewModel.ShouldShowOnboardingStartScreen;
				_startScreenOnboardingSwitch.Checked = _currentStateOnboardingStartScreen;
			}
			else
				_startScreenLayout.Visibility = ViewStates.Gone;
		}

		public override void OnPause()
		{
			// Each switch is checked independently. For example, measure plan recorded true and
			// now unchecked sets ShouldShowOnboardingMeasurePlan to false and logs
			// OnboardingOff_MeasurePlan, while an unchanged switch writes and logs nothing.
			base.OnPause();

			// Rows hidden by configuration cannot be toggled, so their switches keep the seeded
			// value and cause no write or event.
			bool newStateOnboardingMeasurePlan = _measurePlanOnboardingSwitch.Checked;
			if(_currentStateOnboardingMeasurePlane != newStateOnboardingMeasurePlan)
			{
				// The recorded state is not updated after the write, so a later pause on the same
				// view compares against the original value again.
				ViewModel.ShouldShowOnboardingMeasurePlan = newStateOnboardingMeasurePlan;
				string message = newStateOnboardingMeasurePlan? "OnboardingOn_MeasurePlan" : "OnboardingOff_MeasurePlan";
				LogFirebaseEvent(message);
			}

			bool newStateOnboardingSmartRoom = _smartRoomOnboardingSwitch.Checked;
			// The same change-only rule applies here for smart room, and in turn for sketch on
			// photo, sketch plan and measure 3D.
			if(_currentStateOnboardingSmartRoom != newStateOnboardingSmartRoom)
			{
				ViewModel.ShouldShowOnboardingSmartRoom = newStateOnboardingSmartRoom;
				string message = newStateOnboardingSmartRoom? "OnboardingOn_SmartRoom" : "OnboardingOff_SmartRoom";
				LogFirebaseEvent(message);
			}

			bool newStateOnboardingSketchOnPhoto = _sketchOnPhotoOnboardingSwitch.Checked;
			if(_currentStateOnboardingSketchOnPhoto != newStateOnboardingSketchOnPhoto)
			{
				ViewModel.ShouldShowOnboardingSketchOnPhoto = newStateOnboardingSketchOnPhoto;
				string message = newStateOnboardingSketchOnPhoto? "OnboardingOn_SketchOnPhoto" : "OnboardingOff_SketchOnPhoto";
				LogFirebaseEvent(message);
			}

			bool newStateOnboardingSketchPlan = _sketchPlanOnboardingSwitch.Checked;
			if(_currentStateOnboardingSketchPlan != newStateOnboardingSketchPlan)
			{
				ViewModel.ShouldShowOnboardingSketchPlan = newStateOnboardingSketchPlan;
				string message = newStateOnboardingSketchPlan? "OnboardingOn_SketchPlan" : "OnboardingOff_SketchPlan";
				LogFirebaseEvent(message);
			}

			bool newStateOnboardingMeasure3D = _measure3DOnboardingSwitch.Checked;
			if(_currentStateOnboardingMeasure3D != newStateOnboardingMeasure3D)
			{
				ViewModel.ShouldShowOnboardingMeasure3D = newStateOnboardingMeasure3D;
				string message = newStateOnboardingMeasure3D? "OnboardingOn_Measure3D" : "OnboardingOff_Measure3D";
				LogFirebaseEvent(message);
			}

			// Start screen 
			bool newStateOnboardingStartScreen = _startScreenOnboardingSwitch.Checked;
			if(_currentStateOnboardingStartScreen != newStateOnboardingStartScreen)
			{
				// The view model gets the switch value unchanged; only the stored preference below
				// is negated.
				ViewModel.ShouldShowOnboardingStartScreen = newStateOnboardingStartScreen;

				string message = newStateOnboardingStartScreen ? 
					"OnboardingOn_StartScreen" : "OnboardingOff_StartScreen";

				LogFirebaseEvent(message);

				// Inverts variable and logic, because if we resume the onboarding, we want to see it again

				// Persist value for next time the app runs
				AppContext?.SharedPrefEditor?.PutBoolean("start_screen_presented", !newStateOnboardingStartScreen);
				// Apply commits asynchronously. Switching start screens on stores
				// start_screen_presented as false, and AreStartScreenAlreadyPresents below becomes
				// true whichever way the switch moved.
				AppContext?.SharedPrefEditor?.Apply();

				// Update current state
				AppContext.AreStartScreenAlreadyPresents = true; 
			} 

			// What's new screen
			bool newStateOnboardingWhatsNewScreen = _whatsNewScreenOnboardingSwitch.Checked;
			// Mirrors the start-screen block, with its own preference key and app-context flag.
			if(_currentStateOnboardingWhatsNewScreen != newStateOnboardingWhatsNewScreen)
			{
				ViewModel.ShouldShowOnboardingWhatsNewScreen = newStateOnboardingWhatsNewScreen;

				string message = newStateOnboardingWhatsNewScreen ? 
					"OnboardingOn_WhatsNewScreen" : "OnboardingOff_WhatsNewScreen";

				LogFirebaseEvent(message);

				// Inverts variable and logic, because if we resume the onboarding, we want to see it again

				// Persist value for next time the app runs
				AppContext?.SharedPrefEditor?.PutBoolean("whats_new_screen_presented", !newStateOnboardingWhatsNewScreen);
				// For example, turning what's-new off stores whats_new_screen_presented as true,
				// and AreWhatsNewScreenAlreadyPresents becomes true whichever way the switch
				// moved.
				AppContext?.SharedPrefEditor?.Apply();

				// Update current state
				AppContext.AreWhatsNewScreenAlreadyPresents = true; 
			} 
		}

		#endregion // Methods
	}
}
