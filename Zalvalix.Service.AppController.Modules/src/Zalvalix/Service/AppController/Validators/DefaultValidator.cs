/*
 * Base text validator. It accepts any non-null text whose length, not counting "\n" characters, is
 * at most MaxCharacters, and it offers DefaultName as the default value. Subclasses override
 * IsValidInput and GetDefaultValue and can use the static helpers to count line breaks or to
 * reject chosen characters.
 */
using System;

namespace Zalvalix.Service.AppController.Validators
{
    public class DefaultValidator : IValidator
    {
        #region constructors

        public DefaultValidator()
        {
            DefaultName = string.Empty;
        }

        public DefaultValidator(string defaultName)
        {
            DefaultName = defaultName;
        }

        public DefaultValidator(string defaultName, int maxCharacters)
        {
            DefaultName = defaultName;
            MaxCharacters = maxCharacters;
        }

        #endregion

        #region methods

        public virtual string GetDefaultValue()
        {
            return DefaultName;
        }

        public virtual bool IsValidInput(string textInput)
        {
            if (textInput == null)
                return false;

            // The count is kept in a field, so it reflects the last text validated. Example: with
            // the 250 cap, a 252-character text holding two "\n" passes, since 252 <= 250 + 2.
            CurrentNumberOfLines = CountLineBreaks(textInput);
            if (textInput.Length > MaxCharacters + CurrentNumberOfLines)
                return false;

            return true;
        }

        

        /// <summary>
        /// Returns false at the first excluded character found in the text. An empty exclusion
        /// array accepts any text.
        /// </summary>
        protected static bool CheckNotAllowedCharacters(string text, char[] charactersExcluded)
        {
            foreach (var character in charactersExcluded)
            {
                if (text.Contains(character.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        protected readonly string DefaultName;
        public const string NewLine = "\n";
        /// <summary>
        /// Field initializers run before constructor bodies, so 250 stays in effect unless the
        /// two-argument constructor overwrites it.
        /// </summary>
        protected readonly int MaxCharacters = 250;
        protected int CurrentNumberOfLines = 0;

        protected int CountLineBreaks(string textInput)
        {
            return CountLineBreaks(textInput, NewLine);
        }

        public static int FindLineBreak(string input, string newLineSymbol)
        {
            return input.IndexOf(newLineSymbol, StringComparison.Ordinal);      
        }

        /// <summary>
        /// Counts non-overlapping matches by cutting the text just past each one. For example,
        /// "a\nb\n" gives 2 and text without the symbol gives 0.
        /// </summary>
        public static int CountLineBreaks(string textInput, string newLineSymbol)
        {
            var result = 0;
            var indexOfLineBreak = FindLineBreak(textInput, newLineSymbol);
            while (indexOfLineBreak != -1)
            {
                result++;
                textInput = textInput.Substring(indexOfLineBreak + newLineSymbol.Length);
                indexOfLineBreak = FindLineBreak(textInput, newLineSymbol);
            }
            return result;
        }

        #endregion
    }
}
