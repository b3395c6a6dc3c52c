namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SketchType
    {
        /// <summary>
        /// Draw is 0 and so is the default sketch type.
        /// </summary>
        Draw,
        MultiRoom,
        SmartRoom,
        Facade,
        Plan,
        Measure3D,
        SketchOnPhoto,
        Excavation,
        Stockpile,
        SketchImportPlan
    }
}
