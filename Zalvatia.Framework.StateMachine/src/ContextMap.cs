/*
 * Static registry from context id to ContextInfo, used to hand each registered state machine
 * context its logger. Unknown ids fall back to one shared default logger named by the
 * "StateMachine" tag. The dictionary is shared process-wide, and no call here takes a lock.
 */
namespace Zalvatia.Framework.StateMachine
{
    using System.Collections.Generic;

    using Zalvatia.Framework.Logging;

    internal class ContextMap
    {
        private static readonly Dictionary<string, ContextInfo> Map = new Dictionary<string, ContextInfo>();
        private static ILogger _logger;

        public static string Tag => GetTag();

        public static void Add(string subsystemId, string instanceInfo)
        {
            var newContext = new ContextInfo(subsystemId, instanceInfo);
            // Dictionary.Add throws ArgumentException if the same subsystem and instance pair is
            // registered twice.
            Map.Add(newContext.ContextId, newContext);
        }

        public static ILogger GetDefaultLogger()
        {
            // Created on first use and cached in the static field.
            return _logger ?? (_logger = LogManager.GetLogger(GetTag()));
        }

        private static string GetTag()
        {
            return "StateMachine";
        }

        public static void Add(string subsystemId)
        {
            Add(subsystemId, string.Empty);
        }

        /// <summary>
        /// Returns the context's subsystem logger when the id is registered, and the default logger
        /// otherwise.
        /// </summary>
        public static ILogger GetLogger(string contextId)
        {
            var info = GetContextInfo(contextId);
            if (info != null)
            {
                return info.Logger;
            }

            return GetDefaultLogger();
        }

        private static ContextInfo GetContextInfo(string contextId)
        {
            ContextInfo context;
            Map.TryGetValue(contextId, out context);
            return context;
        }

        private static ContextInfo GetContextInfo(string subsystemId, string instanceInfo)
        {
            var contextId = ContextInfo.GetContextId(subsystemId, instanceInfo);
            return GetContextInfo(contextId);
        }
    }
}
