/*
 * Pairs each ascending sort type with its descending twin and back, so inverting twice restores
 * the original. Any value not listed, None included, maps to None.
 */
namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public static class SortMethods
    {
        public static EWorkManagerSortType GetInverted(this EWorkManagerSortType type)
        {
            switch (type)
            {
                case EWorkManagerSortType.LastUpdatedAsc: return EWorkManagerSortType.LastUpdatedDesc;
                case EWorkManagerSortType.LastUpdatedDesc: return EWorkManagerSortType.LastUpdatedAsc;
                case EWorkManagerSortType.AlphabeticallyAsc: return EWorkManagerSortType.AlphabeticallyDesc;
                case EWorkManagerSortType.AlphabeticallyDesc: return EWorkManagerSortType.AlphabeticallyAsc;
                case EWorkManagerSortType.ChronologicallyAsc: return EWorkManagerSortType.ChronologicallyDesc;
                case EWorkManagerSortType.ChronologicallyDesc: return EWorkManagerSortType.ChronologicallyAsc;
                default: return EWorkManagerSortType.None;
            }
        }

        /// <summary>
        /// GetNextOf only delegates to GetInverted, so the next sort after LastUpdatedAsc is
        /// LastUpdatedDesc, and the one after that is LastUpdatedAsc again.
        /// </summary>
        public static EWorkManagerSortType GetNextOf(EWorkManagerSortType type)
        {
            return type.GetInverted();
        }
    }
}
