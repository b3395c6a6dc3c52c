/*
 * Holds a subsystem id, an optional instance label and a lazily created logger. The two strings
 * combine into the context id that ContextMap uses as its key.
 */
namespace Zalvatia.Framework.StateMachine
{
    using Zalvatia.Framework.Logging;

    internal class ContextInfo
    {
        private readonly string _subsystemId;
        private readonly string _instanceInfo;
        private ILogger _logger;

        public ContextInfo(string subsystemId, string insanceInfo)
        {
            _subsystemId = subsystemId;
            _instanceInfo = insanceInfo;
        }

        public ContextInfo(string subsystemId) : this(subsystemId, string.Empty)
        {
        }

        /// <summary>
        /// Joins the parts with a dash only when an instance label is given: ("Motion", "2") gives
        /// "Motion-2", and ("Motion", "") or a null label gives "Motion".
        /// </summary>
        public string ContextId => GetContextId(_subsystemId, _instanceInfo);


        /// <summary>
        /// Named after the subsystem id alone, so all instances of one subsystem log under the same
        /// name.
        /// </summary>
        public ILogger Logger => _logger ?? (_logger = LogManager.GetLogger(_subsystemId));

        public static string GetContextId(string subsystemId, string instanceInfo)
        {
            return subsystemId + (string.IsNullOrEmpty(instanceInfo) ? string.Empty : "-" + instanceInfo);
        }
    }
}
