using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
	/// <summary>
	/// Drawing sizes kept in metres and returned in the user's length unit.
	/// </summary>
	public class DimensionContainer
	{
		public const double PointCrossSizeMeter = 0.05;
		public const double TextRisePointMeter = 0.125;
		public const double TextRiseLineMeter = 0.065;
		public const double TextSizeMeter = 0.05;
		/// <summary>
		/// The font size is 9 in metres and is still converted like a length.
		/// </summary>
		public const double TextFontSizeMeter = 9;
		public const double AngleTolerance = 0.05;
		public const double WindowDepthMeter = 0.2;
		public const double WallOpeningDepthMeter = 0.1;
		public const double BlockRefScaleFactorMeter = 0.75;

		private readonly IBasicNumberLocalization _localization;
		public DimensionContainer(IBasicNumberLocalization localization)
		{
			_localization = localization;
		}

		/// <summary>
		/// Size of a point cross.
		/// </summary>
		public double PointCrossSize => Localize(PointCrossSizeMeter);

		/// <summary>
		/// Text rise for points
		/// </summary>
		public double TextRisePoint => Localize(TextRisePointMeter);

		/// <summary>
		/// Text rise for lines
		/// </summary>
		public double TextRiseLine => Localize(TextRiseLineMeter);

		/// <summary>
		/// Text size.
		/// </summary>
		public double TextSize => Localize(TextSizeMeter);

		/// <summary>
		/// Size of the font used in text.
		/// </summary>
		public double TextFontSize => Localize(TextFontSizeMeter);

		/// <summary>
		/// Constant for text movement when meter is added
		/// </summary>
		public double TextMeterContstant => 1.7 / TextFontSize;

		/// <summary>
		/// Line spacing is 1.2 times the text size, e.g. 0.05 m text gives 0.06 m between lines.
		/// </summary>
		public double NewLineShift => 1.2 * TextSize;

		/// <summary>
		/// Window and opening depths are returned in metres, without conversion.
		/// </summary>
		public double WindowDepth => WindowDepthMeter;

		public double WallOpeningDepth => WallOpeningDepthMeter;

		public virtual double BlockRefScaleFactor => Localize(BlockRefScaleFactorMeter);

		protected double Localize(double lengthMeter)
		{
			return _localization.GetLocalizedValue(lengthMeter, MeasureType.Length);
		}
	}
}
