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
        Best_fit_content
    }
}
