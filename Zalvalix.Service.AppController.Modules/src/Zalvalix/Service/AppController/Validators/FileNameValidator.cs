/*
 * Accepts names of at most 32 characters on a single line: the base class checks apply first, then
 * any "\n" fails. The default value comes from the localized project name or from the name passed
 * in.
 */
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.AppController.Validators
{
    public class FileNameValidator : NameValidator
    {
        #region constructors

        /// <summary>
        /// The base receives an empty default, but GetDefaultValue is overridden to return the
        /// localized project name.
        /// </summary>
        public FileNameValidator(ITextLocalization textLocalization) : base(string.Empty, MaxFileNameLength)
        {
            _defaultFileName = DefaultNameHelper.GetDefaultProjectName(textLocalization);
        }


        public FileNameValidator(string defaultName) : base(defaultName, MaxFileNameLength)
        {
            _defaultFileName = defaultName;
        }

        #endregion

        #region methods

        public override string GetDefaultValue()
        {
            return _defaultFileName;
        }

        public override bool IsValidInput(string textInput)
        {
            return base.IsValidInput(textInput) && !textInput.Contains(NewLine);
        }

        #endregion

        #region constants

        public const int MaxFileNameLength = 32;

        #endregion

        private readonly string _defaultFileName;
    }
}
