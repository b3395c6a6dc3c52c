namespace Zalvalix.DataModel.Common
{
    /// <summary>
    /// Describes the visibility of a ui element
    /// </summary>
    public enum VisibilityStates
    {
        Visible,

        /// <summary>
        /// Values 0, 4 and 8 are spaced apart; a cast from any other int gives an unnamed value.
        /// </summary>
        Inivisible = 4,

        Collapsed = 8
    }
}
