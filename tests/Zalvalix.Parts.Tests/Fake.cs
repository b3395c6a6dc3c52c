using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zalvalix.Parts.Tests
{
    /// <summary>Answers an interface from a table of member names; other members give their type's default.</summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Filled by Of right after the proxy is created; Invoke reads it on every call.
        /// </summary>
        private Dictionary<string, Func<object[], object>> _on;

        public static T Of<T>(params (string Name, Func<object[], object> Answer)[] on)
        {
            var fake = Create<T, Fake>();
            ((Fake)(object)fake)._on = new Dictionary<string, Func<object[], object>>();
            // A repeated name overwrites the earlier entry, so the last answer given wins.
            foreach (var (name, answer) in on) ((Fake)(object)fake)._on[name] = answer;
            return fake;
        }

        protected override object Invoke(MethodInfo m, object[] a)
        {
            // The key is the bare method name, so overloads share one answer.
            if (_on.TryGetValue(m.Name, out var answer)) return answer(a);
            // Unlisted members give their type's default; void and reference types give null.
            return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
        }
    }
}
