namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// The scene change a document memento records, so undo can revert it.
    /// </summary>
    public enum StoreMementoOperation
    {
        None,
        AddedScene,
        RemovedScene
    }
}
