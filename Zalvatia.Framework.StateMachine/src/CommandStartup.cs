/*
 * Asks the current state to run its startup with the machine, and returns true so Run signals
 * completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandStartup : Command
    {
        public CommandStartup(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Startup(Context);
            return true;
        }
    }
}
