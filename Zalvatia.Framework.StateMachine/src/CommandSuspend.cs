/*
 * Asks the current state to suspend with the machine, and returns true so Run signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandSuspend : Command
    {
        public CommandSuspend(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Suspend(Context);
            return true;
        }
    }
}
