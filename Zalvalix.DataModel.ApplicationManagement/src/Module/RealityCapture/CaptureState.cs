namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    /// <summary>
    /// Step of the capture controller: idle, showing the live preview, taking the picture, or
    /// reviewing it.
    /// </summary>
    public enum CaptureState
    {
        Idle,
        Preview,
        Capture,
        Review
    }
}
