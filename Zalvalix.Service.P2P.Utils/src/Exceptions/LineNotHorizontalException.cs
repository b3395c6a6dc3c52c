/*
 * Its message reports the too-short horizontal distance, formatted with the current culture.
 */
using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    public class LineNotHorizontalException : Exception
    {
        public LineNotHorizontalException(double distance)
            : base(string.Format("Horizontal distance too short: {0}", distance))
        {

        }
    }
}
