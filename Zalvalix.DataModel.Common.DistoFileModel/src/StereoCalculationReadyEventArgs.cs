/*
 * Carries a frame number and a remaining-frames count for a stereo calculation event; both are set
 * once in the constructor and are read-only.
 */
using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class StereoCalculationReadyEventArgs : EventArgs
    {
        private readonly int _frame;
        private readonly int _remainingframes;

        public StereoCalculationReadyEventArgs(int frame, int remainingframes)
        {
            _frame = frame;
            _remainingframes = remainingframes;
        }

        public int Frame
        {
            get { return _frame; }
        }

        public int Remainingframes
        {
            get { return _remainingframes; }
        }
    }
}
