/*
 * Holds a set of links for a device model: registration, more apps, manual, videos,
 * troubleshooting, learn-more and accessories pages. They are plain settable strings with no
 * checks, so any of them may be null.
 */
namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class DeviceModelInfo
    {

        public string RegisterUrl
        {
            get;
            set;
        }
        public string MoreAppsUrl
        {
            get;
            set;
        }
        public string ManualUrl
        {
            get;
            set;
        }
        public string VideosUrl
        {
            get;
            set;
        }
        public string TroubleUrl
        {
            get;
            set;
        }
        public string LearnMoreUrl
        {
            get;
            set;
        }
        public string AccessoriesUrl
        {
            get;
            set;
        }
    }
}
