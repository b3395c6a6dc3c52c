/*
 * Asks the current state to resume with the machine, and returns true so Run signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandResume : Command
    {
        public CommandResume(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Resume(Context);
            return true;
        }
    }
}
