/*
 * Keeps the exception that led to it and passes it, with the machine, to the current state's
 * CleanupStop. Returning true lets Run signal completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    using System;

    internal class CommandCleanupStop : Command
    {
        private readonly Exception _exceptionContext;

        public CommandCleanupStop(StateMachine context, Exception exceptionContext) : base(context)
        {
            _exceptionContext = exceptionContext;
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.CleanupStop(Context, _exceptionContext);
            return true;
        }
    }
}
