namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// Which list or page the work manager shows; None is the default value.
    /// </summary>
    public enum WorkManagerListType
    {
        None,
        AllList,
        ProjectList,
        ProjectContentList,
        NewProject,
        ScenesList,
        DocumentsList,
        DocumentContentList,
        SketchDocumentPage,
        SketchPage,
        ScenePage,
        SketchOnPhotoList,
        SketchOnPhotoPage,
        DocumentOnPhotoPage,
    }
}
