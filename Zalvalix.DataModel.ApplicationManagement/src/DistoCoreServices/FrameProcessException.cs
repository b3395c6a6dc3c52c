/*
 * Exception for a failed frame process that appends every frame's status to the message and keeps
 * the status array.
 */
using System;
using System.Text;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class FrameProcessException : Exception
    {
        private readonly int[] _frameStatus;

        public FrameProcessException(string message, int[] frameStatus) : base(message + GetMessage(frameStatus))
        {
            _frameStatus = frameStatus;
        }

        /// <summary>
        /// Builds one entry per frame. For example, message "X" with statuses {3, 0} becomes "X
        /// f0=[3] f1=[0]". A null array throws NullReferenceException here, before the base
        /// constructor runs.
        /// </summary>
        private static string GetMessage(int[] frameStatus)
        {
            var b = new StringBuilder();
            for (int i = 0; i < frameStatus.Length; i++)
            {
                b.Append(string.Format(" f{0}=[{1}]", i, frameStatus[i]));
            }
            return b.ToString();
        }

        public int[] FrameStatus { get { return _frameStatus; } }
    }
}
