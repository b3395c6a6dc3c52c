/*
 * Extends the read-only number contract with settable selected units for each kind of measure. It
 * also gives dictionaries that pair each available unit with its display string, and declares
 * UnitChanged so that callers can react when units change.
 */
using System;
using System.Collections.Generic;
namespace Zalvalix.DataModel.Localization
{
	public interface INumberLocalization : IBasicNumberLocalization
	{
		event EventHandler UnitChanged;
		/// <summary>
		/// Hides the inherited read-only property to add a setter; callers that hold only the base
		/// interface still see just the getter.
		/// </summary>
		new LengthUnit SelectedLengthUnit { get; set; }
		AreaUnit SelectedAreaUnit { get; set; }
		VolumeUnit SelectedVolumeUnit { get; set; }
		AngleUnit SelectedAngleUnit { get; set; }
		VoltageUnit SelectedVoltageUnit { get; set; }
		IDictionary<LengthUnit, string> AvailableLengthUnits { get; }
		IDictionary<LengthUnit, string> AvailableLengthUnitsForJapan { get; }
		IDictionary<AreaUnit, string> AvailableAreaUnits { get; }
		IDictionary<VolumeUnit, string> AvailableVolumeUnits { get; }
		IDictionary<AngleUnit, string> AvailableAngleUnits { get; }
		IDictionary<VoltageUnit, string> AvailableVoltageUnits { get; }
		string GetUnit(MeasureType measureType);
		double GetFractionFt(int feet, int inches, double fraction);
		double GetFractionInch(int inches, double fraction);
		string GetLocalizedTime(DateTime time);
		IFormatProvider GetNumberFormatProvider(int decimals);
		string ConvertAndFormat(double value, MeasureType measureType, bool useIncreasedPrecision);
		bool IsFractionalFeet();
		bool IsFractionalInch();
		string GetLocalizedDateTime(DateTime date);
	}
}
