/*
 * Exception carrying a fixed message that the imaging library failed to snap to a point.
 */
using System;

namespace Zalvalix.Service.DistoStereo
{
    public class SnappingNotAbleException : Exception
    {
        public SnappingNotAbleException() : base("The imaging library has not been able to snap to a point.")
        {

        }
    }
}
