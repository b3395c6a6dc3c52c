/*
 * StateMachineException subclass that can carry a state name and a method name, and appends them
 * to the base ToString text.
 */
namespace Zalvatia.Framework.StateMachine.Exceptions
{
    public class InvalidStateException : StateMachineException
    {
        readonly string _stateName;
        readonly string _methodName;

        public InvalidStateException(string contextId) : base(contextId)
        {
        }

        public InvalidStateException(string contextId,
                                     string stateName,
                                     string methodName) : base(contextId)
        {
            _stateName = stateName;
            _methodName = methodName;
        }

        public override string ToString()
        {
            // With the contextId-only constructor both fields are null and interpolate as empty
            // text, giving "state.method=.".
            return $"{base.ToString()} state.method={_stateName}.{_methodName}";
        }
    }
}
