/*
 * Enumerates volume units: cubic meter and litre, plus cubic yard, foot and inch.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum VolumeUnit
	{
		CubicMeter,
		CubicYard,
		CubicFoot,
		Litre,
		CubicInch
	}
}
