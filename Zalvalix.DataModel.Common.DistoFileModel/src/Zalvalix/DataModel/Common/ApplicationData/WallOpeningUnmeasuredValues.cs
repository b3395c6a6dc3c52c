/*
 * Holds fixed width constants for a door, a window and a generic wall opening.
 */
namespace Zalvalix.DataModel.Common.ApplicationData
{
	public class WallOpeningUnmeasuredValues
	{
		public const double FakeDoorWidth = 1.0;
		public const double FakeWindowWidth = 1.2;

		public const double FakeWallOpeningWidth = 1.0;
	}
}
