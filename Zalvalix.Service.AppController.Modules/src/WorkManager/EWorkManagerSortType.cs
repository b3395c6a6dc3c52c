namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    /// <summary>
    /// Sort orders of the work manager lists; <see cref="SortMethods.GetInverted"/> flips the
    /// direction.
    /// </summary>
    public enum EWorkManagerSortType
    {
        None,
        LastUpdatedAsc,
        LastUpdatedDesc,
        ChronologicallyAsc,
        ChronologicallyDesc,
        AlphabeticallyAsc,
        AlphabeticallyDesc,
        // The first-start default (setting workmanager.sort): the last updated items first.
        Best_fit_content = LastUpdatedDesc
    }
}
