/*
 * Declares a way to obtain a JpgImage and the crosshair position as separate X and Y doubles.
 */
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.Module.Disto
{
    public interface ISnapshotHandler
    {
        JpgImage WaitForImage();

        double GetCrosshairPositionX();

        double GetCrosshairPositionY();
    }
}
