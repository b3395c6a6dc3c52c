/*
 * Builds the drawing settings page by binding custom switches and a font-size preview to child
 * view models and hiding rows for features the configuration turns off. When the view is created
 * it records a snapshot of each switch value. The font-size row click and the view model's
 * FocusMain event are hooked in OnResume and unhooked in OnPause, so they are live only while the
 * page is in the foreground. On pause, each switch whose view-model value differs from its
 * snapshot produces one on/off event; this fragment only reads those values back and never writes
 * them.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Zalvalix.Jarvis.Shared.Modules.Settings.SketchAndDocument;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomSwitch;
using Android.Content;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Draw
{
	public class SettingsDrawFragment : PageFragment<PageSettingsDrawViewModel>
	{
		#region Members
		
		/// <summary>
		/// Assigned only when the sketch plan is hidden, so OnFocusMain can request focus only in
		/// that case.
		/// </summary>
		LinearLayout _settingsSketchLayout;

		LinearLayout _sketchPlanContainer;
		CustomSwitch _snappingSwitch;
		View _sketchPlanDivider;
		/// <summary>
		/// This and the other _current flags hold switch view-model values taken in OnViewCreated;
		/// LogFirebaseEvents compares against them.
		/// </summary>
		bool _currentSnapState;

		LinearLayout _sketchOnPhotoContainer;
		CustomSwitch _sketchOnPhotoSnappingSwitch;
		View _sketchOnPhotoDivider;
		bool _currentSketchOnPhotoSnapState;

		LinearLayout _distanceShowLabelsContainer;
		CustomSwitch _distanceShowLabelsSwitch;
		View _distanceShowLabelsDivider;
		bool _currentDistanceShowLabelsState;

		LinearLayout _areaShowLabelsContainer;
		CustomSwitch _areaShowLabelsSwitch;
		View _areaShowLabelsDivider;
		bool _currentAreaShowLabelsState;

		LinearLayout _circumferenceShowLabelsContainer;
		CustomSwitch _circumferenceShowLabelsSwitch;
		View _circumferenceShowLabelsDivider;
		bool _currentCircumferenceShowLabelsState;

		/// <summary>
		/// Row that acts as the font-size button; its Click handler is attached only between
		/// OnResume and OnPause.
		/// </summary>
		LinearLayout _fontSize;
		CustomTextView _fontSizeTextView;

		#endregion // Members

		#region Methods

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			// Only inflates the layout; all view lookups happen in OnViewCreated once the view
			// exists.
			return inflater.Inflate(Resource.Layout.frament_settings, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_fontSize = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawFontSizeContainer);
			_fontSizeTextView = (CustomTextView) view.FindViewById(Resource.Id.settingsDrawFontSizeSample);
			// The font-size row is bound unconditionally, unlike the rows below, which depend on
			// configuration.
			_fontSizeTextView.SetViewModel(ViewModel.FontSizePreviewViewModel);

			// When the sketch plan is visible, the snapping switch and the three label switches
			// are bound. When it is hidden, the rows are fetched only to collapse them, and the
			// switch fields stay null.
			if (ViewModel.ConfigData.IsSketchPlanVisible)
			{
				_snappingSwitch = (CustomSwitch) view.FindViewById(Resource.Id.settingsDrawSnappingSwitch);
				_snappingSwitch.SetViewModel(ViewModel.SnappingSwitchViewModel);

				_distanceShowLabelsSwitch = (CustomSwitch) view.FindViewById(Resource.Id.settingsDrawDistanceShowLabelsSwitch);
				_distanceShowLabelsSwitch.SetViewModel(ViewModel.DistanceShowLabelsSwitchViewModel);

				_areaShowLabelsSwitch = (CustomSwitch) view.FindViewById(Resource.Id.settingsDrawAreaShowLabelsSwitch);
				_areaShowLabelsSwitch.SetViewModel (ViewModel.AreaShowLabelsSwitchViewModel);

				_circumferenceShowLabelsSwitch = (CustomSwitch) view.FindViewById(Resource.Id.settingsDrawCircumferenceShowLabelsSwitch);
				_circumferenceShowLabelsSwitch.SetViewModel(ViewModel.CircumferenceShowLabelsSwitchViewModel);
			}
			else
			{
				_settingsSketchLayout = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawLayout);

				_sketchPlanContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawSnappingContainer);
				_sketchPlanDivider = view.FindViewById(Resource.Id.settingsDrawSnappingDivider);

				_distanceShowLabelsContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawDistanceShowLabelsContainer);
				_distanceShowLabelsDivider = view.FindViewById(Resource.Id.settingsDrawDistanceShowLabelsDivider);

				_areaShowLabelsContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawAreaShowLabelsContainer);
				_areaShowLabelsDivider = view.FindViewById(Resource.Id.settingsDrawAreaShowLabelsDivider);

				_circumferenceShowLabelsContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawCircumferenceShowLabelsContainer);
				_circumferenceShowLabelsDivider = view.FindViewById(Resource.Id.settingsDrawCircumferenceShowLabelsDivider);

				// Gone removes these views from layout, so no empty space or stray divider is left
				// behind.
				_sketchPlanDivider.Visibility = ViewStates.Gone;
				_distanceShowLabelsContainer.Visibility = ViewStates.Gone;
				_distanceShowLabelsDivider.Visibility = ViewStates.Gone;
				_areaShowLabelsContainer.Visibility = ViewStates.Gone;
				_areaShowLabelsDivider.Visibility = ViewStates.Gone;
				_circumferenceShowLabelsContainer.Visibility = ViewStates.Gone;
				_circumferenceShowLabelsDivider.Visibility = ViewStates.Gone;
			}

			if (ViewModel.ConfigData.IsSketchOnPhotoVisible)
			{
				_sketchOnPhotoSnappingSwitch = (CustomSwitch) view.FindViewById(Resource.Id.settingsDrawSketchOnPhotoSnappingSwitch);
				_sketchOnPhotoSnappingSwitch.SetViewModel(ViewModel.SketchOnPhotoSnappingSwitchViewModel);
			}
			else
			{
				_sketchOnPhotoContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawSketchOnPhotoSnappingContainer);
				_sketchOnPhotoDivider = view.FindViewById(Resource.Id.settingsDrawSketchOnPhotoSnappingDivider);

				_sketchOnPhotoContainer.Visibility = ViewStates.Gone;
				_sketchOnPhotoDivider.Visibility = ViewStates.Gone;
			}

			// Runs after the sketch-plan branch and can hide the area-label row even when that row
			// was bound above. It fetches the views again because the fields are assigned only in
			// the hidden branch.
			if (ViewModel.Model.ComingFromSketchOnPhoto)
			{
				_areaShowLabelsContainer = (LinearLayout) view.FindViewById(Resource.Id.settingsDrawAreaShowLabelsContainer);
				_areaShowLabelsDivider = view.FindViewById(Resource.Id.settingsDrawAreaShowLabelsDivider);

				_areaShowLabelsContainer.Visibility = ViewStates.Gone;
				_areaShowLabelsDivider.Visibility = ViewStates.Gone;
			}

			// Snapshots come from the view models, not the switch fields, so they are taken even
			// for rows hidden above.
			_currentSnapState = ViewModel.SnappingSwitchViewModel.Value;
			_currentSketchOnPhotoSnapState = ViewModel.SketchOnPhotoSnappingSwitchViewModel.Value;

			_currentDistanceShowLabelsState = ViewModel.DistanceShowLabelsSwitchViewModel.Value;
			_currentAreaShowLabelsState = ViewModel.AreaShowLabelsSwitchViewModel.Value;
			_currentCircumferenceShowLabelsState = ViewModel.CircumferenceShowLabelsSwitchViewModel.Value;
		}

		/// <summary>
		/// Unhooks the handlers attached in OnResume; each resume adds one subscription and each
		/// pause removes it, which keeps a resumed page from subscribing twice.
		/// </summary>
		public override void OnPause ()
		{
			LogFirebaseEvents ();
			ReleaseBinding ();

			base.OnPause ();
		}

		private void LogFirebaseEvents()
		{
			// Each block is skipped when its view model is null and logs only on a change. For
			// example, snapping on at creation and off now logs SnapOff, while toggling twice back
			// to the start logs nothing.
			if (ViewModel.SnappingSwitchViewModel != null)
			{
				bool newState = ViewModel.SnappingSwitchViewModel.Value;
				if (_currentSnapState != newState)
				{
					string snapMessage = newState ? "SnapOn" : "SnapOff";
					LogFirebaseEvent(snapMessage);
				}
			}

			if (ViewModel.SketchOnPhotoSnappingSwitchViewModel != null)
			{
				bool newState = ViewModel.SketchOnPhotoSnappingSwitchViewModel.Value;
				if (_currentSketchOnPhotoSnapState != newState)
				{
					string snapMessage = newState ? "SnapOnForSketchOnPhoto" : "SnapOffForSketchOnPhoto";
					LogFirebaseEvent(snapMessage);
				}
			}

			if (ViewModel.DistanceShowLabelsSwitchViewModel != null)
			{
				bool newState = ViewModel.DistanceShowLabelsSwitchViewModel.Value;
				if (_currentDistanceShowLabelsState != newState)
				{
					string displayMessage = newState ? "DistanceShowLabelsOn" : "DistanceShowLabelsOff";
					LogFirebaseEvent(displayMessage);
				}
			}

			if (ViewModel.AreaShowLabelsSwitchViewModel != null)
			{
				bool newState = ViewModel.AreaShowLabelsSwitchViewModel.Value;
				if (_currentAreaShowLabelsState != newState)
				{
					string displayMessage = newState ? "AreaShowLabelsOn" : "AreaShowLabelsOff";
					LogFirebaseEvent(displayMessage);
				}
			}

			if (ViewModel.CircumferenceShowLabelsSwitchViewModel != null)
			{
				bool newState = ViewModel.CircumferenceShowLabelsSwitchViewModel.Value;
				if (_currentCircumferenceShowLabelsState != newState)
				{
					string displayMessage = newState ? "CircumferenceShowLabelsOn" : "CircumferenceShowLabelsOff";
					LogFirebaseEvent(displayMessage);
				}
			}
		}

		public override void OnResume()
		{
			base.OnResume ();

			SetupBinding ();
		}

		private void SetupBinding()
		{
			// Paired with ReleaseBinding; adding here without removing there would make each
			// resume fire the handlers once more.
			_fontSize.Click += OnFontSizeClicked; 
			ViewModel.FocusMain += OnFocusMain;
		}

		private void ReleaseBinding()
		{
			_fontSize.Click -= OnFontSizeClicked; 
			ViewModel.FocusMain -= OnFocusMain;
		}

		private void OnFontSizeClicked(object sender, EventArgs e)
		{
			ViewModel.ShowFontSizeSelection();
		}

		private void OnFocusMain(object sender, EventArgs e)
		{
			// Does nothing when the sketch plan is shown, since the layout field is then null.
			_settingsSketchLayout?.RequestFocus();
		}

		#endregion // Methods
	}
}
