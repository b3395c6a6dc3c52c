/*
 * Forwards an abort to the current state, then runs the machine's Cleanup, and returns true so Run
 * signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandAbort : Command
    {
        public CommandAbort(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Abort(Context);
            Context.Cleanup();
            return true;
        }
    }
}
