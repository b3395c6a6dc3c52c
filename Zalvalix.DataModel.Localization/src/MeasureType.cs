/*
 * Enumerates the kinds of quantity that the number localization formats and converts.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum MeasureType
	{
		Length,
		Area,
		Volume,
		Slope,
		Angle,
		Count,
		Voltage,
		Heading
	}
}
