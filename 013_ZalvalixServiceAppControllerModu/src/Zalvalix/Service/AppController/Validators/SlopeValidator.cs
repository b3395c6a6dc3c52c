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
            // The current culture is used here, unlike in NumericRangeValidator, so the decimal
            // separator depends on the device settings.
            if (double.TryParse(textInput, out measurement))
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
