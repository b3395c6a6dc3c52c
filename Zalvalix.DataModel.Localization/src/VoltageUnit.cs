/*
 * Enumerates voltage units; millivolt is the only member.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum VoltageUnit
	{
		Millivolt
	}
}
