/*
 * Asks the current state to uninitialize with the machine, and returns true so Run signals
 * completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandUnInitialize : Command
    {
        public CommandUnInitialize(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.UnInitialize(Context);
            return true;
        }
    }
}
