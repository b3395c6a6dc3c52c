/*
 * Asks the current state to initialize with the machine, and returns true so Run signals
 * completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandInitialize : Command
    {
        public CommandInitialize(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Initialize(Context);
            return true;
        }
    }
}
