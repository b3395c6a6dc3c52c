namespace Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs
{
    /// <summary>
    /// Where a scene was opened from; decides which page the scene page goes back to.
    /// </summary>
    public enum SceneArgComingFrom
    {
        None,
        DocumentScenePreview,
        MoveToProject
    }
}
