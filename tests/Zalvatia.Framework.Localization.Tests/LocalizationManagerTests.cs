/*
 * Tests LocalizationManager fed by the PO reader. A German file with a header entry, a context
 * entry, a plural entry, a multi-line string and an empty translation is read through per-language
 * stream factories. English acts as the fallback.
 */
using System.IO;
using System.Text;
using Zalvatia.Framework.Localization;

public class LocalizationManagerTests
{
    /// <summary>
    /// Verbatim string, so each doubled quote is one quote in the PO text.
    /// </summary>
    const string German = @"msgid """"
msgstr """"
""Content-Type: text/plain; charset=UTF-8\n""

# context entry
msgctxt ""menu""
msgid ""file.open""
msgstr ""Datei öffnen""

msgid ""items.count""
msgid_plural ""items.count.plural""
msgstr[0] ""%1 Element""
msgstr[1] ""%1 Elemente""

msgid ""text.multi""
msgstr """"
""Zeile \""eins\""\\n""
""Zeile zwei""

msgid ""empty.key""
msgstr """"
";

    const string English = @"msgid ""empty.key""
msgstr ""Empty in English""
";

    /// <summary>
    /// Registration takes a factory, so every load attempt gets a new stream positioned at the
    /// start.
    /// </summary>
    static Stream Open(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

    [Fact]
    public void PoFileWithContextAndPluralEntriesFeedsTheManager()
    {
        // Create is called before Instance is read in each test, so every test starts from a
        // manager built with this reader.
        LocalizationManager.Create(new PoTranslationFileReader());
        var manager = LocalizationManager.Instance;
        manager.RegisterLanguage("en", () => Open(English));
        manager.RegisterLanguage("de", () => Open(German));
        manager.SetLanguage("de");

        Assert.Equal("Datei öffnen", manager.GetLocalizedText("file.open"));
        // The argument replaces %1, and the expected text is the msgstr[0] form.
        Assert.Equal("3 Element", manager.GetLocalizedText("items.count", "3"));
        Assert.Equal("Zeile \"eins\"\nZeile zwei", manager.GetLocalizedText("text.multi"));
        // The German entry has an empty msgstr, so the text must come from the registered English
        // file instead.
        Assert.Equal("Empty in English", manager.GetLocalizedText("empty.key"));
        Assert.Equal("File open", manager.GetLocalizedText("menu.file_open"));
    }

    [Fact]
    public void LanguageThatFailedToLoadIsLoadedOnTheNextAttempt()
    {
        LocalizationManager.Create(new PoTranslationFileReader());
        var manager = LocalizationManager.Instance;
        manager.RegisterLanguage("de", () => Open(German));
        // With only 'de' registered, switching fails with an ArgumentException and no language is
        // left set.
        Assert.Throws<System.ArgumentException>(() => manager.SetLanguage("de"));
        Assert.Null(manager.GetLanguage());

        manager.RegisterLanguage("en", () => Open(English));
        // The same call now succeeds, so the earlier failed load must not be remembered as final.
        manager.SetLanguage("de");
        Assert.Equal("de", manager.GetLanguage());
        Assert.Equal("Datei öffnen", manager.GetLocalizedText("file.open"));
    }
}
