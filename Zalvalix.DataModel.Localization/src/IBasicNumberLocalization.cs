/*
 * A read-only contract that turns stored values into display text or display-unit numbers and
 * back, per measure type, and formats dates.
 */
using System;
namespace Zalvalix.DataModel.Localization
{
	public interface IBasicNumberLocalization
	{
		LengthUnit SelectedLengthUnit { get; }
		string GetText(double value, MeasureType measureType, bool useIncreasedPrecision);
		string GetText(double value, MeasureType measureType);
		double GetLocalizedValue(double delocalizedValue, MeasureType measureType);
		double GetDelocalizedValue(double value, MeasureType measureType);
		string GetLocalizedDate(DateTime date);
	}
}
