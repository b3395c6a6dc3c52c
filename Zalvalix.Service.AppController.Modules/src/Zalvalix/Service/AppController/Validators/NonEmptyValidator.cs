/*
 * Also rejects text with no non-whitespace character, so "", "   " and "\n" fail while the
 * 250-character cap still applies.
 */
namespace Zalvalix.Service.AppController.Validators
{
    public class NonEmptyValidator : DefaultValidator
    {
        #region constructors

        public NonEmptyValidator()
        {
        }

        public NonEmptyValidator(string defaultValue) : base(defaultValue)
        {
        }

        #endregion

        #region methods

        public override bool IsValidInput(string textInput)
        {
            return base.IsValidInput(textInput) && !string.IsNullOrWhiteSpace(textInput);
        }

        #endregion
    }
}
