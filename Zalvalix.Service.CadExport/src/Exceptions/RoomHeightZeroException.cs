using System;

namespace Zalvalix.Service.CadExport.Exceptions
{
    /// <summary>
    ///     An exception that gets raised when not all rooms have a room height
    /// </summary>
    public class RoomHeightZeroException : Exception
    {
        /// <summary>
        /// Carries a fixed message only; callers cannot attach the offending room.
        /// </summary>
        public RoomHeightZeroException() : base("Not all rooms have a room height")
        {
        }
    }
}
