/*
 * Asks the current state to start with the machine, and returns true so Run signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandStart : Command
    {
        public CommandStart(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Start(Context);
            return true;
        }
    }
}
