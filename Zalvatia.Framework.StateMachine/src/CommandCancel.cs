/*
 * Forwards a cancel to the current state and signals its sync objects as soon as Execute returns,
 * before pending state transitions run.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandCancel : Command
    {
        public CommandCancel(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.Cancel(Context);
            return true;
        }

        public override void SignalExecution()
        {
            // Cancel Command Should Complete Synchroinzation as soon as possible
            SyncObjectList.SignalCompletion();
        }
    }
}
