/*
 * Checks that a typed measurement falls in a range whose bounds can each be inclusive or
 * exclusive. Text is parsed as a plain decimal, or as inch and feet text with an optional fraction
 * when it contains a double quote. Both paths pass the number through GetDelocalizedValue, and NaN
 * marks unparseable text, which IsValidInput rejects. The range is checked on the converted value.
 * GetDefaultValue goes the other way and localizes the default for display.
 */
using System;
using System.Globalization;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.AppController.Validators
{
    public class NumericRangeValidator : IValidator
    {
        private readonly double _maxValue;
        private readonly double _minValue;
        private readonly bool _isUpperValueIncluded;
        private double _defaultValue;
        private readonly bool _isLowerValueIncluded;

        #region static constructors

        /// <summary>
        /// A range from 0 with no effective upper limit. allowZero decides whether 0 itself passes,
        /// and values below 0 always fail.
        /// </summary>
        public static NumericRangeValidator GetLengthValidator(bool allowZero, double defaultValue,
            INumberLocalization localization)
        {
            return new NumericRangeValidator(0, double.MaxValue, allowZero, true, defaultValue, localization,
                MeasureType.Length);
        }

        #endregion

        #region constructors

        public NumericRangeValidator(double minValue, double maxValue, bool isLowerValueIncluded,
            bool isUpperValueIncluded, double defaultValue, INumberLocalization localization, MeasureType unitType)
        {
            _maxValue = maxValue;
            _minValue = minValue;
            _isUpperValueIncluded = isUpperValueIncluded;
            _defaultValue = defaultValue;
            _isLowerValueIncluded = isLowerValueIncluded;
            _localization = localization;
            _unitType = unitType;
        }

        #endregion

        #region properties

        public double MaxValue => _maxValue;

        public double MinValue => _minValue;

        public bool IsUpperValueIncluded => _isUpperValueIncluded;

        public bool IsLowerValueIncluded => _isLowerValueIncluded;

        #endregion

        #region public methods

        public string GetDefaultValue()
        {
            // A NaN default means there is no default and shows as empty text. The "####.##"
            // format keeps at most two decimals and drops a leading zero, so 0.5 shows as ".5" and
            // 0 as "".
            return double.IsNaN(_defaultValue)
                ? string.Empty
                : _localization.GetLocalizedValue(_defaultValue, _unitType).ToString("####.##");
        }

        public bool IsValidInput(string textInput)
        {
            var measurement = ParseTextInputMeasurement(textInput);
            if (!double.IsNaN(measurement))
            {
                return IsValidInput(measurement);
            }
            return false;
        }

        #endregion

        #region private methods

          private bool IsValidInput(double measurement)
        {
            return CheckUpperLimit(measurement) && CheckLowerLimit(measurement);
        }

        /// <summary>
        /// Returns the parsed and converted value, or NaN when the text is unparseable, without
        /// checking the range.
        /// </summary>
        public double GetValue(string text)
        {
            return ParseTextInputMeasurement(text);
        }

        /// <summary>
        /// The inclusive flag picks &lt;= or &lt;. With an exclusive maximum of 10, 10 fails and
        /// 9.99 passes.
        /// </summary>
        private bool CheckUpperLimit(double measurement)
        {
            if (IsUpperValueIncluded)
            {
                return measurement <= MaxValue;
            }
            return measurement < MaxValue;
        }

        private bool CheckLowerLimit(double measurement)
        {
            if (IsLowerValueIncluded)
            {
                return measurement >= MinValue;
            }
            return measurement > MinValue;
        }


        private double ParseTextInputMeasurement(string inputText)
        {
            // Any double quote selects fraction parsing. For example, "12.5" reads as a decimal,
            // while 5" 1/2 reads as inches with a fraction.
            return inputText.IndexOf("\"", StringComparison.CurrentCultureIgnoreCase) < 0
                ? ParseDoubleTextInputMeasurement(inputText)
                : ParseFractionTextInputMeasurement(inputText);
        }

        private double ParseDoubleTextInputMeasurement(string inputText)
        {
            // Commas become points and parsing uses the invariant culture, so "2,5" and "2.5" both
            // give 2.5. AllowDecimalPoint admits no sign, thousands separator or exponent, so "-1"
            // yields NaN.
            var text = inputText.Trim().Replace(",", ".");
            double result;
            if (double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
            {
                return _localization.GetDelocalizedValue(result, _unitType);
            }
            return double.NaN;
        }

        private double ParseFractionTextInputMeasurement(string inputText)
        {
            // Splitting on the quote turns 5" 1/2 into "5" and " 1/2". When there is more than one
            // piece, the last piece is the fraction.
            string[] fractionParts = inputText.Trim().Split(new [] {"\""},
                StringSplitOptions.RemoveEmptyEntries);

            double fractionPart = 0;
            // Only text after the quote counts as a fraction, so 5" alone gets a fraction of 0.
            if (fractionParts.Length > 1)
            {
                fractionPart = ParseFractionText(fractionParts[fractionParts.Length - 1]);
            }
            if (double.IsNaN(fractionPart))
            {
                return double.NaN;
            }

            // A lone quote splits into no pieces and yields NaN.
            if (fractionParts.Length > 0)
            {
                // Before the quote, an apostrophe separates feet from inches: "5" is 5 inches, and
                // 1'6 is 1 foot 6 inches, passed with the fraction to GetFractionFt.
                string[] lineParts = fractionParts[0].Trim().Split(new [] {"'"},
                    StringSplitOptions.RemoveEmptyEntries);

                int inches, feets;
                double result = 0;

                if (lineParts.Length == 1 && int.TryParse(lineParts[0], out inches))
                {
                    result = _localization.GetFractionInch(inches, fractionPart);
                }

                if (lineParts.Length == 2 && int.TryParse(lineParts[0], out feets) &&
                    int.TryParse(lineParts[1], out inches))
                {
                    result = _localization.GetFractionFt(feets, inches, fractionPart);
                }

                return _localization.GetDelocalizedValue(result, _unitType);
            }
            return double.NaN;
        }

        private double ParseFractionText(string fractionText)
        {
            var fractionParts = fractionText.Trim().Split(new[] {"/"}, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Non-numeric parts make int.Parse throw, and the catch returns NaN. Any count
                // other than exactly two parts, as in "3" or "1/2/3", also gives NaN. For "1/2",
                // the division happens in double and gives 0.5.
                var integers = Array.ConvertAll(fractionParts, int.Parse);
                if (integers.Length == 2)
                {
                    return (double) integers[0] / integers[1];
                }
                return double.NaN;
            }
            catch
            {
                return double.NaN;
            }
        }

        private readonly INumberLocalization _localization;
        private readonly MeasureType _unitType;

        #endregion
    }
}
