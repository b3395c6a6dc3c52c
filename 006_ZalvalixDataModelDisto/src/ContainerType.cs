namespace Zalvalix.DataModel.Disto
{
    /// <summary>
    /// Explicit numbers keep the stored Type attribute stable across reorderings.
    /// </summary>
    public enum ContainerType
    {
        Volume = 0,
        Area = 1,
        Distance = 2,
        Tracking = 3,
        SmartHorizontal = 4,
        Addition = 5,
        Subtraction = 6,
        P2PDistance = 7,
        P2PAddition = 8,
        P2PSubtraction = 9,
        P2PArea = 10
    }
}
