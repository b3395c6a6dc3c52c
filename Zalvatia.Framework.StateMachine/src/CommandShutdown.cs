/*
 * Asks the current state to shut down with the machine, and returns true so Run signals
 * completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandShutdown : Command
    {
        public CommandShutdown(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Shutdown(Context);
            return true;
        }
    }
}
