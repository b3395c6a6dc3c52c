/*
 * Returns the current state's Stop result, so that state decides whether Run signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandStop : Command
    {
        public CommandStop(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            return currentState.Stop(Context);
        }
    }
}
