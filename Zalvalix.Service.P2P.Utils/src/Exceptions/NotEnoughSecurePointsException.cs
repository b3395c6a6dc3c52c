/*
 * The message states both counts after a fixed prefix, for example "Not enough SecurePoints,
 * expected: 3 actual: 2".
 */
using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    public class NotEnoughSecurePointsException : Exception
    {
        public NotEnoughSecurePointsException(int expected, int actual)
            : base("Not enough SecurePoints, " +
                   string.Format("expected: {0} actual: {1}", expected, actual)) { }
    }
}
