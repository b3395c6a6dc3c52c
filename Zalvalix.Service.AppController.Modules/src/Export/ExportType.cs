namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// Export formats; each one has its operator in <see cref="ActionFactory.ExportOperatorFactory"/>.
    /// </summary>
    public enum ExportType
    {
        Pdf,
        PdfBasic,
        Jpg,
        Dxf2D,
        Dxf2DRoomHeight,
        Dxf3D,
        Dwg2D,
        Dwg2DRoomHeight,
        Dwg3D
    }
}
