/*
 * Reads a gettext PO translation stream into a key-to-text dictionary through the SecondLanguage
 * parser. The source stream is read fully into a string and closed first. The string is then
 * written into a memory stream, which the parser loads.
 */
using System.Collections.Generic;
using System.IO;
using SecondLanguage;

namespace Zalvatia.Framework.Localization
{
    public class PoTranslationFileReader: ITranslationFileReader
    {
        public IDictionary<string, string> ReadFile(System.Func<Stream> file)
        {
            string fileData;
            using (var poStream = file())
            {
                using (TextReader sr = new StreamReader(poStream))
                {
                    fileData = sr.ReadToEnd();
                }
            }

            // The parser receives the text in the StreamWriter's default UTF-8 encoding, whatever
            // encoding the source had.
            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(fileData);
                    writer.Flush();
                    // Rewinding after the flush lets the parser read from the start. Loading stays
                    // inside the using block, because disposing the writer also closes the memory
                    // stream.
                    stream.Position = 0;

                    GettextTranslation translation = new GettextPOTranslation();
                    translation.Load(stream);
                    var translations = translation.GetGettextKeys();
                    IDictionary<string, string> textDictionary = new Dictionary<string, string>();
                    foreach( var keyvalue in translations )
                    {
                        // An entry with an empty message ID is the PO header, not a translation,
                        // so it is skipped.
                        if (keyvalue.Key.ID != "")
                        {
                            // Only the first translation form is kept; a repeated ID keeps the
                            // text of its last entry.
                            textDictionary[keyvalue.Key.ID] = keyvalue.Value[0];
                        }
                    }

                    return textDictionary;
                }
            }
        }
    }
}
