/*
 * Holds translated texts for one language, plus optional English texts used as a fallback. Both
 * sets are read once at construction. Lookup runs in order: the translation first, then the
 * English text when the translation is empty, then a readable label built from the key by
 * ReworkKey. A '%' key with no entry is returned as it is. The substitution overloads replace
 * numbered tokens "%1", "%2" and so on with the given values and turn literal backslash-n pairs
 * into newlines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.Localization
{
    public class TextDictionary
    {
        /// <summary>
        /// The logger is requested under LocalizationManager's type.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LocalizationManager));
        private readonly IDictionary<string, string> _textDictionary;
        /// <summary>
        /// Null when no English file was given; ExtractLocalizedText checks for this before using
        /// it.
        /// </summary>
        private readonly IDictionary<string, string> _englishTextDictionary;

        public TextDictionary(ITranslationFileReader translationFileReader, Func<Stream> file, Func<Stream> englishFile = null)
        {
            // Both files go through the same reader, so they must be in the same format.
            _textDictionary = translationFileReader.ReadFile(file);
            if (englishFile != null)
            {
                _englishTextDictionary = translationFileReader.ReadFile(englishFile);
            }
        }

        public string GetLocalizedText(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                Logger.Warn($"Found NULL or empty Key in GetLocalizedText");
                return "";
            }

            string localizedText;
            if (_textDictionary.TryGetValue(key, out localizedText))
            {
                return ExtractLocalizedText(key, localizedText);
            }

            // This check comes after the dictionary lookup, so a '%' key that has an entry is
            // still translated.
            if (key.StartsWith("%"))
            {
                // Literal text value
                // Already localized.
                return key;

            }

            Logger.Warn($"Missing localized text key '{key}'");
            return ReworkKey(key);
        }

        private string ExtractLocalizedText(string key, string localizedText)
        {
            string returnText;
            if (!string.IsNullOrEmpty(localizedText))
            {
                // Literal backslash-n pairs in the stored text become real newlines.
                returnText = localizedText.Replace("\\n", "\n");
            }
            else
            {
                string englishText;
                if (_englishTextDictionary != null && _englishTextDictionary.TryGetValue(key, out englishText) && !string.IsNullOrEmpty(englishText))
                {
                    returnText = englishText.Replace("\\n", "\n");
                }
                else
                {
                    returnText = ReworkKey(key);
                }
            }

            return returnText;
        }

        /// <summary>
        /// Builds a label from the last dotted segment of a key: "menu.file.open_recent" becomes
        /// "Open recent". A key containing '(' is returned unchanged. The loop stops at a leading
        /// dot, so "a..b" gives ".b", and a trailing dot, as in "a.", gives an empty string.
        /// </summary>
        public static string ReworkKey(string key)
        {
            int separator = key.IndexOf('.');
            if (key.IndexOf('(') < 0)
            {
                var returnKey = key;
                while (separator > 0)
                {
                    returnKey = returnKey.Substring(separator + 1);
                    separator = returnKey.IndexOf('.');
                }

                // Convert the first letter to upper case and replace underscore by space:
                if (returnKey.Length > 0)
                {
                    returnKey = char.ToUpper(returnKey[0]) + returnKey.Substring(1);
                    returnKey = returnKey.Replace('_', ' ');
                }

                return returnKey;
            }

            return key;
        }

        public string GetLocalizedText(string key, string substitution)
        {
            return GetLocalizedText(key, new[] { substitution });
        }

        public string GetLocalizedText(string key, string[] substitutions)
        {
            // An empty result comes from a null or empty key, or from a key whose last segment is
            // empty. In that case the key itself is returned, unless the '%' case applies.
            string localizedText = GetLocalizedText(key);
            if (string.IsNullOrEmpty(localizedText))
            {
                if (key.StartsWith("%") && substitutions != null)
                {
                    // Literal text value
                    // Already localized.
                    localizedText = substitutions[0];
                    return localizedText;
                }

                return key;
            }

            if (substitutions != null)
            {
                // "Saved %1 of %2" with ["3", "5"] gives "Saved 3 of 5". Each place where a token
                // appears is replaced. Tokens numbered beyond the array length stay as they are.
                for (int i = 1; i <= substitutions.Length; i++)
                {
                    string keyToken = string.Concat("%", i.ToString(CultureInfo.InvariantCulture));
                    localizedText = localizedText.Replace(keyToken, substitutions[i - 1]);
                }
            }

            // Conversion runs again here, so backslash-n pairs inside substituted values also
            // become newlines.
            return localizedText.Replace("\\n", "\n");
        }
    }
}
