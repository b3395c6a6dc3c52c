/*
 * This event data carries one RelocationResult. The result is fixed at construction and exposed
 * read-only through Result. The constructor stores the reference exactly as given and does not
 * check it for null.
 */
using System;

namespace Zalvalix.Service.P2P.Utils.Events
{
    public class SensorLocationDefinedEventArgs : EventArgs
    {
        private readonly RelocationResult _relocationResult;

        public SensorLocationDefinedEventArgs(RelocationResult relocationResult)
        {
            _relocationResult = relocationResult;
        }

        /// <summary>
        /// Results of an executed stationing order.
        /// </summary>
        public RelocationResult Result
        {
            get { return _relocationResult; }
        }
    }
}
