namespace Zalvatia.Framework.StateMachine
{
    public enum ECommandPriority
    {
        //priority order must be preserved! index 0 => high priority
        High = 0,
        AboveNormal = 1,
        Normal = 2
    }
}
