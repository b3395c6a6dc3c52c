/*
 * Settable frame number, stereo viewpoint and distance for one pose.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class PoseInfo
    {
        public int Frame { set; get; }

        public StereoViewPoint ViewPoint { set; get; }

        public double Distance { get; set; }
    }
}
