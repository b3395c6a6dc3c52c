/*
 * Reads a comma-separated translation stream into a key-to-text dictionary, using the first field
 * of each record as the key and the second field as the text. The supplied factory is called once
 * to open the stream, and the stream and its readers are disposed before the method returns.
 */
using System.Collections.Generic;
using System.IO;
using Zalvatia.Framework.Csv;

namespace Zalvatia.Framework.Localization
{
    public class CsvTranslationFileReader: ITranslationFileReader
    {
        public IDictionary<string, string> ReadFile(System.Func<Stream> file)
        {
            using (var poStream = file())
            {
                using (TextReader sr = new StreamReader(poStream))
                {
                    using (var reader = new CsvReader(sr, false, ',', '"', '\\', '#', false))
                    {
                        IDictionary<string, string> textDictionary = new Dictionary<string, string>();
                        while (reader.ReadNextRecord())
                        {
                            string key = reader[0];
                            string val = reader[1];

                            // A repeated key keeps the text of its last record.
                            textDictionary[key] = val;
                        }

                        return textDictionary;
                    }
                }
            }
        }
    }
}
