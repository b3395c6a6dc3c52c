/*
 * Pager adapter that builds one onboarding page per StartScreen entry. It fills the title and
 * description through the app's TextLocalization and the image from the entry. The page view
 * itself is the key ViewPager keeps, so IsViewFromObject compares views and DestroyItem removes
 * that view. Arrow taps on any page come back to OnClick and are passed to the
 * IStartScreenItemListener, which moves the pager.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens
{
    public class StartScreenPageAdapter : PagerAdapter, View.IOnClickListener
    {
        private IList<StartScreen> _onboardingsData;
        private LayoutInflater _inflater;
        /// <summary>
        /// Overwritten on every InstantiateItem, so it holds only the entry of the last page built.
        /// </summary>
        private StartScreen _startScreenOnboarding;
        private IStartScreenItemListener _startScreenItemListener;

        public StartScreenPageAdapter(IList<StartScreen> onboardings, IStartScreenItemListener startScreenItemListener)
        {
            _onboardingsData = onboardings;
            _startScreenItemListener = startScreenItemListener;
        }

        public override int Count => _onboardingsData.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _startScreenOnboarding = _onboardingsData[position];
            _inflater = (LayoutInflater)container.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View v = _inflater.Inflate(Resource.Layout.start_screen_item, container, false);

            var titleLabel = v.FindViewById<TextView>(Resource.Id.start_screen_item_title);
            var descriptionLabel = v.FindViewById<TextView>(Resource.Id.start_screen_item_description);
            var image = v.FindViewById<ImageView>(Resource.Id.start_screen_item_image);
            var leftArrowImage = v.FindViewById<ImageView>(Resource.Id.start_screen_left_arrow_image);
            var rightArrowImage = v.FindViewById<ImageView>(Resource.Id.start_screen_right_arrow_image);
            var app = (DistoApplication)Android.App.Application.Context;

            titleLabel.Text = app?.TextLocalization?.GetLocalizedText(_startScreenOnboarding.TitleId);
            descriptionLabel.Text = app?.TextLocalization?.GetLocalizedText(_startScreenOnboarding.DescriptionId);
            image.SetImageResource(_startScreenOnboarding.Image);

            // The first page has no visible left arrow and the last has no visible right arrow, so
            // a tap does not ask the listener to move past either end.
            leftArrowImage.Visibility = _startScreenOnboarding.IsFirstStartScreen ? ViewStates.Invisible : ViewStates.Visible;
            rightArrowImage.Visibility = _startScreenOnboarding.IsLastStartScreen ? ViewStates.Invisible : ViewStates.Visible;
            leftArrowImage.SetOnClickListener(this);
            rightArrowImage.SetOnClickListener(this);

            // The pager expects InstantiateItem to add the view to the container itself; the
            // returned view serves as the page key.
            container.AddView(v);
            return v;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            // The cast requires the root of start_screen_item to be a RelativeLayout; any other
            // root type throws InvalidCastException here and in IsViewFromObject.
            container.RemoveView((RelativeLayout)objectValue);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == (RelativeLayout)objectValue;
        }

        public void OnClick(View v)
        {
            // Both arrows of every page share this handler, so the view id alone picks the
            // direction.
            switch (v.Id)
            {
                case Resource.Id.start_screen_left_arrow_image:
                    _startScreenItemListener?.LeftArrowAction();
                    break;
                case Resource.Id.start_screen_right_arrow_image:
                    _startScreenItemListener?.RightArrowAction();
                    break;
            }
        }

        public interface IStartScreenItemListener
        {
            void LeftArrowAction();
            void RightArrowAction();
        }
    }
}
