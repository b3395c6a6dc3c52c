/*
 * Holds command strings for a device and a one-character success marker.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public class DistoCommandHelper
    {
        public const string SuccessIndicator = "!";

        public const string YetiStartP2PCommand = "raiseEvent 100";

        public const string X6LevelingCommand = "raiseEvent 400";
    }
}
