// Stand-in for SecondLanguage.GettextPOTranslation of the SecondLanguage gettext library: reads a
// gettext .po file (msgctxt, msgid, msgid_plural, msgstr, msgstr[n], continued "..." lines,
// # comments).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SecondLanguage
{
    public class GettextPOTranslation : GettextTranslation
    {
        private StringBuilder _contextBuilder;
        private StringBuilder _idBuilder;
        private readonly SortedDictionary<int, StringBuilder> _forms = new SortedDictionary<int, StringBuilder>();
        // The text that continuation lines are appended to; null outside an entry.
        private StringBuilder _current;

        public override void Load(Stream stream)
        {
            Clear();
            Reset();
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line[0] == '#')
                    {
                        continue;
                    }

                    if (line[0] == '"')
                    {
                        _current?.Append(Unquote(line));
                        continue;
                    }

                    int space = line.IndexOf(' ');
                    if (space < 0)
                    {
                        throw new InvalidDataException("Invalid PO line: " + line);
                    }

                    string keyword = line.Substring(0, space);
                    string text = Unquote(line.Substring(space + 1).Trim());
                    if ((keyword == "msgctxt" || keyword == "msgid") && _forms.Count > 0)
                    {
                        // msgctxt or msgid after a translation starts the next entry.
                        Commit();
                    }

                    if (keyword == "msgctxt")
                    {
                        _current = new StringBuilder(text);
                        _contextBuilder = _current;
                    }
                    else if (keyword == "msgid")
                    {
                        _current = new StringBuilder(text);
                        _idBuilder = _current;
                    }
                    else if (keyword == "msgid_plural")
                    {
                        // The plural source text is not a key part; its lines are read and dropped.
                        _current = new StringBuilder(text);
                    }
                    else if (keyword == "msgstr" || keyword.StartsWith("msgstr["))
                    {
                        int index = 0;
                        if (keyword != "msgstr")
                        {
                            index = int.Parse(keyword.Substring(7, keyword.Length - 8));
                        }
                        _current = new StringBuilder(text);
                        _forms[index] = _current;
                    }
                    else
                    {
                        throw new InvalidDataException("Unknown PO keyword: " + keyword);
                    }
                }
            }
            Commit();
        }

        private void Commit()
        {
            if (_idBuilder != null && _forms.Count > 0)
            {
                var translations = new List<string>();
                foreach (var form in _forms.Values)
                {
                    translations.Add(form.ToString());
                }
                SetEntry(new GettextKey(_contextBuilder?.ToString(), _idBuilder.ToString()), translations.ToArray());
            }
            Reset();
        }

        private void Reset()
        {
            _contextBuilder = null;
            _idBuilder = null;
            _forms.Clear();
            _current = null;
        }

        /// <summary>
        /// The text between the quotes of a PO string, with its C escapes resolved.
        /// </summary>
        private static string Unquote(string quoted)
        {
            if (quoted.Length < 2 || quoted[0] != '"' || quoted[quoted.Length - 1] != '"')
            {
                throw new InvalidDataException("Invalid PO string: " + quoted);
            }

            var result = new StringBuilder();
            for (int i = 1; i < quoted.Length - 1; i++)
            {
                char c = quoted[i];
                if (c == '\\' && i + 1 < quoted.Length - 1)
                {
                    c = quoted[++i];
                    switch (c)
                    {
                        case 'n': c = '\n'; break;
                        case 't': c = '\t'; break;
                        case 'r': c = '\r'; break;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
