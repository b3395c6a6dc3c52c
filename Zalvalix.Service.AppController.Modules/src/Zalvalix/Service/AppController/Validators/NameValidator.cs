using System.Text.RegularExpressions;

namespace Zalvalix.Service.AppController.Validators
{
    /// <summary>
    /// Checks names against the rules for Windows file names, up to 32 characters by default.
    /// </summary>
    public class NameValidator : DefaultValidator
    {
        public static char[] NotAllowedCharactersForWindows = new char[]{ '/', '\\', ':', '*', '?', '\"', '<', '>', '|'};

        public const int DefaultNameLength = 32;

        /// <summary>
        /// Only the start is anchored, so just the first character is tested. It must be a letter,
        /// digit, underscore, hyphen, dot or space.
        /// </summary>
        private static readonly Regex FileNameRegex = new Regex(@"^[\w\-. ]");

        public NameValidator(string defaultName) : base(defaultName, DefaultNameLength)
        {
        }

        public NameValidator(string defaultName, int defaultNameLength) : base(defaultName, defaultNameLength)
        {
        }

        public override bool IsValidInput(string textInput)
        {
            // The base check runs first, and each step after it only narrows the result.
            if (!base.IsValidInput(textInput))
            {
                return false;
            }

            // Check if the string isn't empty or has only white spaces 
            if (string.IsNullOrWhiteSpace(textInput))
            {
                return false;
            }

            // Check if it doesn't exceed the maximum length.
            if (textInput.Length > MaxCharacters)
            {
                return false;
            }

            // Check that it contains none of the characters not allowed in Windows file names.
            if (!CheckNotAllowedCharacters(textInput, NotAllowedCharactersForWindows))
            {
                return false;
            }

            return FileNameRegex.IsMatch(textInput);
        }
    }
}
