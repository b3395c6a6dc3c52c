/*
 * Holds composite format strings whose single {0} placeholder takes a base name, so each export
 * kind gets a file name that differs only by suffix and extension.
 */
namespace Zalvalix.Service.Persistence
{
    public struct ExportFileNameFormat
    {
        public const string Pdf = "{0}_export.pdf";
        public const string Jpg = "{0}_export.jpg";
        public const string SketchDxf2D = "{0}_export_2D.dxf";
        public const string SketchDwg2D = "{0}_export_2D.dwg";
        public const string SketchDxf2DRoomHeight = "{0}_export_2D_room_height.dxf";
        public const string SketchDwg2DRoomHeight = "{0}_export_2D_room_height.dwg";
        public const string SketchDxf3D = "{0}_export_3D.dxf";
        public const string SketchDwg3D = "{0}_export_3D.dwg";
        /// <summary>
        /// Unlike the other formats this adds no "_export" suffix, so a base name "plan" gives
        /// "plan.pdf".
        /// </summary>
        public const string MeasurerementsPdf = "{0}.pdf";
    }
}
