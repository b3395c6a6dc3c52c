// Stand-in for SecondLanguage.GettextKey of the SecondLanguage gettext library: the key of one
// PO entry (msgctxt and msgid).
namespace SecondLanguage
{
    public struct GettextKey
    {
        public GettextKey(string context, string id)
        {
            Context = context;
            ID = id;
        }

        /// <summary>
        /// The msgctxt of the entry; null when it has none.
        /// </summary>
        public string Context { get; }

        /// <summary>
        /// The msgid of the entry; the header entry has an empty ID.
        /// </summary>
        public string ID { get; }
    }
}
