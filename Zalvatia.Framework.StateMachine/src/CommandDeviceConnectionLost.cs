/*
 * Tells the current state that the device connection was lost, then returns true so Run signals
 * completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    internal class CommandDeviceConnectionLost : Command
    {
        public CommandDeviceConnectionLost(StateMachine context) : base(context)
        {
        }

        public override bool Execute(AbstractState currentState)
        {
            currentState.DeviceConnectionLost(Context);
            return true;
        }
    }
}
