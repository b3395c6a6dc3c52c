/*
 * Enumerates the kinds of calculated result a CalcResult carries.
 */
namespace Zalvalix.DataModel.Disto
{
    public enum CalcResultType
    {
        /// <summary>
        /// The values are explicit, so reordering or inserting members leaves each member's number
        /// unchanged; a new member needs an unused number.
        /// </summary>
        Area = 0,
        Circumference = 1,
        GroundArea = 2,
        WallSurface = 3,
        Volume = 4,
        Extremum = 5,
        VerticalDistance = 6,
        HorizontalDistance = 7,
        Sum = 8,
        SlopeDistance = 9,
        P2PAreaP2 = 10,
        P2PAreaP3 = 11,
        P2PAreaP4 = 12,
        P2PAreaP5 = 13,
        P2PAreaPn = 14,
        Subtraction = 15,
        INDIRECT_HEIGHT_2M_CULMINATE = 16,
        INDIRECT_HEIGHT_3M_CULMINATE = 17,
        ONLINE_DISTANCE_ALPHA = 18
    }
}
