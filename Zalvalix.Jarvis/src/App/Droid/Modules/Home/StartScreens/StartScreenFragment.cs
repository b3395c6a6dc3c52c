/*
 * Shows the onboarding pages in a ViewPager with a dot indicator, arrow buttons and a skip button.
 * The page adapter reports arrow taps back through IStartScreenItemListener. Arrow taps and
 * scrolling both go through UpdateDotsImageBtnTitle, which keeps ViewModel.CurrentStep, the skip
 * title and the dot image in step with the page. The orientation is locked while attached and
 * released in OnDetach, and the skip button leaves for the subscription message page or the home
 * page.
 */
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Zalvalix.Jarvis.Shared.Configuration;
using System;
using static AndroidX.ViewPager.Widget.ViewPager;
using Application = Android.App.Application;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens
{

    /// <summary>
    /// Closes the generic fragment over StartScreenViewModel itself.
    /// </summary>
    public class StartScreenFragment : StartScreenFragment<StartScreenViewModel>
    {
    }

    public class StartScreenFragment<TViewModel> : PageFragment<TViewModel>, StartScreenPageAdapter.IStartScreenItemListener, View.IOnClickListener, IOnPageChangeListener
        where TViewModel : StartScreenViewModel
    {
        private ViewPager _viewPager;
        private ImageView _dotsImage;
        private Button _skipBtn;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.start_screen, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel.PingForHomeData();
            // Keeps the current orientation until OnDetach sets it back to Unspecified.
            Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Locked;
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.start_screen_pager);
            _skipBtn = view.FindViewById<Button>(Resource.Id.start_screen_skip_btn);
            _dotsImage = view.FindViewById<ImageView>(Resource.Id.start_screen_dots_image);
            _viewPager.AddOnPageChangeListener(this);

            var adapter = new StartScreenPageAdapter(ViewModel.StartScreenOnboardings, this);
            // Called before the adapter is set, while CurrentItem is still 0, so the first dot
            // image and skip title show from the start.
            UpdateDotsImageBtnTitle(_viewPager.CurrentItem);
            _skipBtn.Text = ViewModel.SkipButtonTitle;
            _skipBtn.SetOnClickListener(this);
            _viewPager.Adapter = adapter;
            // Set to true here; the subscription message page's OK button sets it back to false.
            HomeActivity.ShouldShowSubscriptionScreen = true;
        }

        public void LeftArrowAction() 
        {
            // The adapter hides the left arrow on the first page and the right arrow on the last,
            // so these taps normally stay in range.
            _viewPager.SetCurrentItem(GetItem(-1), true);
            UpdateDotsImageBtnTitle(_viewPager.CurrentItem);
        }

        public void RightArrowAction()
        {
            _viewPager.SetCurrentItem(GetItem(+1), true);
            UpdateDotsImageBtnTitle(_viewPager.CurrentItem);
        }

        private int GetItem(int i)
        {
            return _viewPager.CurrentItem + i;
        }

        /// <summary>
        /// Positions 0 to 5 pick the matching dot image; for example, position 2 shows
        /// ic_start_dots_3. Any other position leaves resource at 0.
        /// </summary>
        private void UpdateDotsImageBtnTitle(int position)
        {
            ViewModel.CurrentStep = position;
            _skipBtn.Text = ViewModel.SkipButtonTitle;

            var resource = 0;

            switch (position)
            {
                case 0:
                    resource = Resource.Drawable.ic_start_dots_1;
                    break;
                case 1:
                    resource = Resource.Drawable.ic_start_dots_2;
                    break;
                case 2:
                    resource = Resource.Drawable.ic_start_dots_3;
                    break;
                case 3:
                    resource = Resource.Drawable.ic_start_dots_4;
                    break;
                case 4:
                    resource = Resource.Drawable.ic_start_dots_5;
                    break;
                case 5:
                    resource = Resource.Drawable.ic_start_dots_6;
                    break;
            }

            _dotsImage.SetImageResource(resource);
        }

        public override void OnDetach()
        {
            Activity.RequestedOrientation = ScreenOrientation.Unspecified;
            base.OnDetach();
        }

        /// <summary>
        /// When the view model asks for it, the subscription page comes next. Otherwise the start
        /// screen is marked as shown in the app context, which the home view model's
        /// ShouldShowStartScreen reads, before going home.
        /// </summary>
        public virtual void OnClick(View v)
        {
            if (ViewModel.ShouldShowSubscriptionScreen)
            {
                AppContext.TryActivatePage(typeof(PageSubscriptionMessageModel), ActivationArgs.Empty, true);
            }
            else
            {
                AppContext.AreStartScreenAlreadyPresents = true;
                AppContext.TryActivatePage(typeof(PageJarvisHomeModel), ActivationArgs.Empty, true);
            }
        }

        public void OnPageScrollStateChanged(int state) { }
        /// <summary>
        /// During a scroll, position is the first page being shown, so the dots follow a drag as
        /// well as the arrows.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            UpdateDotsImageBtnTitle(position);
        }

        public void OnPageSelected(int position) { }
    }
}
