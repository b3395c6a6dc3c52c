using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Zalvatia.Framework.Csv
{
    /// <summary>
    /// Reads delimited records one at a time. Quoted fields may hold delimiters and line breaks;
    /// inside them the escape character (or a doubled quote when escape and quote are the same)
    /// gives a literal quote. Empty lines and lines starting with the comment character are skipped.
    /// </summary>
    public class CsvReader : IDisposable
    {
        private readonly TextReader _reader;
        private readonly char _delimiter;
        private readonly char _quote;
        private readonly char _escape;
        private readonly char _comment;
        private readonly bool _trimSpaces;
        private readonly List<string> _fields = new List<string>();

        /// <summary>
        /// With hasHeaders the first record is read as the header and not returned.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, bool trimSpaces)
        {
            _reader = reader;
            _delimiter = delimiter;
            _quote = quote;
            _escape = escape;
            _comment = comment;
            _trimSpaces = trimSpaces;
            if (hasHeaders)
            {
                ReadNextRecord();
            }
        }

        /// <summary>
        /// A field of the current record; throws ArgumentOutOfRangeException past its last field.
        /// </summary>
        public string this[int field] => _fields[field];

        /// <summary>
        /// Moves to the next record; false at the end of the data.
        /// </summary>
        public bool ReadNextRecord()
        {
            _fields.Clear();
            int next;
            while ((next = _reader.Peek()) == '\r' || next == '\n' || next == _comment)
            {
                _reader.ReadLine();
            }
            if (next == -1)
            {
                return false;
            }

            var field = new StringBuilder();
            bool quoted = false;
            bool inQuotes = false;
            while (true)
            {
                int c = _reader.Read();
                if (c == -1)
                {
                    AddField(field, quoted);
                    return true;
                }

                char ch = (char)c;
                if (inQuotes)
                {
                    if (ch == _escape && _reader.Peek() == _quote)
                    {
                        field.Append((char)_reader.Read());
                    }
                    else if (ch == _quote)
                    {
                        inQuotes = false;
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }
                else if (ch == _quote && !quoted && field.ToString().Trim().Length == 0)
                {
                    field.Clear();
                    inQuotes = true;
                    quoted = true;
                }
                else if (ch == _delimiter)
                {
                    AddField(field, quoted);
                    field.Clear();
                    quoted = false;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && _reader.Peek() == '\n')
                    {
                        _reader.Read();
                    }
                    AddField(field, quoted);
                    return true;
                }
                else if (!quoted)
                {
                    field.Append(ch);
                }
            }
        }

        private void AddField(StringBuilder field, bool quoted)
        {
            string value = field.ToString();
            _fields.Add(_trimSpaces && !quoted ? value.Trim() : value);
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
