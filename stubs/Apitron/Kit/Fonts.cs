// Stand-in for Apitron.PDF.Kit.Configuration.EngineSettings and
// Apitron.PDF.Kit.FixedLayout.Resources.Fonts (Font, StandardFonts): only the members Zalvalix.Service.PdfExport calls.
// Fonts are handed to PDFsharp through one IFontResolver that serves font files by path.
using System;
using System.Collections.Generic;
using System.IO;
using Apitron.PDF.Kit.FixedLayout.Resources;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using SkiaSharp;
using PdfSharp.Pdf;

namespace Apitron.PDF.Kit.Configuration
{
    /// <summary>Process-wide settings of the PDF engine.</summary>
    public static class EngineSettings
    {
        /// <summary>Folder for temporary files; the engine keeps everything in memory and only remembers it.</summary>
        public static string TempFolder { get; set; }

        /// <summary>
        /// User font name to the font names it stands in for; "*" names every font, so the user
        /// fonts registered are tried for characters the chosen font lacks. Entries are appended
        /// as given, repeated ones too.
        /// </summary>
        public static IList<KeyValuePair<string, string[]>> UserFontMappings { get; } = new List<KeyValuePair<string, string[]>>();

        /// <summary>Registers a TrueType font read from the stream, under its family name from the font file.</summary>
        public static void RegisterUserFont(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                FontBook.RegisterUserFont(copy.ToArray());
            }
        }
    }
}

namespace Apitron.PDF.Kit.FixedLayout.Resources.Fonts
{
    using Apitron.PDF.Kit.Configuration;

    public enum StandardFonts
    {
        Helvetica,
        Helvetica_Bold
    }

    /// <summary>A font resource: a TrueType file or one of the standard fonts, under a resource id.</summary>
    public class Font
    {
        public Font(string resourceId, string fontFilePath)
        {
            if (!File.Exists(fontFilePath))
            {
                throw new FileNotFoundException("Font file not found", fontFilePath);
            }
            ID = resourceId;
            FilePath = Path.GetFullPath(fontFilePath);
        }

        public Font(string resourceId, StandardFonts standardFont)
        {
            ID = resourceId;
            FilePath = FontBook.StandardFontPath(standardFont);
        }

        public string ID { get; }
        internal string FilePath { get; }
    }
}

namespace Apitron.PDF.Kit.Configuration
{
    using Apitron.PDF.Kit.FixedLayout.Resources.Fonts;

    /// <summary>
    /// Turns font names into PDFsharp fonts. A name is a registered font resource id, a font file
    /// path or a standard font; anything else gets the standard Helvetica stand-in.
    /// </summary>
    internal sealed class FontBook : IFontResolver
    {
        private static readonly object Sync = new object();
        private static readonly FontBook Instance = new FontBook();
        private static readonly Dictionary<string, string> FaceByPath = new Dictionary<string, string>();
        private static readonly Dictionary<string, byte[]> DataByFace = new Dictionary<string, byte[]>();
        private static readonly List<string> UserFaces = new List<string>();
        private static bool _installed;

        /// <summary>Folders searched for the stand-ins of the standard fonts (Debian fonts-dejavu-core).</summary>
        private static readonly string[] FontFolders =
        {
            "/usr/share/fonts/truetype/dejavu",
            "/usr/share/fonts/dejavu",
            "/usr/local/share/fonts",
            Path.Combine(AppContext.BaseDirectory, "fonts")
        };

        internal static string StandardFontPath(StandardFonts font)
        {
            string file = font == StandardFonts.Helvetica_Bold ? "DejaVuSans-Bold.ttf" : "DejaVuSans.ttf";
            foreach (var folder in FontFolders)
            {
                var path = Path.Combine(folder, file);
                if (File.Exists(path)) return path;
            }
            throw new FileNotFoundException("No stand-in for the standard font " + font + " (install fonts-dejavu-core)", file);
        }

        /// <summary>The same font data registered again is kept once.</summary>
        internal static void RegisterUserFont(byte[] data)
        {
            lock (Sync)
            {
                foreach (var known in UserFaces)
                {
                    if (DataByFace[known].AsSpan().SequenceEqual(data)) return;
                }
                var face = "UserFont" + DataByFace.Count;
                DataByFace[face] = data;
                UserFaces.Add(face);
            }
        }

        /// <summary>The user fonts mapped to every font ("*") or to the given name, as PDFsharp fonts.</summary>
        private static List<TextFont> FallbackFonts(double size)
        {
            var result = new List<TextFont>();
            bool any = false;
            foreach (var mapping in EngineSettings.UserFontMappings)
            {
                if (Array.IndexOf(mapping.Value, "*") >= 0) any = true;
            }
            if (!any) return result;
            List<string> faces;
            lock (Sync) faces = new List<string>(UserFaces);
            foreach (var face in faces)
            {
                result.Add(MakeFont(face, size, null));
            }
            return result;
        }

        private static readonly Dictionary<string, SKTypeface> TypefaceByFace = new Dictionary<string, SKTypeface>();

        private static TextFont MakeFont(string face, double size, List<TextFont> fallbacks)
        {
            Install();
            SKTypeface typeface;
            lock (Sync)
            {
                if (!TypefaceByFace.TryGetValue(face, out typeface))
                {
                    typeface = SKTypeface.FromData(SKData.CreateCopy(DataByFace[face]));
                    TypefaceByFace[face] = typeface;
                }
            }
            var font = new XFont(face, size, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            return new TextFont(font, typeface, fallbacks);
        }

        internal static TextFont GetFont(ResourceManager resources, string name, double size)
        {
            string path = null;
            var registered = resources?.GetFont(name);
            if (registered != null)
            {
                path = registered.FilePath;
            }
            else if (!string.IsNullOrEmpty(name) && File.Exists(name))
            {
                path = Path.GetFullPath(name);
            }
            else if (name == "Helvetica_Bold" || name == "Helvetica-Bold")
            {
                path = StandardFontPath(StandardFonts.Helvetica_Bold);
            }
            else
            {
                path = StandardFontPath(StandardFonts.Helvetica);
            }

            string face;
            lock (Sync)
            {
                if (!FaceByPath.TryGetValue(path, out face))
                {
                    face = "FontFile" + FaceByPath.Count;
                    DataByFace[face] = File.ReadAllBytes(path);
                    FaceByPath[path] = face;
                }
            }
            return MakeFont(face, size, FallbackFonts(size));
        }

        private static void Install()
        {
            lock (Sync)
            {
                if (_installed) return;
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = Instance;
                }
                _installed = true;
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            lock (Sync)
            {
                return DataByFace.ContainsKey(familyName) ? new FontResolverInfo(familyName) : null;
            }
        }

        public byte[] GetFont(string faceName)
        {
            lock (Sync)
            {
                return DataByFace.TryGetValue(faceName, out var data) ? data : null;
            }
        }
    }
}

namespace Apitron.PDF.Kit.Configuration
{
    /// <summary>
    /// A font ready for drawing. Characters the font has no glyph for are measured and drawn with
    /// the first fallback (user) font that has one.
    /// </summary>
    internal sealed class TextFont
    {
        private readonly SKTypeface _typeface;
        private readonly List<TextFont> _fallbacks;

        internal TextFont(XFont font, SKTypeface typeface, List<TextFont> fallbacks)
        {
            Font = font;
            _typeface = typeface;
            _fallbacks = fallbacks ?? new List<TextFont>();
        }

        internal XFont Font { get; }
        internal double Size => Font.Size;

        private bool Has(int codePoint) => _typeface == null || _typeface.ContainsGlyph(codePoint);

        /// <summary>Splits the text into runs, each with the font that draws it.</summary>
        private IEnumerable<(string Text, XFont Font)> Runs(string text)
        {
            if (_fallbacks.Count == 0)
            {
                yield return (text, Font);
                yield break;
            }
            var run = new System.Text.StringBuilder();
            XFont runFont = null;
            for (int i = 0; i < text.Length; i += char.IsSurrogatePair(text, i) ? 2 : 1)
            {
                int codePoint = char.ConvertToUtf32(text, i);
                XFont charFont = Font;
                if (!char.IsWhiteSpace(text, i) && !Has(codePoint))
                {
                    var fallback = _fallbacks.Find(f => f.Has(codePoint));
                    if (fallback != null) charFont = fallback.Font;
                }
                if (runFont != null && charFont != runFont)
                {
                    yield return (run.ToString(), runFont);
                    run.Clear();
                }
                runFont = charFont;
                run.Append(char.ConvertFromUtf32(codePoint));
            }
            if (run.Length > 0) yield return (run.ToString(), runFont);
        }

        internal double Measure(XGraphics measure, string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            double width = 0;
            foreach (var run in Runs(text))
            {
                width += measure.MeasureString(run.Text, run.Font).Width;
            }
            return width;
        }

        /// <summary>Draws the text with its baseline starting at (x, y) in the current (downwards) space.</summary>
        internal double Draw(XGraphics graphics, string text, XBrush brush, double x, double y)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            double start = x;
            foreach (var run in Runs(text))
            {
                graphics.DrawString(run.Text, run.Font, brush, x, y, XStringFormats.BaseLineLeft);
                x += graphics.MeasureString(run.Text, run.Font).Width;
            }
            return x - start;
        }
    }
}
