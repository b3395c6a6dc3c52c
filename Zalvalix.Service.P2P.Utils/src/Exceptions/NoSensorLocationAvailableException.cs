/*
 * This parameterless exception type carries only the base Exception's default message.
 */
using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    public class NoSensorLocationAvailableException : Exception
    {
        public NoSensorLocationAvailableException()
        {
        }
    }
}
