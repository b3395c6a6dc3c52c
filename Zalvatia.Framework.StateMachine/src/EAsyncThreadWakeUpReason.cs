/*
 * Why a worker wait woke up: termination, a command by priority, a caller handle, or timeout.
 */
namespace Zalvatia.Framework.StateMachine
{
    public enum EAsyncThreadWakeUpReason
    {
        WakeUpTerminateThread = 0,
        WakeUpCommandNormal = 1,
        WakeUpCommandAboveNormal = 2,
        WakeUpCommandHigh = 3,
        WakeUpImplEvent = 4,
        WakeUpTimeout = 5,
        WakeUpLastItem
    }
}
