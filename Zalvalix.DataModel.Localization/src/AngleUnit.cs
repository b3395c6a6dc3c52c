/*
 * Enumerates angle units, with slope notations alongside radians, degrees and gradians.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum AngleUnit
	{
		Radian,
		Degree,
		Gradian,
		SlopePercent,
		OneOverN,
		InchPerFoot
	}
}
