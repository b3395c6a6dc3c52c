/*
 * This parameterless exception type adds no data, so callers can tell it apart only by its type.
 */
using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    public class SecurePointNotFoundException : Exception
    {
        public SecurePointNotFoundException()
        {
        }
    }
}
