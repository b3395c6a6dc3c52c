using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Forwarded Event from Photomodeler in Error condition
    /// </summary>
    public class StereoErrorEventArgs : EventArgs
    {
        /// <summary>
        /// positiv DISTO User information (last laserpoint has been taken or are corrupted )
        /// if distostatus is negativ then it is DISTO error code.
        /// </summary>
        private readonly int _frame;
        /// <summary>
        /// Positive values are user information and negative values are DISTO error codes.
        /// </summary>
        private readonly int _distoStatus;

        public StereoErrorEventArgs(int frame, int distostatus)
        {
            _frame = frame;
            _distoStatus = distostatus;
        }

        public int Frame
        {
            get { return _frame; }
        }

        public int DistoStatus
        {
            get { return _distoStatus; }
        }
    }


}
