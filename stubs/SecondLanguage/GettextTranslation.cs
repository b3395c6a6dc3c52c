// Stand-in for SecondLanguage.GettextTranslation of the SecondLanguage gettext library: a loaded
// set of gettext entries, each key with its translation forms (msgstr, or msgstr[0..n] for
// plurals).
using System.Collections.Generic;
using System.IO;

namespace SecondLanguage
{
    public abstract class GettextTranslation
    {
        private readonly Dictionary<GettextKey, string[]> _entries = new Dictionary<GettextKey, string[]>();

        public abstract void Load(Stream stream);

        /// <summary>
        /// Every loaded entry, in file order, with its translation forms.
        /// </summary>
        public IEnumerable<KeyValuePair<GettextKey, string[]>> GetGettextKeys()
        {
            return _entries;
        }

        /// <summary>
        /// A later entry with the same context and ID replaces the earlier one.
        /// </summary>
        protected void SetEntry(GettextKey key, string[] translations)
        {
            _entries[key] = translations;
        }

        protected void Clear()
        {
            _entries.Clear();
        }
    }
}
