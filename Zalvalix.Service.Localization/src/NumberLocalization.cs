using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Localization
{
    public class NumberLocalization : INumberLocalization, IBasicNumberLocalization
    {
        #region fields
        private const string MinusSymbol = "-";
        private const string InchSymbol = "\"";
        private const string FootSymbol = "'";
        private const string DecimalSeparator = ".";
        private const string NumberAndUnitFormat = "{0} {1}";
        private static readonly IFormatProvider _formatProvider = new NumberFormatInfo { NumberDecimalSeparator = DecimalSeparator };
        
        /// <summary>
        /// Mapping of the selected unit and in which unit the value should be localized. E.g. Centimeters are localized from meter to centimeter
        /// </summary>
        private LengthUnit _selectedLengthUnit;
        /// <summary>
        /// Mapping of the selected unit and in which unit the value should be localized. E.g. m² are localized from meter to meter
        /// </summary>
        private AreaUnit _selectedAreaUnit;
        /// <summary>
        /// Mapping of the selected unit and in which unit the value should be localized. E.g. m³ are localized from meter to meter
        /// </summary>
        private VolumeUnit _selectedVolumeUnit;
        /// <summary>
        /// Mapping of the selected unit and in which unit the value should be localized. E.g. Gon are localized from radiants to gon
        /// </summary>
        private AngleUnit _selectedAngleUnit;
        /// <summary>
        /// Mapping of the selected unit and in which unit the value should be localized. Currently there is only one entry (millivolt) in the dictionary.
        /// </summary>
        private VoltageUnit _selectedVoltageUnit;

        /// <summary>
        /// Declaration of available local LengthUnits. meter is set as basic unit for all length unit(delocalized value is meter and the length unit used for native calculations)
        /// DelocalizationFunction are to get back from the new unit to the meter value
        /// </summary>
        private static readonly Dictionary<LengthUnit, UnitDescriptor> LengthUnits = new Dictionary<LengthUnit, UnitDescriptor>
            {
                {LengthUnit.Meter, new UnitDescriptor {Unit = "m", Decimals = 3, SelectionText = "0.001 m", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
                {LengthUnit.MeterIncreasedPrecision, new UnitDescriptor {Unit = "m", Decimals = 3, IncreasedPrecisonDecimals = 4, SelectionText = "0.0001 m (Laser only)", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
                {LengthUnit.Centimeter, new UnitDescriptor {Unit = "cm", Decimals = 1, SelectionText = "0.1 cm", LocalizationFunction = UnitConverter.MeterToCm, DelocalizationFunction = UnitConverter.CmToMeter, FormattingFunction = DefaultFormatting}},
                {LengthUnit.Millimeter, new UnitDescriptor {Unit = "mm", Decimals = 0, SelectionText = "1 mm", LocalizationFunction = UnitConverter.MeterToMm, DelocalizationFunction = UnitConverter.MmToMeter, FormattingFunction = DefaultFormatting}},
                {LengthUnit.Yard, new UnitDescriptor {Unit = "yd", Decimals = 3, SelectionText = "0.001 yd", LocalizationFunction = UnitConverter.MeterToYd, DelocalizationFunction = UnitConverter.YdToMeter, FormattingFunction = DefaultFormatting}},
                {LengthUnit.Foot, new UnitDescriptor {Unit = "ft", Decimals = 1, SelectionText = "0.1 ft", LocalizationFunction = UnitConverter.MeterToFt, DelocalizationFunction = UnitConverter.FtToMeter, FormattingFunction = DefaultFormatting}},
                {LengthUnit.Inch, new UnitDescriptor {Unit = "in", Decimals = 2, SelectionText = "0.01 in", LocalizationFunction = UnitConverter.MeterToIn, DelocalizationFunction = UnitConverter.InToMeter, FormattingFunction = DefaultFormatting}},
                {LengthUnit.FractionalFeet32, new UnitDescriptor {Unit = "ft", Decimals = 0, Fractions = 32, SelectionText = "0'00\"1/32", LocalizationFunction = UnitConverter.MeterToFt, DelocalizationFunction = UnitConverter.FtToMeter, FormattingFunction = FormatFeetInchFracInch}},
                {LengthUnit.FractionalFeet16, new UnitDescriptor {Unit = "ft", Decimals = 0, Fractions = 16, SelectionText = "0'00\"1/16", LocalizationFunction = UnitConverter.MeterToFt, DelocalizationFunction = UnitConverter.FtToMeter, FormattingFunction = FormatFeetInchFracInch}},
                {LengthUnit.FractionalFeet8, new UnitDescriptor {Unit = "ft", Decimals = 0, Fractions = 8, SelectionText = "0'00\"1/8", LocalizationFunction = UnitConverter.MeterToFt, DelocalizationFunction = UnitConverter.FtToMeter, FormattingFunction = FormatFeetInchFracInch}},
                {LengthUnit.FractionalInch32, new UnitDescriptor {Unit = "in", Decimals = 0, Fractions = 32, SelectionText = "0\"1/32", LocalizationFunction = UnitConverter.MeterToIn, DelocalizationFunction = UnitConverter.InToMeter, FormattingFunction = FormatInchFracInch}},
                {LengthUnit.FractionalInch16, new UnitDescriptor {Unit = "in", Decimals = 0, Fractions = 16, SelectionText = "0\"1/16", LocalizationFunction = UnitConverter.MeterToIn, DelocalizationFunction = UnitConverter.InToMeter, FormattingFunction = FormatInchFracInch}},
                {LengthUnit.FractionalInch8, new UnitDescriptor {Unit = "in", Decimals = 0, Fractions = 8, SelectionText = "0\"1/8", LocalizationFunction = UnitConverter.MeterToIn, DelocalizationFunction = UnitConverter.InToMeter, FormattingFunction = FormatInchFracInch}},
            };

        /// <summary>
        /// Declaration of available local AreaUnits. meter is set as basic unit for all area unit(delocalized value is meter and the area unit used for native calculations)
        /// DelocalizationFunction are to get back from the new unit to the meter value
        /// </summary>
        private static readonly Dictionary<AreaUnit, UnitDescriptor> AreaUnits = new Dictionary<AreaUnit, UnitDescriptor>
            {
                {AreaUnit.SquareMeter, new UnitDescriptor {Unit = "m²", Decimals = 3, SelectionText = "0.001 m²", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
                {AreaUnit.SquareCentimeter, new UnitDescriptor {Unit = "cm²", Decimals = 1, SelectionText = "0.1 cm²", LocalizationFunction = UnitConverter.SqMeterToSqCm, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AreaUnit.SquareMillimeter, new UnitDescriptor {Unit = "mm²", Decimals = 0, SelectionText = "1 mm²", LocalizationFunction = UnitConverter.SqMeterToSqMm, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AreaUnit.SquareYard, new UnitDescriptor {Unit = "yd²", Decimals = 3, SelectionText = "0.001 yd²", LocalizationFunction = UnitConverter.SqMeterToSqYd, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AreaUnit.SquareFoot, new UnitDescriptor {Unit = "ft²", Decimals = 2, SelectionText = "0.01 ft²", LocalizationFunction = UnitConverter.SqMeterToSqFt, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AreaUnit.SquareInch, new UnitDescriptor {Unit = "in²", Decimals = 2, SelectionText = "0.01 in²", LocalizationFunction = UnitConverter.SqMeterToSqInch, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
            };

        /// <summary>
        /// Declaration of available local VolumeUnits. meter is set as basic unit for all volume unit(delocalized value is meter and the volume unit used for native calculations)
        /// DelocalizationFunction are to get back from the new unit to the meter value
        /// </summary>
        private static readonly Dictionary<VolumeUnit, UnitDescriptor> VolumeUnits = new Dictionary<VolumeUnit, UnitDescriptor>
            {
                {VolumeUnit.CubicMeter, new UnitDescriptor {Unit = "m³", Decimals = 3, SelectionText = "0.001 m³", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
                {VolumeUnit.CubicYard, new UnitDescriptor {Unit = "yd³", Decimals = 3, SelectionText = "0.001 yd³", LocalizationFunction = UnitConverter.CuMeterToCuYd, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {VolumeUnit.CubicFoot, new UnitDescriptor {Unit = "ft³", Decimals = 2, SelectionText = "0.01 ft³", LocalizationFunction = UnitConverter.CuMeterToCuFt, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {VolumeUnit.Litre, new UnitDescriptor {Unit = "l", Decimals = 0, SelectionText = "1 l", LocalizationFunction = UnitConverter.CuMeterToLiter, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
            };

        /// <summary>
        /// Declaration of available local AngleUnits. rad is set as basic unit for all angle unit(delocalized value is rad. rad is used as native angle unit)
        /// DelocalizationFunction are to get back from the new unit to the rad value
        /// </summary>
        private static readonly Dictionary<AngleUnit, UnitDescriptor> AngleUnits = new Dictionary<AngleUnit, UnitDescriptor>
            {
                {AngleUnit.Radian, new UnitDescriptor {Unit = "rad", Decimals = 3, SelectionText = "0.001 rad", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
                {AngleUnit.Degree, new UnitDescriptor {Unit = "°", Decimals = 2, SelectionText = "0.01 °", LocalizationFunction = UnitConverter.RadToGrad, DelocalizationFunction = UnitConverter.GradToRad, FormattingFunction = DefaultFormatting}},
                {AngleUnit.Gradian, new UnitDescriptor {Unit = "g", Decimals = 2, SelectionText = "0.01 g", LocalizationFunction = UnitConverter.RadToGon, DelocalizationFunction = UnitConverter.GonToRad, FormattingFunction = DefaultFormatting}},
                {AngleUnit.SlopePercent, new UnitDescriptor {Unit = "%", Decimals = 2, SelectionText = "0.01 %", LocalizationFunction = UnitConverter.RadToSlopePercent, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AngleUnit.OneOverN, new UnitDescriptor {Unit = "", Decimals = 1, SelectionText = "0.1", LocalizationFunction = UnitConverter.RadToSlope1ToN, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
                {AngleUnit.InchPerFoot, new UnitDescriptor {Unit = "in/ft", Decimals = 2, SelectionText = "0.01 in/ft", LocalizationFunction = UnitConverter.RadToSlopeInToFt, DelocalizationFunction = NotImplementedFunction, FormattingFunction = DefaultFormatting}},
            };

        /// <summary>
        /// Declaration of available local VoltageUnits. mV is set as basic unit for all voltage unit(delocalized value is mV and the voltage unit used for native calculations)
        /// DelocalizationFunction are to get back from the new unit to the mV value
        /// </summary>
        private static readonly Dictionary<VoltageUnit, UnitDescriptor> VoltageUnits = new Dictionary<VoltageUnit, UnitDescriptor>
        {
            { VoltageUnit.Millivolt, new UnitDescriptor {Unit = "mV", Decimals = 3, SelectionText = "0.001 mV", LocalizationFunction = NoConversion, DelocalizationFunction = NoConversion, FormattingFunction = DefaultFormatting}},
        };
        #endregion

        #region events
        public event EventHandler UnitChanged;
        #endregion

        public NumberLocalization(ISettingsService settingsService)
        {
            bool result;

            // The result of TryParse is not checked. A missing or unknown setting leaves the field
            // at the enum's default value.
            result = Enum.TryParse(settingsService.GetSettingValue("unit.length"), false, out _selectedLengthUnit);
            result = Enum.TryParse(settingsService.GetSettingValue("unit.area"), false, out _selectedAreaUnit);
            result = Enum.TryParse(settingsService.GetSettingValue("unit.volume"), false, out _selectedVolumeUnit);
            result = Enum.TryParse(settingsService.GetSettingValue("unit.angle"), false, out _selectedAngleUnit);
            // Voltage is not read from settings; millivolt is the only voltage unit in the table.
            _selectedVoltageUnit = VoltageUnit.Millivolt;

            // The service keeps a reference to this instance through the subscription, so unit
            // changes made in settings reach it for as long as it lives.
            settingsService.SettingsChanged += OnSettingsChanged;
        }

        /// <summary>
        /// This method is called whenever a setting in the DataBase has changed. If one of the changes is a unit no,
        /// the unit update function is called. This method is only used to update the units.
        /// </summary>
        /// <param name="sender">The sending object</param>
        /// <param name="eventArgs">The changed setting</param>
        public void OnSettingsChanged(object sender, SettingsChangedEventArgs eventArgs)
        {
            SettingEntry settingEntry = eventArgs.Setting;
            
            if (settingEntry.Id == "unit.length")
            {
                LengthUnit newUnit;
                // A value that does not parse gives the enum default. It is still assigned through
                // the property, which raises UnitChanged when it differs from the current unit.
                Enum.TryParse(settingEntry.Value, false, out newUnit);
                SelectedLengthUnit = newUnit;
                // Each event carries one setting, so the method stops at the first matching id.
                return;
            }

            if (settingEntry.Id == "unit.area")
            {
                AreaUnit newUnit;
                Enum.TryParse(settingEntry.Value, false, out newUnit);
                SelectedAreaUnit = newUnit;
                return;
            }

            if (settingEntry.Id == "unit.volume")
            {
                VolumeUnit newUnit;
                Enum.TryParse(settingEntry.Value, false, out newUnit);
                SelectedVolumeUnit = newUnit;
                return;
            }

            if (settingEntry.Id == "unit.angle")
            {
                AngleUnit newUnit;
                Enum.TryParse(settingEntry.Value, false, out newUnit);
                SelectedAngleUnit = newUnit;
                return;
            }
        }

        /// <summary>
        /// Builds the NaN placeholder. With zero decimals the result is a single "-" with no
        /// separator.
        /// </summary>
        private string CreateNaNString(uint decimals)
        {
            string ret = MinusSymbol;

            if (decimals > 0)
            {
                ret += DecimalSeparator;
            }

            for (uint i = 0; i < decimals; i++)
            {
                ret += MinusSymbol;
            }

            return ret;
        }

        #region Length stuff
        /// <summary>
        /// This function is used to convert a delocalized value which is in the native unit of the hardware to the selected unit for display
        /// (on page/chart...) and modify the format of the number so that used format is applied. (decimals...)
        /// e.g.: SelectedLengthUnit is Feet, Format is 1 decimal --> value is "8.1"
        /// </summary>
        /// <param name="value">delocalized value</param>
        /// <param name="measureType">measure type</param>
        /// <param name="useIncreasedPrecision">use increased precision e.g. for laser</param>
        /// <returns>localized and formatted value</returns>
        public string ConvertAndFormat(double value, MeasureType measureType, bool useIncreasedPrecision = false)
        {
            // localize value first
            double localizedValue = GetLocalizedValue(value, measureType);

            // get decimals per settings
            uint decimals = GetDecimals(measureType, useIncreasedPrecision);

            // if the value is native NaN, the string gets returned immediately.
            if (double.IsNaN(localizedValue))
            {
                // A NaN input prints as dashes in place of digits, with as many dashes after the
                // separator as the unit has decimals. Example: 3 decimals give "-.---".
                return CreateNaNString(decimals);
            }

            UnitDescriptor unitDescriptor = GetSelectedUnit(measureType);
            if (unitDescriptor == null)
            {
                // Gradient and Heading have no unit descriptor; GetDecimals gives 0 for them, so
                // the value is rounded to a whole number.
                return DefaultFormatting(localizedValue, (int)decimals);
            }

            // Each unit formats through its own function, so fractional inch units ignore Decimals
            // and use Fractions.
            return unitDescriptor.FormattingFunction(localizedValue, unitDescriptor, useIncreasedPrecision);
        }

        private uint GetDecimals(MeasureType measureType, bool useIncreasedPrecision)
        {
            UnitDescriptor ud = GetSelectedUnit(measureType);

            if (ud == null)
            {
                return 0;
            }

            // IncreasedPrecisonDecimals counts only when it is above zero; units that leave it
            // unset keep their normal Decimals even when increased precision is asked for.
            if (useIncreasedPrecision && ud.IncreasedPrecisonDecimals > 0)
            {
                return ud.IncreasedPrecisonDecimals;
            }

            return ud.Decimals;
        }

        /// <summary>
        /// Returns a localized value for a delocalized value.
        /// e.g. if the native unit of the length measure is meter and the selected unit is in centimeter, the value is multiplied wit 100.
        /// </summary>
        /// <param name="delocalizedValue"></param>
        /// <param name="measureType">measure type</param>
        /// <returns>localized value</returns>
        public double GetLocalizedValue(double delocalizedValue, MeasureType measureType)
        {
            UnitDescriptor selectedUnit = GetSelectedUnit(measureType);

            if (selectedUnit == null)
            {
                return delocalizedValue;
            }

            return selectedUnit.LocalizationFunction(delocalizedValue);
        }

        private string GetNumberAndUnit(string number, string unit)
        {
            // An empty unit, as with the N:1 ratio, gives the bare number with no trailing space.
            return string.IsNullOrEmpty(unit) ? number : string.Format(NumberAndUnitFormat, number, unit);
        }

        /// <summary>
        /// Returns the localized and correctly formatted text for a given value.
        /// e.g. if the native unit of the length measure is meter and the selected unit is in centimeter, the text would be "123.7 cm"
        /// </summary>
        /// <param name="value">delocalized value</param>
        /// <param name="measureType">measure type</param>
        /// <returns>localized and formatted value</returns>
        public string GetText(double value, MeasureType measureType)
        {
            return GetNumberAndUnit(ConvertAndFormat(value, measureType), GetUnitAfterNumber(measureType));
        }
        
        private string GetUnitAfterNumber(MeasureType measureType)
        {
            UnitDescriptor selectedUnit = GetSelectedUnit(measureType);
            // Fractional units leave out the trailing unit text, because their formatted value
            // already has the foot and inch symbols.
            if (selectedUnit == null || selectedUnit.Fractions != 0) return string.Empty;

            return selectedUnit.Unit;
        }

        public string GetUnit(MeasureType measureType)
        {
            UnitDescriptor selectedUnit = GetSelectedUnit(measureType);
            if (selectedUnit == null)
            {
                return string.Empty;
            }

            return selectedUnit.Unit;
        }

        /// <summary>
        /// Returns the delocalized value for a localized value. If there is for example a value with 10cm,
        /// this function will return 0.1 for this value.
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="measureType">measure type</param>
        /// <returns>delocalized value</returns>
        public double GetDelocalizedValue(double value, MeasureType measureType)
        {
            UnitDescriptor selectedUnit = GetSelectedUnit(measureType);
            if (selectedUnit == null)
            {
                return value;
            }

            // For units whose DelocalizationFunction is NotImplementedFunction, such as most area,
            // volume and slope units, this throws NotImplementedException.
            return selectedUnit.DelocalizationFunction(value);
        }

        /// <summary>
        /// Returns the specified time formatted with the short time pattern of the current culture.
        /// </summary>
        /// <param name="time"></param>
        /// <returns>display string for the specified time</returns>
        public string GetLocalizedTime(DateTime time)
        {
            return time.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        }

        public string GetLocalizedDate(DateTime date)
        {
            // DateTime.MinValue stands for an unset date and is shown as a dash placeholder
            // instead of a formatted date.
            if (date == DateTime.MinValue)
            {
                // in Format: mm/dd/yyyy
                return "--/--/----";
            }

            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        public string GetLocalizedDateTime(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                // in Format: mm/dd/yyyy
                return "--/--/----";
            }

            // Passing the DateTimeFormatInfo as provider with no format string uses the general
            // date and time pattern of the current culture.
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat);
        }

        public IFormatProvider GetNumberFormatProvider(int decimals)
        {
            // A new provider is built on each call so that the decimal count given here does not
            // change the shared static provider.
            return new NumberFormatInfo { NumberDecimalSeparator = DecimalSeparator, NumberDecimalDigits = decimals };
        }

        /// <summary>
        /// This function is used to determine if the currently selected LengthUnit is a fractional foot unit.
        /// </summary>
        /// <returns>True if fractional foot, otherwise false.</returns>
        public bool IsFractionalFeet()
        {
            return SelectedLengthUnit == LengthUnit.FractionalFeet32
                || SelectedLengthUnit == LengthUnit.FractionalFeet16
                || SelectedLengthUnit == LengthUnit.FractionalFeet8;
        }

        /// <summary>
        /// This function is used to determine if the currently selected LengthUnit is a fractional inches unit.
        /// </summary>
        /// <returns>True if fractional inch, otherwise false.</returns>
        public bool IsFractionalInch()
        {
            return SelectedLengthUnit == LengthUnit.FractionalInch32
                || SelectedLengthUnit == LengthUnit.FractionalInch16
                || SelectedLengthUnit == LengthUnit.FractionalInch8;
        }

        /// <summary>
        /// helper function
        /// </summary>
        /// <param name="measureType"></param>
        /// <returns></returns>
        private UnitDescriptor GetSelectedUnit(MeasureType measureType)
        {
            switch (measureType)
            {
                case MeasureType.Length:
                    // The dictionaries throw KeyNotFoundException when a selected unit has no
                    // entry, for example an enum value set from outside that is not listed there.
                    return LengthUnits[SelectedLengthUnit];
                case MeasureType.Area:
                    return AreaUnits[SelectedAreaUnit];
                case MeasureType.Volume:
                    return VolumeUnits[SelectedVolumeUnit];
                case MeasureType.Angle:
                    return AngleUnits[SelectedAngleUnit];
                // Gradient and Heading return null, so callers pass these values through
                // unconverted and format them with DefaultFormatting.
                case MeasureType.Slope:
                    return null;
                case MeasureType.Heading:
                    return null;
                case MeasureType.Voltage:
                    return VoltageUnits[SelectedVoltageUnit];
                default:
                    // Any measure type not listed here is rejected rather than passed through.
                    throw new ArgumentException();
            }
        }

        #region conversion functions
        private static string DefaultFormatting(double value, int decimals)
        {
            // The value is rounded before "F" formatting so that the string and the rounding
            // follow the same digit count.
            double valueToFormat = Math.Round(value, decimals);

            string fmt = "F" + decimals;

            // The shared provider fixes the separator to "." whatever the current culture is.
            return valueToFormat.ToString(fmt, _formatProvider);
        }

        private static string DefaultFormatting(double value, UnitDescriptor unitDescriptor, bool useIncreasedPrecision)
        {
            int decimals = (int)unitDescriptor.Decimals;
            if (useIncreasedPrecision && unitDescriptor.IncreasedPrecisonDecimals > 0)
            {
                decimals = (int)unitDescriptor.IncreasedPrecisonDecimals;
            }
            return DefaultFormatting(value, decimals);
        }

        private static string FormatFeetInchFracInch(double value, UnitDescriptor unitDescriptor, bool useIncreasedPrecision)
        {            
            int fraction = (int)unitDescriptor.Fractions;
            // Only 2, 4, 8, 16 and 32 are accepted, since the rescaling to 32nds below needs
            // fraction to divide 32 exactly.
            if(fraction != 2 && fraction != 4 && fraction != 8 && fraction != 16 && fraction != 32)
            {
                throw new ArgumentException("Only powers of 2 (up to 32) are allowed for fraction");
            }
            
            // The value is in feet, so it is turned into a whole count of 1/fraction inch steps
            // and rounded once here. Example: 1.5 ft with fraction 16 is 1.5 * 12 * 16 = 288
            // steps, which prints as 1'06".
            int subInchPart = Convert.ToInt32(Math.Round(value * 12 * fraction));
            StringBuilder output = new StringBuilder();

            // The sign is written once and the rest works on the absolute count, so the integer
            // division and modulo below never see a negative value.
            bool isNegative = subInchPart < 0;
            if (isNegative)
            {
                output.Append("-");
                subInchPart = Math.Abs(subInchPart);
            }

            // The remainder below one inch is rescaled to 32nds so one switch serves every
            // fraction. Example: with fraction 16 and a remainder of 3 sixteenths, 3 * 32 / 16
            // gives 6, printed as 3/16.
            int subFractionalInchPart = subInchPart % fraction * 32 / fraction;
            // The whole inches are split into feet and the inches left over, which stay below 12.
            // Example: 288 steps at 16 per inch are 18 inches, that is 1 foot and 6 inches.
            int totalInches = subInchPart / fraction;
            int inches = totalInches % 12;
            int feet = totalInches / 12;

            output.Append((feet).ToString(CultureInfo.InvariantCulture));
            output.Append(FootSymbol);
            // Inches are always padded to two digits, matching the "0'00\"" pattern shown in the
            // selection text.
            output.Append(inches.ToString("00"));
            output.Append(InchSymbol);
            // A remainder of zero prints no fraction, so whole inches end at the inch symbol.
            if (subFractionalInchPart > 0)
            {
                //Fraction a/32= a * Inch/32 
                switch (subFractionalInchPart)
                {
                    // Even counts of 32nds are reduced to the smallest denominator. Example: 24/32
                    // is printed as 3/4, and only odd counts keep /32.
                    case 2:
                    case 6:
                    case 10:
                    case 14:
                    case 18:
                    case 22:
                    case 26:
                    case 30:
                        output.Append(Str(subFractionalInchPart / 2d) + "/16");
                        break;
                    case 4:
                    case 12:
                    case 20:
                    case 28:
                        output.Append(Str(subFractionalInchPart / 4d) + "/8");
                        break;
                    case 8:
                    case 24:
                        output.Append(Str(subFractionalInchPart / 8d) + "/4");
                        break;
                    case 16:
                        output.Append(Str(subFractionalInchPart / 16d) + "/2");
                        break;
                    default:
                        output.Append(Str(subFractionalInchPart) + "/32");
                        break;
                }
            }
            return output.ToString();
        }

        private static string FormatInchFracInch(double value, UnitDescriptor unitDescriptor, bool useIncreasedPrecision)
        {
            uint fraction = unitDescriptor.Fractions;
            if (fraction != 2 && fraction != 4 && fraction != 8 && fraction != 16 && fraction != 32)
            {
                throw new ArgumentException("Only powers of 2 (up to 32) are allowed for fraction");
            }

            // Rounding to the nearest 1/fraction inch happens before the sign and whole-inch
            // split, so a value just under a whole inch rounds up and shows no fraction. Example:
            // 2.99 in with fraction 8 becomes 3.
            value = Math.Round(value * fraction) / fraction;
            StringBuilder output = new StringBuilder();

            bool isNegative = value < 0;
            if (isNegative)
            {
                output.Append("-");
                value = Math.Abs(value);
            }
            
            double inches = Math.Truncate(value);

            output.Append(Str(inches));
            output.Append(InchSymbol);

            // The rounding above means this product is already close to a whole number; it is
            // rounded again to drop floating point error before the switch.
            double subInchPart = Math.Round((value - inches) * fraction);
            double subFractionalInchPart = subInchPart * 32 / fraction;

            //Fraction a/32= a* Inch/32 
            if (subFractionalInchPart > 0)
            {
                // The fraction is rescaled to 32nds, as in the feet formatter, so that the same
                // reduction table applies.
                switch (Convert.ToInt32(subFractionalInchPart))
                {
                    case 2:
                    case 6:
                    case 10:
                    case 14:
                    case 18:
                    case 22:
                    case 26:
                    case 30:
                        output.Append(Str(subFractionalInchPart / 2) + "/16");
                        break;
                    case 4:
                    case 12:
                    case 20:
                    case 28:
                        output.Append(Str(subFractionalInchPart / 4) + "/8");
                        break;
                    case 8:
                    case 24:
                        output.Append(Str(subFractionalInchPart / 8) + "/4");
                        break;
                    case 16:
                        output.Append(Str(subFractionalInchPart / 16) + "/2");
                        break;
                    default:
                        output.Append(Str(subFractionalInchPart) + "/32");
                        break;
                }
            }
            return output.ToString();
        }

        private static string Str(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stands in as the delocalization for units that can only be shown, never read back;
        /// calling it always throws.
        /// </summary>
        private static double NotImplementedFunction(double value)
        {
            throw new NotImplementedException("Unit Conversion Function not implemented.");
        }

        private static double NoConversion(double value)
        {
            return value;
        }

        /// <summary>
        /// This function is used to inform the listeners, that the current unit has changed.
        /// </summary>
        private void NotifyUnitChanged()
        {
            // The event is copied into no local variable, so this check and the call each read the
            // field.
            if (UnitChanged != null)
            {
                UnitChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Describes one selectable unit: its label, how to convert from and to the base unit, and
        /// how to format it. Fractions is zero for decimal units and marks the feet and inch
        /// fraction units otherwise.
        /// </summary>
        private class UnitDescriptor
        {
            public string Unit { get; set; }
            public uint Decimals { get; set; }
            public uint IncreasedPrecisonDecimals { get; set; }
            public uint Fractions { get; set; }
            public string SelectionText { get; set; }
            public Func<double, double> LocalizationFunction { get; set; }
            public Func<double, double> DelocalizationFunction { get; set; }
            public Func<double, UnitDescriptor, bool, string> FormattingFunction { get; set; }
        }
        #endregion
        #endregion

        #region angle stuff

        #region Property SelectedLengthUnit
        /// <summary>
        /// get and set the units which all values are converted for to show them localized
        /// </summary>
        public LengthUnit SelectedLengthUnit
        {
            get { return _selectedLengthUnit; }
            set
            {
                // Listeners are told only about real changes; setting the same unit again raises
                // no event.
                if (_selectedLengthUnit != value)
                {
                    _selectedLengthUnit = value;
                    NotifyUnitChanged();
                }
            }
        }
        #endregion

        #region Property SelectedAreaUnit
        /// <summary>
        /// get and set the units which all values are converted for to show them localized
        /// </summary>
        public AreaUnit SelectedAreaUnit
        {
            get { return _selectedAreaUnit; }
            set
            {
                if (_selectedAreaUnit != value)
                {
                    _selectedAreaUnit = value;
                    NotifyUnitChanged();
                }
            }
        }
        #endregion

        #region Property SelectedVolumeUnit
        /// <summary>
        /// get and set the units which all values are converted for to show them localized
        /// </summary>
        public VolumeUnit SelectedVolumeUnit
        {
            get { return _selectedVolumeUnit; }
            set
            {
                if (_selectedVolumeUnit != value)
                {
                    _selectedVolumeUnit = value;
                    NotifyUnitChanged();
                }
            }
        }
        #endregion

        #region Property SelectedAngleUnit
        /// <summary>
        /// get and set the units which all values are converted for to show them localized
        /// </summary>
        public AngleUnit SelectedAngleUnit
        {
            get { return _selectedAngleUnit; }
            set
            {
                if (_selectedAngleUnit != value)
                {
                    _selectedAngleUnit = value;
                    NotifyUnitChanged();
                }
            }
        }
        #endregion

        #region Property SelectedVoltageUnit
        /// <summary>
        /// get and set the units which all values are converted for to show them localized. Currently there is only one entry for the VoltageUnit.
        /// </summary>
        public VoltageUnit SelectedVoltageUnit
        {
            get { return _selectedVoltageUnit; }
            set
            {
                if (_selectedVoltageUnit != value)
                {
                    _selectedVoltageUnit = value;
                    NotifyUnitChanged();
                }
            }
        }
        #endregion

        #region Property AvailableLengthUnits

        /// <summary>
        /// Get all available length units. See LengthUnits for more information.
        /// </summary>
        public IDictionary<LengthUnit, string> AvailableLengthUnits
        {
            // A new copy is built on each read, so callers can change it without touching the
            // static table.
            get { return LengthUnits.ToDictionary(i => i.Key, i => i.Value.SelectionText); }
        }
        /// <summary>
        /// Get the available metric length units only.
        /// </summary>
        public IDictionary<LengthUnit, string> AvailableLengthUnitsForJapan
        {
            get
            {
                // Only the metric entries are listed; the order follows the initializer.
                var list = new Dictionary<LengthUnit, string>
                {
                    {LengthUnit.Meter, LengthUnits[LengthUnit.Meter].SelectionText},
                    {LengthUnit.MeterIncreasedPrecision, LengthUnits[LengthUnit.MeterIncreasedPrecision].SelectionText},
                    {LengthUnit.Centimeter, LengthUnits[LengthUnit.Centimeter].SelectionText},
                    {LengthUnit.Millimeter, LengthUnits[LengthUnit.Millimeter].SelectionText},
                };

                return list;
            }
        }
        #endregion

        #region Property AvailableAreaUnits

        /// <summary>
        /// Get all available area units. See AreaUnits for more information.
        /// </summary>
        public IDictionary<AreaUnit, string> AvailableAreaUnits
        {
            get { return AreaUnits.ToDictionary(i => i.Key, i => i.Value.SelectionText); }
        }

        #endregion

        #region Property AvailableVolumeUnits

        /// <summary>
        /// Get all available volume units. See VolumeUnits for more information.
        /// </summary>
        public IDictionary<VolumeUnit, string> AvailableVolumeUnits
        {
            get { return VolumeUnits.ToDictionary(i => i.Key, i => i.Value.SelectionText); }
        }

        #endregion

        #region Property AvailableAngleUnits

        /// <summary>
        /// Get all available angle units. See AngleUnits for more information.
        /// </summary>
        public IDictionary<AngleUnit, string> AvailableAngleUnits
        {
            get { return AngleUnits.ToDictionary(i => i.Key, i => i.Value.SelectionText); }
        }

        #endregion

        #region Property AvailableVoltageUnits

        /// <summary>
        /// Get all available voltage units. See VoltageUnits for more information. Currently there is only one entry for the VoltageUnit.
        /// </summary>
        public IDictionary<VoltageUnit, string> AvailableVoltageUnits
        {
            get { return VoltageUnits.ToDictionary(i => i.Key, i => i.Value.SelectionText); }
        }
        #endregion

        public double GetFractionFt(int feet, int inches, double fraction)
        {
            // Inches and the fraction are added before dividing by 12. Example: 5 ft, 6 in and 0.5
            // gives 5 + 6.5 / 12 = 5.5417 ft.
            double ft = (inches + fraction)/12;
            ft += feet;
            return ft;
        }

        public double GetFractionInch(int inches, double fraction)
        {
           // The fraction is taken as a decimal part of an inch, so 3 and 0.25 give 3.25 inches.
           return inches + fraction;
        }

        public string GetText(double value, MeasureType measureType, bool useIncreasedPrecision)
        {
            // Same as the two-argument GetText, but passes the precision flag through to the
            // number.
            var val = GetNumberAndUnit(ConvertAndFormat(value, measureType, useIncreasedPrecision), GetUnitAfterNumber(measureType));
            return val;
        }

        #endregion
    }
}
