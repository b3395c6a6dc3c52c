/*
 * Holds the shared drawing state for one PDF export: the text meter, a paper-unit factor picked
 * from the report type, fixed marker, boundary and point sizes, and two boxes. PaperBox starts
 * empty and goes back to empty through ResetPaperBox. LimitBox is replaced by SetLimitBox and then
 * grown by the AddBoundaryToLimitBox overloads, so padding applies to whichever box was set last.
 * The scaling and offset properties carry no logic here and start at zero until a caller sets
 * them.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Core.DistoMath.Spatial;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    public class DrawingContext
    {
        public DrawingContext(ITextMeter textMeter, ReportType reportType)
        {
            TextMeter = textMeter;
            PaperUnits = GetPaperUnits(reportType);
            PaperBox = new Box2D();
            LimitBox = new Box2D();
            MarkerHeight = 23.40208;
            BoundarySize = 14.6263;
            PointRadius = 0.731315;
        }

        public ITextMeter TextMeter { get; }

        public double PaperUnits { get; }

        public double BoundarySize { get; }

        public double MarkerHeight { get; }

        public Box2D PaperBox { get; private set; }

        public Box2D LimitBox { get; private set; }

        public double PointRadius { get; }

        public double ScalingFactor { get; set; }

        public double CenteringOffsetX { get; set; }

        public double CenteringOffsetY { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public void ResetPaperBox()
        {
            PaperBox = new Box2D();
        }

        public void SetLimitBox(Box2D newLimits)
        {
            LimitBox = newLimits;
        }

        public void AddBoundaryToLimitBox()
        {
            // Each call replaces LimitBox with a padded copy, so calling twice adds the padding
            // twice.
            LimitBox = LimitBox.GetBoxWithPadding(BoundarySize, BoundarySize);
        }

        public void AddBoundaryToLimitBox(double size)
        {
            LimitBox = LimitBox.GetBoxWithPadding(size, size);
        }

        /// <summary>
        /// The listed report types give a factor of 1.0, and Sketch and SketchAndDocument give
        /// 2925.26. Any other member throws, so a new ReportType member makes the constructor fail
        /// until it is added here.
        /// </summary>
        private double GetPaperUnits(ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Disto:
                case ReportType.RealityCapture:
                case ReportType.SketchOnPhoto:
                case ReportType.SketchImportPlan:
                case ReportType.DocumentImportPlan:
                case ReportType.Measure3DPhoto:
                    return 1.0;
                case ReportType.Sketch:
                case ReportType.SketchAndDocument:
                    return 2925.26;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(reportType), reportType, null);
            }
        }
    }
}
