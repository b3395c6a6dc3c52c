using System.Globalization;

namespace Zalvalix.Service.AppController.Validators
{
    public class SlopeValidator : IValidator
    {
        #region constructors

        public SlopeValidator()
        {
        }

        #endregion

        #region public methods

        public string GetDefaultValue()
        {
            return string.Empty;
        }

        public bool IsValidInput(string textInput)
        {
            double measurement = -1;
            // Both "," and "." are mapped to the current culture's separator before the
            // culture-aware parse, as the slope entry does when it reads the value.
            var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (double.TryParse(textInput?.Replace(",", decimalSeparator).Replace(".", decimalSeparator), out measurement))
            {
                // The slope must be more than 0 and at most 90. For example, 0 is rejected and 90
                // is accepted.
                return measurement > 0 && measurement <= 90;
            }
            return false;
        }

        #endregion
    }
}
