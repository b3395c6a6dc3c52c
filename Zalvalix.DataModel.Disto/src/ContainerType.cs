/*
 * Enumerates the kinds of measurement container, stored in the Type attribute of a
 * DistoItemContainer.
 */
namespace Zalvalix.DataModel.Disto
{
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
        P2PArea = 10,
        CalculateDistance = 11,
        CalculateArea = 12,
        CalculatePitch = 13,
        CalculateHeight = 14,
        /// <summary>
        /// From here on some names are upper-case; use them as written, because XmlSerializer
        /// writes enum member names, so renaming one changes the serialized text.
        /// </summary>
        INDIRECT_HEIGHT = 15,
        INDIRECT_HEIGHT_2M = 16,
        INDIRECT_HEIGHT_3M = 17,
        ONLINE_DISTANCE = 18,
        HeightFT = 19,
        ProjectedHeightFT = 20,
        FoldingDistance = 21,
        Scene = 22,
        Sketch = 23,
        SketchList = 24,
        Dxf = 25
    }
}
