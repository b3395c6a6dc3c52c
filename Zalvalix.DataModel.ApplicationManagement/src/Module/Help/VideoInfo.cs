/*
 * Plain settable data for one help video: its image, its URL and a title id.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.DataModel.ApplicationManagement.Module.Help
{
    public class VideoInfo
    {
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public string VideoTitleId { get; set; }
    }
}
