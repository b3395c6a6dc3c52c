/*
 * Chooses between showing the whole area and filling the screen, coded 0 and 1.
 */
namespace Telrenex.Api.Service.DataModel.Camera
{
    public enum EViewAreaFitMode
    {
        ShowEntireArea = 0,
        FillScreen = 1
    }
}
