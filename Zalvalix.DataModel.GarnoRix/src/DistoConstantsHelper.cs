/*
 * Classifies an integer unit code as an area or a volume code by comparing it with fixed codes for
 * meters and feet; any other code makes both checks false. The codes are static and not readonly,
 * so reassigning one changes what every instance accepts.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public class DistoConstantsHelper : IDistoConstantsHelper
    {
        public static int VolumeInMetersUnit = 1002;

        public static int VolumeInFeetUnit = 1004;

        public static int AreaInMetersUnit = 102;

        public static int AreaInFeetUnit = 104;

        public bool IsArea(int distanceUnit)
        {
            return (distanceUnit == AreaInMetersUnit) || (distanceUnit == AreaInFeetUnit);
        }

        public bool IsVolume(int distanceUnit)
        {
            return (distanceUnit == VolumeInMetersUnit) || (distanceUnit == VolumeInFeetUnit);
        }
    }
}
