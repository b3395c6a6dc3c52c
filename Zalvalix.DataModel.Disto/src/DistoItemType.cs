/*
 * Enumerates an item's role; Unspecified is a new item's default.
 */
namespace Zalvalix.DataModel.Disto
{
    public enum DistoItemType
    {
        Unspecified = 0,
        Length = 1,
        Width = 2,
        Height = 3,
        LASER_P2P_DISTANCE_P0 = 4,
        LASER_P2P_DISTANCE_P1 = 5,
        LASER_P2P_AREA_P0 = 6,
        LASER_P2P_AREA_P1 = 7
    }
}
