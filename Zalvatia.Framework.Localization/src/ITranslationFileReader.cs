/*
 * Contract for turning a translation stream, opened on demand through a factory, into a
 * key-to-text dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Zalvatia.Framework.Localization
{
    public interface ITranslationFileReader
    {
        IDictionary<string, string> ReadFile(Func<Stream> file);
    }
}
