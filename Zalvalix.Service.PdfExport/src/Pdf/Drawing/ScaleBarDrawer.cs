/*
 * Draws a scale bar of ten alternating filled and outlined rectangles on a drawing, with a centred
 * caption giving the bar's length in the localized unit and the scale as 1:n. UpdateScaling must
 * be called first, because AddScalingBar reads the width, scaling factor and centring shift it
 * stores. Inside AddScalingBar, CalcScaleBarLength runs before DrawScaleBar because it sets the
 * partition count that the drawing loop divides by.
 */
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    public class ScaleBarDrawer
    {
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly ITextMeter _textMeter;
        private double _centeringShiftX;
        private double _drawingWidthMeter;
        private double _scalingFactor;
        /// <summary>
        /// Multiplier that turns the stored width, margins and bar height into drawing coordinates.
        /// The bar's real length is divided by it again.
        /// </summary>
        private const double PaperUnit = 2925.26;
        private const double ScalingBarSpace = 5e-3;
        private const double ScaleBarHeight = 0.01 / 6;
        /// <summary>
        /// Real-world bar length, set by AddScalingBar and read through GetScalingBarLenght.
        /// </summary>
        private double _scalingBarLenght;
        private double _numberOfPartitions;

        public ScaleBarDrawer(IBasicNumberLocalization numberLocalization, ITextMeter textMeter)
        {
            _numberLocalization = numberLocalization;
            _textMeter = textMeter;
        }

        public double GetScalingBarLenght => _scalingBarLenght;

        public void UpdateScaling(double drawingWidthMeter, double scalingFactor, double centeringShiftX)
        {
            _drawingWidthMeter = drawingWidthMeter;
            _scalingFactor = scalingFactor;
            _centeringShiftX = centeringShiftX;
        }

        public void AddScalingBar(FixedContent drawing)
        {
            var scaleBarLength = CalcScaleBarLength() * PaperUnit;
            var textPosition = DrawScaleBar(drawing, scaleBarLength);
            // Undoes the paper multiplier and the drawing scale to give the length the bar
            // represents, which is what the caption prints.
            _scalingBarLenght = scaleBarLength / _scalingFactor / PaperUnit;
            var scaleBarText = GetScalingBarText(_scalingBarLenght);
            //centered text
            var textObject = PdfDrawingHelper.GetCenteredTextObject(textPosition, scaleBarText, _textMeter);
            drawing.Content.AppendText(textObject);

            drawing.Content.SaveGraphicsState();
        }

        private Point2D DrawScaleBar(FixedContent drawing, double scaleBarLength)
        {
            // The bar's lower edge sits half of ScalingBarSpace up. The caption's Y is half the
            // bar height above that, at the bar's middle.
            var verticalMargin = ScalingBarSpace / 2 * PaperUnit;
            var lowMargin = ScaleBarHeight * PaperUnit;
            var centralXPoint = _drawingWidthMeter / 2 * PaperUnit + _centeringShiftX;
            var textPosition = new Point2D(centralXPoint, verticalMargin + lowMargin / 2);

            // Every partition has equal length. A zero partition count would divide by zero, which
            // is why CalcScaleBarLength must set it first.
            var partitionLenght = scaleBarLength / _numberOfPartitions;

            var leftStart = centralXPoint - (_numberOfPartitions - 1) / 2 * partitionLenght;

            for (var i = 0; i < _numberOfPartitions; i++)
            {
                var rectangle = PdfDrawingHelper.GetRectangle(leftStart, verticalMargin, partitionLenght, lowMargin);
                var path = PdfDrawingHelper.GetClosedPath(rectangle);
                // Even-indexed partitions are filled and odd ones only outlined, giving the
                // alternating pattern.
                if (i % 2 == 0)
                {
                    drawing.Content.FillAndStrokePath(path, FillRule.NonZero);
                }
                else
                {
                    drawing.Content.StrokePath(path);
                }

                leftStart += partitionLenght;
            }

            return textPosition;
        }

        private string GetScalingBarText(double scaleBarLength)
        {
            var scaleText = _numberLocalization.GetText(scaleBarLength, MeasureType.Length);
            // For example, a scaling factor of 0.01 gives the caption suffix "(1:100)".
            var inverseScalingFactor = 1 / _scalingFactor;
            return $"{scaleText} (1:{inverseScalingFactor})";
        }

        private double CalcScaleBarLength()
        {
            // One localized length unit converted back and scaled onto the drawing. It is compared
            // against 80% of the drawing width, which includes the centring shift on both sides.
            var meter = _numberLocalization.GetDelocalizedValue(1, MeasureType.Length) * _scalingFactor;
            var totalScaleBarSize = (_drawingWidthMeter + 2 * _centeringShiftX / PaperUnit) * 0.8;
            var ratio = meter / totalScaleBarSize;
            // ScalingHelper picks a factor from this ratio. Dividing the unit length by it gives
            // the bar length.
            var factor = ScalingHelper.GetScalingFactor(ratio);

            var scaleBar = meter / factor;
            // Set here, not in UpdateScaling, so the count is in place whenever DrawScaleBar
            // follows this call.
            _numberOfPartitions = 10;
            return scaleBar;
        }
    }
}
