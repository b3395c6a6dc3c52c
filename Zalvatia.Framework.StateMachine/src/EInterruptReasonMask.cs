/*
 * Flags that choose which events end WaitOnActionDone; the default ends it on High or AboveNormal
 * commands, or once all actions complete.
 */
using System;

namespace Zalvatia.Framework.StateMachine
{
    [Flags]
    public enum EInterruptReasonMask
    {
        WakeMaskCommandAboveNormal = 1,
        WakeMaskCommandHigh = 2,
        WakeMaskActionsOne = 32,
        WakeMaskActionsAll = 64,
        WakeMaskDefault = (WakeMaskCommandAboveNormal | WakeMaskCommandHigh | WakeMaskActionsAll)
    }
}
