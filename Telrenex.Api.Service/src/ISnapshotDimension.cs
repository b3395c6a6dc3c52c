/*
 * Supplies dimensions for screenshots and for JPG export.
 */
namespace Telrenex.Api.Service
{
    public interface ISnapshotDimension
    {
        SnapshotDimension GetScreenshotDimension();
        SnapshotDimension GetJpgExportDimensions();
    }
}
