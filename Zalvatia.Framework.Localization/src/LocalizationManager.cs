/*
 * Holds one process-wide instance that maps language codes to stream factories and serves
 * translated text for the selected language. Create must run before Instance is used, and
 * languages are registered next. SetLanguage must succeed before any GetLocalizedText call, which
 * otherwise dereferences a null dictionary. Selecting a language builds a new TextDictionary and
 * raises LanguageChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Zalvatia.Framework.Localization
{
    public class LocalizationManager
    {
        public event EventHandler LanguageChanged;

        private static LocalizationManager _instance;
        private readonly ITranslationFileReader _translationFileReader;
        private readonly Dictionary<string, Func<Stream>> _languageFiles;
        private string _currentLanguage;
        private TextDictionary _textDictionary;
        private readonly CultureInfo _cultureInfo;
        private const string EnglishLanguage = "en";

        private LocalizationManager(ITranslationFileReader translationFileReader)
        {
            // An empty name gives the invariant culture, which stays fixed and does not follow
            // SetLanguage.
            _cultureInfo = new CultureInfo(string.Empty);
            _translationFileReader = translationFileReader;
            _languageFiles = new Dictionary<string, Func<Stream>>();
        }

        public void RegisterLanguage(string language, Func<Stream> file)
        {
            // Registering the same code twice throws, because Dictionary.Add rejects duplicate
            // keys.
            _languageFiles.Add(language, file);
        }

        public IList<string> Languages => _languageFiles.Keys.ToList();

        public static LocalizationManager Instance => _instance;

        public static void Create(ITranslationFileReader translationFileReader)
        {
            // Replaces any earlier instance, discarding its registered languages and event
            // subscribers.
            _instance = new LocalizationManager(translationFileReader);
        }

        public static void Delete()
        {
            _instance = null;
        }

        public string GetLocalizedText(string key)
        {
            return _textDictionary.GetLocalizedText(key);
        }

        public string GetLocalizedText(string key, string substitution)
        {
            return _textDictionary.GetLocalizedText(key, substitution);
        }

        public string GetLocalizedText(string key, string[] substitutions)
        {
            return _textDictionary.GetLocalizedText(key, substitutions);
        }

        public CultureInfo GetCultureInfo()
        {
            return _cultureInfo;
        }

        public string GetLanguage()
        {
            return _currentLanguage;
        }

        public void SetLanguage(string language)
        {
            // Reselecting the current language neither reloads texts nor raises the event.
            if (_currentLanguage == language)
                return;

            Func<Stream> stream;
            if (!_languageFiles.TryGetValue(language, out stream))
                throw new ArgumentException("Language not registered", "language");

            Func<Stream> englishStream = null;
            // For "fr" the "en" factory must also be registered and is passed along, while for
            // "en" itself the second stream stays null.
            if (!EnglishLanguage.Equals(language) && !_languageFiles.TryGetValue(EnglishLanguage, out englishStream))
                throw new ArgumentException("English Language not registered");
            _textDictionary = new TextDictionary(_translationFileReader, stream, englishStream);
            // Set only once the texts are loaded, so a failed attempt can be retried.
            _currentLanguage = language;
            // Raised after the fields are updated, so handlers that call GetLanguage see the new
            // code.
            OnLanguageChanged();
        }

        private void OnLanguageChanged()
        {
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
