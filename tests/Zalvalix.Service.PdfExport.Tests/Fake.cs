using System;
using System.Reflection;

namespace Zalvalix.Service.PdfExport.Tests
{
    /// <summary>Interface stand-in for the tests: answers through a callback, else "" / default.</summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        private Func<MethodInfo, object[], object> _answer;

        public static T With(Func<MethodInfo, object[], object> answer = null)
        {
            T proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy)._answer = answer;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            object answer = _answer?.Invoke(method, args);
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                Type outType = parameters[i].ParameterType.GetElementType();
                args[i] ??= outType != null && outType.IsValueType ? Activator.CreateInstance(outType) : null;
            }
            Type type = method.ReturnType;
            return answer ?? (type == typeof(string) ? "" : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
        }
    }
}
