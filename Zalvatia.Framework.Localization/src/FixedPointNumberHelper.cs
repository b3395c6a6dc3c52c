/*
 * Converts between long integers that hold a fixed number of implied decimal places and their text
 * form with a decimal separator. Both methods read one shared static separator. It is taken from
 * the current culture when the type is first used and can be replaced through the write-only
 * setter, so a change affects every later call.
 */
using System;
using System.Globalization;

namespace Zalvatia.Framework.Localization
{
    public class FixedPointNumberHelper
    {
        private static string _decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        public static string DecimalSeparator
        {
            set { _decimalSeparator = value; }
        }

        public static string Format(long value, int decimalShift)
        {
            string formattedValue = value.ToString(CultureInfo.InvariantCulture);
            string sign = string.Empty;
            if (value < 0)
            {
                sign = "-";
                formattedValue = formattedValue.Substring(1);
            }

            // When there are no more digits than decimal places, the integer part is zero: value 5
            // with shift 3 gives "0.005".
            if (decimalShift >= formattedValue.Length)
            {
                formattedValue = "0" + _decimalSeparator + formattedValue.PadLeft(decimalShift, '0');
            }
            else if (decimalShift > 0)
            {
                // The separator goes before the last decimalShift digits: 12345 with shift 2 gives
                // "123.45". A shift of zero or less leaves the digits unchanged.
                formattedValue = formattedValue.Insert(formattedValue.Length - decimalShift, _decimalSeparator);
            }

            return sign + formattedValue;
        }

        public static bool TryParse(string textValue, int decimalShift, out long value)
        {
            int separatorPosition = textValue.IndexOf(_decimalSeparator, StringComparison.Ordinal);
            int decimalplaces = (separatorPosition >= 0) ? textValue.Length - separatorPosition - 1 : 0;
            if (long.TryParse((separatorPosition < 0) ? textValue : textValue.Remove(separatorPosition, _decimalSeparator.Length), out value))
            {
                // The parsed digits are rescaled to the requested number of places. For "12.3"
                // with shift 2, 123 becomes 1230. For "1.2345" with shift 2, 12345 becomes 123,
                // because integer division drops the extra digits.
                long localdecimalShift = decimalShift - decimalplaces;
                if (localdecimalShift < 0)
                {
                    value /= (int)Math.Pow(10, -localdecimalShift);
                }
                else
                {
                    value *= (int)Math.Pow(10, localdecimalShift);
                }

                return true;
            }

            return false;
        }
    }
}
