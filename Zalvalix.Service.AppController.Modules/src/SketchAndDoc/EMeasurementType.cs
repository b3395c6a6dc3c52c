namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// What a measurement or input dialog of the sketch is taken for.
    /// </summary>
    public enum EMeasurementType
    {
        None,
        PolygonLineMeasurement,
        RoomHeight,
        WallOpeningWidth,
        WallOpeningHeight,
        WallOpeningDistFromGround,
        WallOpeningStart,
        WallOpeningEnd,
        Label,
        Text,
        Marker,
        AddMoveMarker,
        AddDeletePoint,
        InsertDirection,
        InsertMeasurement,
        P2PMeasurement
    }
}
