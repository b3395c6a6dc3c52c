/*
 * Why WaitOnActionDone returned: actions done, a priority command, or timeout.
 */
namespace Zalvatia.Framework.StateMachine
{
    public enum EInterruptReason
    {
        ActionsDone,
        CommandAboveNormal,
        CommandHigh,
        Timeout
    }
}
