/*
 * Abstracts the area and volume unit-code checks that DistoConstantsHelper implements.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDistoConstantsHelper
    {

        bool IsVolume(int distanceUnit);

        bool IsArea(int distanceUnit);
    }
}
