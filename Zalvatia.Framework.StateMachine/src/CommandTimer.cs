/*
 * Lets the current state process a timer tick. Returning false means Run never signals this
 * command's completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandTimer : Command
    {
        public CommandTimer(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.ProcessTimer(Context);
            return false;
        }
    }
}
