using System;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.FirmwareUpdate;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Service.AppController.Modules.Home;
using AndroidX.Fragment.App;
using Android.Content.PM;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    /// <summary>
    /// Displays the main navigation screen with tiles.
    /// Supports user review prompts and firmware update dialogs.
    /// </summary>
    public class HomeFragment : TilesFragment<PageHomeViewModel, PageJarvisHomeModel>
    {
        /// <summary>
        /// Returns the XML layout resource ID.
        /// </summary>
        protected override int GetLayoutId()
        {
            return Resource.Layout.page_home;
        }

        /// <summary>
        /// Finalizes layout and initializes recycler view.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);

            // Set grid layout depending on device orientation
            if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                // Landscape lays the tiles out in horizontally scrolling columns of two; portrait
                // uses vertically scrolling rows of two.
                _layoutManager = new GridLayoutManager(Activity, 2, GridLayoutManager.Horizontal, false);
            }
            else
            {
                _layoutManager = new GridLayoutManager(Activity, 2, GridLayoutManager.Vertical, false);
            }

            // The adapter is created here but only attached in OnGlobalLayout, once the recycler
            // view has been measured and tile sizes are known.
            _adapter = new HomeTilesAdapter(ViewModel.HomeTiles, AppContext.TextLocalization);

            // The lookup is built without fillScreen, so every tile takes one span.
            _layoutManager.SetSpanSizeLookup(new TileSpanSizeLookup(ViewModel.HomeTiles, _layoutManager.SpanCount));

            _recyclerView.HasFixedSize = true;
            _recyclerView.SetLayoutManager(_layoutManager);
            // The first layout pass triggers OnGlobalLayout, which sizes the tiles, sets the
            // adapter and then removes this listener.
            _recyclerView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// Called when the fragment becomes visible. Sets up navigation, UI and dialog behavior.
        /// </summary>
        public override void OnResume()  
        {
            base.OnResume();
            ShowNavigation();
            SetFirebaseCurrentScreen("HomeScreen");
            // Tiles are rebound on every resume, so changes made while another page was in front
            // (for example purchases) are shown.
            _adapter.NotifyDataSetChanged();

            if (Activity is ModuleActivity)
            {
                (Activity as ModuleActivity)?.UpdateMenuAction();
            }

            ViewModel.CheckForStartScreen();
            // Subscribed on resume and removed in OnPause, so tile refreshes only reach the
            // fragment while it is visible.
            ViewModel.UpdateHomeTiles += UpdateHomeTiles;
            ViewModel.CheckFirmwareUpdateStatus();

            // The review prompt is only checked when the config enables it; OnPause closes any
            // open review dialog.
            if (ViewModel.ConfigData.IsReviewDialogVisible)
            {
                ViewModel.ReviewHelper.CheckAndShowUserReview();
            }
        }

        /// <summary>
        /// Subscribes to firmware update and screen event handlers.
        /// </summary>
        protected override void SetupBinding()
        {
            base.SetupBinding();
            // Firmware handlers stay subscribed from SetupBinding to ReleaseBinding, not only
            // while resumed, so update notices are not missed while paused.
            ViewModel.FirmwareUpdateStateChanged += OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareUpdateAvailable += OnFirmwareUpdateStateChanged;
            ViewModel.ShowStartScreen += PresentStartScreen;
            ViewModel.ShowWhatsNewScreen += PresentWhatsNewScreen;
        }

        /// <summary>
        /// Called when the fragment is no longer visible. Unsubscribes event handlers.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            UserReviewerHelper.CloseAppReviewDialog();
            ViewModel.UpdateHomeTiles -= UpdateHomeTiles;
            ViewModel.ShowStartScreen -= PresentStartScreen;
            ViewModel.ShowWhatsNewScreen -= PresentWhatsNewScreen;
        }

        /// <summary>
        /// Unsubscribes from firmware update events.
        /// </summary>
        protected override void ReleaseBinding()
        {
            base.ReleaseBinding();
            ViewModel.FirmwareUpdateStateChanged -= OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareUpdateAvailable -= OnFirmwareUpdateStateChanged;
        }

        /// <summary>
        /// Calculates the number of rows/columns needed for tile layout, based on tile count.
        /// </summary>
        protected override int CountRowOrColumn()
        {
            // Gives the number of tile rows (portrait) or columns (landscape) that must fit on
            // screen; the space is divided by this count.
            var count = GetCountSection(ViewModel.HomeTiles.Count);
            if (count == 0)
            {
                // An empty tile list would give zero, and OnGlobalLayout divides by this count, so
                // it is kept at least one.
                count = 1;
            }

            return count;
        }

        /// <summary>
        /// Determines layout span based on the number of home tiles.
        /// </summary>
        private static int GetCountSection(int countHomeTiles)
        {
            // Up to three tiles use one row or column each; above that, two tiles share one,
            // rounding up. Example: 5 tiles give 3, 6 tiles give 3, 7 tiles give 4.
            var count = 0;
            if (countHomeTiles <= 3)
            {
                count = countHomeTiles;
            }
            else if ((countHomeTiles % 2) == 0)
            {
                count = countHomeTiles / 2;
            }
            else
            {
                count = (countHomeTiles / 2) + 1;
            }

            return count;
        }

        /// <summary>
        /// Navigates to onboarding (start) screen.
        /// </summary>
        private void PresentStartScreen(object sender, EventArgs e)
        {
            AppContext.TryActivatePage(typeof(PageStartScreenModel), ActivationArgs.Empty, true);
        }

        /// <summary>
        /// Navigates to "What's New" (changelog) screen.
        /// </summary>
        private void PresentWhatsNewScreen(object sender, EventArgs e)
        {
            AppContext.TryActivatePage(typeof(PageWhatsNewModel), ActivationArgs.Empty, true);
        }

        /// <summary>
        /// Handles showing or dismissing the firmware update dialog.
        /// </summary>
        private void OnFirmwareUpdateStateChanged(object sender, FirmwareUpdateOnBoardingDialogViewModel e)
        {
            // Any firmware dialog already shown is dismissed first, so only one stays on screen,
            // with the latest state.
            if (AppContext.IsDialogVisible("dialog.onboarding.firmware_update"))
            {
                AppContext.GetDialogViewModel("dialog.onboarding.firmware_update").DismissDialog();
            }

            // The tag must match the key checked above so the next state change can find and
            // dismiss this dialog.
            CustomDialogFragment.NewInstance<FirmwareUpdateOnboardingDialog, FirmwareUpdateOnBoardingDialogViewModel>(e).Show(FragmentManager, "dialog.onboarding.firmware_update");
        }
    }
}
