/*
 * Enumerates selectable area units: three metric squares and three imperial squares.
 */
namespace Zalvalix.DataModel.Localization
{
	public enum AreaUnit
	{
		SquareMillimeter,
		SquareCentimeter,
		SquareMeter,
		SquareYard,
		SquareFoot,
		SquareInch
	}
}
