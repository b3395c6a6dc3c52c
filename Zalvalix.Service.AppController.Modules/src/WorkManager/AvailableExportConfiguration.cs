/*
 * Holds one on/off flag per export format. The DXF and DWG divider flags are derived: each is true
 * as soon as any of its family's 2D, 3D or raw flags is set, and false when all three are off.
 */
namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class AvailableExportConfiguration
    {
        public bool IsJpgEnabled { get; set; }

        public bool IsPdfBasicEnabled { get; set; }

        public bool IsPdfProEnabled { get; set; }

        public bool IsDxfDividerEnabled => IsDxf2DEnabled || IsDxf3DEnabled || IsDxfRawEnabled;

        public bool IsDxf2DEnabled { get; set; }

        public bool IsDxf3DEnabled { get; set; }

        public bool IsDxfRawEnabled { get; set; }

        public bool IsDwgDividerEnabled => IsDwg2DEnabled || IsDwg3DEnabled || IsDwgRawEnabled;

        public bool IsDwg2DEnabled { get; set; }

        public bool IsDwg3DEnabled { get; set; }

        public bool IsDwgRawEnabled { get; set; }
    }
}
