/*
 * Picks the master/slave capture pair whose timestamps are closest and reports whether that pair
 * is close enough. Both lists must each hold at least one item, because the search starts from the
 * first pair.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public static class CameraDatasetChecker
    {
        public const int MaxTimeDifference = 20;

        /// <summary>
        /// Compares every master with every slave; ties keep the pair found first. Both out values
        /// are set even when the method returns false. Example: masters at 100 and 130 and a slave
        /// at 118 give gaps of 18 and 12, so 130/118 wins and the result is true, because 12 is no
        /// more than 20.
        /// </summary>
        public static bool GetBestMatch(IList<CaptureDataset> masterImages, IList<CaptureDataset> slaveImages,
            out CaptureDataset bestMatchMaster, out CaptureDataset bestMatchSlave)
        {
            var minimalTimeDifference = Math.Abs(masterImages[0].TimestampMs - slaveImages[0].TimestampMs);
            bestMatchMaster = masterImages[0];
            bestMatchSlave = slaveImages[0];
            for (int i = 0; i < masterImages.Count; i++)
            {
                for (int j = 0; j < slaveImages.Count; j++)
                {
                    // Equal timestamps return at once, without looking at the rest of the pairs.
                    if (masterImages[i].TimestampMs == slaveImages[j].TimestampMs)
                    {
                        bestMatchMaster = masterImages[i];
                        bestMatchSlave = slaveImages[j];
                        return true; //Perfect match
                    }
                    if (minimalTimeDifference > Math.Abs(masterImages[i].TimestampMs - slaveImages[j].TimestampMs))
                    {
                        minimalTimeDifference = Math.Abs(masterImages[i].TimestampMs - slaveImages[j].TimestampMs);
                        bestMatchMaster = masterImages[i];
                        bestMatchSlave = slaveImages[j];
                    }
                }
            }

            // The limit is inclusive and uses the same units as TimestampMs.
            return minimalTimeDifference <= MaxTimeDifference;
        }
    }
}
