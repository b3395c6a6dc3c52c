/*
 * States of a three-position leveling sequence, with each position awaited and then settled,
 * ending in Completed or Error.
 */
namespace Zalvalix.Service.P2P
{
    public enum ELevelingControllerState
    {
        Idle,
        
        WaitingForPosition1,
        SettlingPosition1,
        
        WaitingForPosition2,
        SettlingPosition2,
        
        WaitingForPosition3,
        SettlingPosition3,
        
        Completed,
        Error
    }
}
