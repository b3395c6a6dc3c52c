namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    /// <summary>
    /// Positions of the sketch toolbar's export tool and of its entries, in menu order.
    /// </summary>
    public static class SketchDrawToolbarToolEnum
    {
        public const int Export = 0;
        public const int ExportPdfPro = 1;
        public const int ExportRawDxf = 2;
        public const int ExportRawDwg = 3;
    }
}
