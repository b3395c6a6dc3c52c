namespace Zalvalix.DataModel.Disto
{
    public enum DistoItemType
    {
        /// <summary>
        /// Unspecified is 0, the default a new DistoItem gets.
        /// </summary>
        Unspecified = 0,
        Length = 1,
        Width = 2,
        Height = 3
    }
}
