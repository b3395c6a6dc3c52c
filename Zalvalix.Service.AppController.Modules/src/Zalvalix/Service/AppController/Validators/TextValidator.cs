using System.Text;
using System.Text.RegularExpressions;

namespace Zalvalix.Service.AppController.Validators
{
    /// <summary>
    /// Checks multi-line text of up to 120 characters by default, with fewer than six counted line
    /// breaks.
    /// </summary>
    public class TextValidator : DefaultValidator
    {
        public const int MaxCharactersPerLine = 30;
        public const int MaxLines = 6;
        public const int MaxTotalCharacters = 120;
        public const string WhiteSpace = " ";

        /// <summary>
        /// Matches surrogate code units. Any character outside the Basic Multilingual Plane, such
        /// as most emoji, makes the input invalid.
        /// </summary>
        private static readonly Regex IconRegex = new Regex(@"\p{Cs}");

        public TextValidator(string defaultValue) : base(defaultValue, MaxTotalCharacters)
        {
        }

        public TextValidator(string defaultValue, int maxCharacters) : base(defaultValue, maxCharacters)
        {
        }

        public override bool IsValidInput(string textInput)
        {
            if (!base.IsValidInput(textInput))
            {
                return false;
            }

            // Check that its not an empty string and it doesn't contain only empty spaces
            if (string.IsNullOrEmpty(textInput.Trim()))
            {
                return false;
            }

            // Stored before the limit check, so it is updated even when the input is rejected.
            CurrentNumberOfLines = CountLineBreaks(textInput);
            bool exceedsMaxNumberOfLines = (CountLineBreaks(textInput) >= MaxLines);

            if (exceedsMaxNumberOfLines)
            {
                return false;
            }

            // Check that it doesn't contains any icons
            return !IconRegex.IsMatch(textInput);
        }

        public string InputLineBreaks(string input)
        {
            return InputLineBreaks(input, MaxCharactersPerLine, "\n");
        }

        /// <summary>
        /// A line is broken at a newline symbol inside the limit, otherwise at the last space,
        /// otherwise hard at the limit. For example, with a limit of 10, "hello world again"
        /// becomes "hello", "world" and "again". The space at each break is dropped, and each new
        /// line uses Environment.NewLine, not newLineSymbol. Every pass removes at least one
        /// character, so the loop ends.
        /// </summary>
        public static string InputLineBreaks(string input, int maxCharactersPerLine, string newLineSymbol)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            if (input.Length <= maxCharactersPerLine)
            {
                return input;
            }

            StringBuilder builder = new StringBuilder();

            while (input.Length > maxCharactersPerLine)
            {
                int newLinePosition = FindLineBreak(input, newLineSymbol);
                int lastSpaceInCurrentLine = FindLastWhiteSpaceOnLine(input, maxCharactersPerLine);
                if (newLinePosition != -1 && newLinePosition <= maxCharactersPerLine)
                {
                    // Append until the newLine symbol
                    builder.AppendLine(input.Substring(0, newLinePosition));
                    // Remove the already appended line and continue the while
                    input = input.Substring(newLinePosition + newLineSymbol.Length);
                }
                else if (lastSpaceInCurrentLine != -1)
                {
                    // Append until last white space
                    builder.AppendLine(input.Substring(0, lastSpaceInCurrentLine));
                    // Remove the already appended line and continue the while
                    input = input.Substring(lastSpaceInCurrentLine + 1);
                }
                else
                {
                    // Append until last character in line
                    builder.AppendLine(input.Substring(0, maxCharactersPerLine));
                    // Remove the already appended line and continue the while
                    input = input.Substring(maxCharactersPerLine);
                }
            }
            // Append the rest of the input
            builder.Append(input);
            return builder.ToString();
        }
        
        /// <summary>
        /// Only the first maxCharactersPerLine characters are searched, and only for ' ', so tabs
        /// are not counted. It returns -1 when there is no space.
        /// </summary>
        public static int FindLastWhiteSpaceOnLine(string input, int maxCharactersPerLine)
        {
            if (input.Length > maxCharactersPerLine)
            {
                input = input.Substring(0, maxCharactersPerLine);
            }

            return input.LastIndexOf(WhiteSpace, System.StringComparison.Ordinal);
        }
    }
}
