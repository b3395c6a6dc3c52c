/*
 * Builds the help page's video list when the view is created by inflating one row per entry of the
 * view model's Videos into a container. Each row shows the localized title and, when one maps, the
 * image; a tap opens the entry's URL.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Modules.Help;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.App.Droid.Modules.Help
{
    /// <summary>
    /// Help page: one entry per help video of the configuration (image and title); a tap opens the
    /// video's address.
    /// </summary>
    public class HelpVideoOverviewFragment : PageFragment<PageHelpOverviewViewModelBase>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_help_overview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var videoList = view.FindViewById<LinearLayout>(Resource.Id.HelpVideoList);
            // With no Videos the list stays empty; the container is found first but left
            // untouched.
            if (ViewModel.Videos == null)
            {
                return;
            }

            foreach (var video in ViewModel.Videos)
            {
                // Inflated with attachToRoot false, so the row gets the container's layout
                // parameters but is added only by AddView below.
                var itemView = LayoutInflater.From(view.Context).Inflate(Resource.Layout.help_video_item, videoList, false);
                itemView.FindViewById<TextView>(Resource.Id.HelpVideoTitle).Text = AppContext.TextLocalization.GetLocalizedText(video.VideoTitleId);
                var imageId = ViewModel.GetImage(video.VideoImage);
                // GetImage yields a resource id; zero or less means no image, and the row keeps
                // its layout default.
                if (imageId > 0)
                {
                    itemView.FindViewById<ImageView>(Resource.Id.HelpVideoImage).SetImageResource(imageId);
                }

                var url = video.VideoUrl;
                itemView.Click += (sender, args) => SyncedLauncher.Open(url);
                videoList.AddView(itemView);
            }
        }
    }
}
