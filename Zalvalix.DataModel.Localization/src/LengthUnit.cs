/*
 * Enumerates length display formats: plain metric and imperial units, fractional feet and inch
 * variants suffixed 32, 16 and 8, and combined yard, foot and inch forms.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum LengthUnit
	{
		Meter,
		MeterIncreasedPrecision,
		Centimeter,
		Millimeter,
		Yard,
		Foot,
		Inch,
		FractionalFeet32,
		FractionalFeet16,
		FractionalFeet8,
		FractionalInch32,
		FractionalInch16,
		FractionalInch8,
		Centimeter1,
		FeetAndInches,
		YardFoot1,
		YardFeetInches,
		Yard2,
		FeetInchesDecimal,
		InchFraction,
		US_ft_in_fract,
		YardInchfraction,
		FootInchfraction,
		FootInchDecimalFraction,
		FootInchCommaFraction,
		YardInchCommaFraction
	}
}
