// Stand-in for Android.Util and Android.Text of Mono.Android: Log (to standard error), DisplayMetrics of a phone,
// TypedValue, IAttributeSet; Html (tags stripped to plain text), spanned/editable strings, text watchers and their
// event args, InputTypes, StaticLayout/TextPaint (sizes estimated, nothing drawn), movement methods, key listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		int AttributeCount { get; }
		string ClassAttribute { get; }
		string IdAttribute { get; }
		int StyleAttribute { get; }
		string PositionDescription { get; }
		string GetAttributeName (int index);
		string GetAttributeValue (int index);
		string GetAttributeValue (string @namespace, string name);
		bool GetAttributeBooleanValue (string @namespace, string attribute, bool defaultValue);
		int GetAttributeIntValue (string @namespace, string attribute, int defaultValue);
		float GetAttributeFloatValue (string @namespace, string attribute, float defaultValue);
		int GetAttributeResourceValue (string @namespace, string attribute, int defaultValue);
	}

	public enum LogPriority
	{
		Verbose = 2,
		Debug = 3,
		Info = 4,
		Warn = 5,
		Error = 6,
		Assert = 7,
	}

	/// <summary>Logcat: lines on standard error ("I/tag: message"); Verbose and Debug only when ANDROID_LOG_VERBOSE is set.</summary>
	public static class Log
	{
		static readonly bool verbose = System.Environment.GetEnvironmentVariable ("ANDROID_LOG_VERBOSE") != null;
		static readonly object gate = new object ();

		public static int WriteLine (LogPriority priority, string tag, string msg)
		{
			// Android writes every priority to logcat. Here Verbose and Debug are dropped unless
			// ANDROID_LOG_VERBOSE is set, and the result is the line's length: Info ("A", "hi")
			// writes "I/A: hi" and returns 7.
			if (priority < LogPriority.Info && !verbose)
				return 0;
			var line = "VDIWEA" [Math.Max (0, Math.Min (5, (int) priority - 2))] + "/" + tag + ": " + msg;
			lock (gate)
				Console.Error.WriteLine (line);
			return line.Length;
		}

		public static int Verbose (string tag, string msg) => WriteLine (LogPriority.Verbose, tag, msg);
		public static int Debug (string tag, string msg) => WriteLine (LogPriority.Debug, tag, msg);
		public static int Info (string tag, string msg) => WriteLine (LogPriority.Info, tag, msg);
		public static int Warn (string tag, string msg) => WriteLine (LogPriority.Warn, tag, msg);
		public static int Error (string tag, string msg) => WriteLine (LogPriority.Error, tag, msg);
		public static int Wtf (string tag, string msg) => WriteLine (LogPriority.Assert, tag, msg);
		public static int Verbose (string tag, string format, params object [] args) => Verbose (tag, string.Format (format, args));
		public static int Debug (string tag, string format, params object [] args) => Debug (tag, string.Format (format, args));
		public static int Info (string tag, string format, params object [] args) => Info (tag, string.Format (format, args));
		public static int Warn (string tag, string format, params object [] args) => Warn (tag, string.Format (format, args));
		public static int Error (string tag, string format, params object [] args) => Error (tag, string.Format (format, args));
		public static int Debug (string tag, string msg, Java.Lang.Throwable tr) => Debug (tag, msg + "\n" + tr);
		public static int Info (string tag, string msg, Java.Lang.Throwable tr) => Info (tag, msg + "\n" + tr);
		public static int Warn (string tag, string msg, Java.Lang.Throwable tr) => Warn (tag, msg + "\n" + tr);
		public static int Error (string tag, string msg, Java.Lang.Throwable tr) => Error (tag, msg + "\n" + tr);
		public static bool IsLoggable (string tag, LogPriority level) => level >= LogPriority.Info || verbose;
		public static string GetStackTraceString (Java.Lang.Throwable tr) => tr?.ToString () ?? "";
	}

	public enum DisplayMetricsDensity
	{
		Low = 120,
		Medium = 160,
		Tv = 213,
		High = 240,
		Xhigh = 320,
		D400 = 400,
		D420 = 420,
		D440 = 440,
		Xxhigh = 480,
		Xxxhigh = 640,
		Default = 160,
	}

	[Register ("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
	public class DisplayMetrics : Java.Lang.Object
	{
		public DisplayMetrics () { }

		/// <summary>A 6.1" phone: 1080 x 2340 px at 440 dpi (density 2.75).</summary>
		internal static DisplayMetrics Phone () => new DisplayMetrics {
			WidthPixels = 1080, HeightPixels = 2340, Density = 2.75f, ScaledDensity = 2.75f, DensityDpi = DisplayMetricsDensity.D440, Xdpi = 403.4f, Ydpi = 403.4f,
		};

		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		public float Density { get; set; } = 1f;
		public float ScaledDensity { get; set; } = 1f;
		public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Medium;
		public float Xdpi { get; set; } = 160f;
		public float Ydpi { get; set; } = 160f;
		public void SetTo (DisplayMetrics o) { WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density; ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; Xdpi = o.Xdpi; Ydpi = o.Ydpi; }
		/// <summary>
		/// This fills in the fixed phone values (1080 x 2340 px, density 2.75) where Android uses
		/// the device's own defaults.
		/// </summary>
		public void SetToDefaults () => SetTo (Phone ());
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
		Pt = 3,
		In = 4,
		Mm = 5,
	}

	[Register ("android/util/TypedValue", DoNotGenerateAcw = true)]
	public class TypedValue : Java.Lang.Object
	{
		public int Data { get; set; }
		public int ResourceId { get; set; }
		public int Type { get; set; }
		/// <summary>
		/// This returns Data unchanged, whereas Android decodes the unit packed into the value and
		/// scales it by the metrics.
		/// </summary>
		public float GetDimension (DisplayMetrics metrics) => Data;

		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit) {
			case ComplexUnitType.Dip: return value * metrics.Density;
			case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
			case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
			case ComplexUnitType.In: return value * metrics.Xdpi;
			case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
			default: return value;
			}
		}
	}

	[Register ("android/util/AndroidException", DoNotGenerateAcw = true)]
	public class AndroidException : Java.Lang.Exception
	{
		public AndroidException () { }
		public AndroidException (string name) : base (name) { }
	}

	[Register ("android/util/Size", DoNotGenerateAcw = true)]
	public sealed class Size : Java.Lang.Object
	{
		public Size (int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
	}

	public static class Base64
	{
		/// <summary>
		/// Flags are ignored, so URL-safe input is rejected, and bad input throws FormatException
		/// where Android throws IllegalArgumentException.
		/// </summary>
		public static byte [] Decode (string str, Base64Flags flags) => Convert.FromBase64String (str);
		/// <summary>
		/// Only NoWrap is honoured. Without it, the output gets one trailing newline but no break
		/// every 76 characters as on Android, and NoPadding, Crlf and UrlSafe change nothing.
		/// </summary>
		public static string EncodeToString (byte [] input, Base64Flags flags) => Convert.ToBase64String (input) + ((flags & Base64Flags.NoWrap) != 0 ? "" : "\n");
	}

	[Flags]
	public enum Base64Flags
	{
		Default = 0,
		NoPadding = 1,
		NoWrap = 2,
		Crlf = 4,
		UrlSafe = 8,
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		MaskClass = 15,
		MaskVariation = 4080,
		MaskFlags = 16773120,
		TextFlagCapCharacters = 4096,
		TextFlagCapWords = 8192,
		TextFlagCapSentences = 16384,
		TextFlagAutoCorrect = 32768,
		TextFlagAutoComplete = 65536,
		TextFlagMultiLine = 131072,
		TextFlagImeMultiLine = 262144,
		TextFlagNoSuggestions = 524288,
		TextVariationNormal = 0,
		TextVariationUri = 16,
		TextVariationEmailAddress = 32,
		TextVariationEmailSubject = 48,
		TextVariationShortMessage = 64,
		TextVariationLongMessage = 80,
		TextVariationPersonName = 96,
		TextVariationPostalAddress = 112,
		TextVariationPassword = 128,
		TextVariationVisiblePassword = 144,
		TextVariationWebEditText = 160,
		TextVariationFilter = 176,
		TextVariationPhonetic = 192,
		NumberFlagSigned = 4096,
		NumberFlagDecimal = 8192,
		NumberVariationNormal = 0,
		NumberVariationPassword = 16,
	}

	[Flags]
	public enum FromHtmlOptions
	{
		ModeLegacy = 0,
		ModeCompact = 63,
		SeparatorLineBreakParagraph = 1,
		SeparatorLineBreakHeading = 2,
		SeparatorLineBreakListItem = 4,
		SeparatorLineBreakList = 8,
		SeparatorLineBreakDiv = 16,
		SeparatorLineBreakBlockquote = 32,
		OptionUseCssColors = 256,
	}

	[Flags]
	public enum SpanTypes
	{
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34,
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
	}

	public interface ISpanned : Java.Lang.ICharSequence
	{
		Java.Lang.Object [] GetSpans (int start, int end, Java.Lang.Class type);
		int GetSpanStart (Java.Lang.Object tag);
		int GetSpanEnd (Java.Lang.Object tag);
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags);
		void RemoveSpan (Java.Lang.Object what);
	}

	public interface IEditable : ISpannable, Java.Lang.IAppendable
	{
		IEditable Append (string text);
		void Clear ();
		IEditable Replace (int st, int en, string text);
		IEditable Insert (int where, string text);
		IEditable Delete (int st, int en);
	}

	/// <summary>Text with its spans (spans are kept, nothing draws them).</summary>
	[Register ("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
	public class SpannableStringBuilder : Java.Lang.Object, IEditable
	{
		readonly System.Text.StringBuilder sb;
		readonly List<(Java.Lang.Object what, int start, int end)> spans = new List<(Java.Lang.Object, int, int)> ();

		public SpannableStringBuilder () { sb = new System.Text.StringBuilder (); }
		public SpannableStringBuilder (string text) { sb = new System.Text.StringBuilder (text ?? ""); }
		public SpannableStringBuilder (Java.Lang.ICharSequence text) : this (text?.ToString ()) { }

		public char CharAt (int index) => sb [index];
		public int Length () => sb.Length;
		public Java.Lang.ICharSequence SubSequenceFormatted (int start, int end) => new SpannableStringBuilder (sb.ToString (start, end - start));
		public IEnumerator<char> GetEnumerator () => sb.ToString ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => sb.ToString ();
		/// <summary>
		/// Spans are matched by overlap alone. The type is ignored, unlike Android, which returns
		/// only spans of that class.
		/// </summary>
		public Java.Lang.Object [] GetSpans (int start, int end, Java.Lang.Class type) => spans.Where (s => s.start < end && s.end > start).Select (s => s.what).ToArray ();
		/// <summary>
		/// A tag that was never set gives 0 here, unlike Android's -1.
		/// </summary>
		public int GetSpanStart (Java.Lang.Object tag) => spans.FirstOrDefault (s => s.what == tag).start;
		public int GetSpanEnd (Java.Lang.Object tag) => spans.FirstOrDefault (s => s.what == tag).end;
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add ((what, start, end));
		public void RemoveSpan (Java.Lang.Object what) => spans.RemoveAll (s => s.what == what);
		public IEditable Append (string text) { sb.Append (text); return this; }
		public SpannableStringBuilder Append (Java.Lang.ICharSequence text) { sb.Append (text?.ToString ()); return this; }
		public void Clear () { sb.Clear (); spans.Clear (); }
		/// <summary>
		/// Edits leave stored span offsets as they were, whereas Android moves spans along with the
		/// text around them.
		/// </summary>
		public IEditable Replace (int st, int en, string text) { sb.Remove (st, en - st).Insert (st, text); return this; }
		public IEditable Insert (int where, string text) { sb.Insert (where, text); return this; }
		public IEditable Delete (int st, int en) { sb.Remove (st, en - st); return this; }
	}

	[Register ("android/text/SpannableString", DoNotGenerateAcw = true)]
	public class SpannableString : SpannableStringBuilder
	{
		public SpannableString (string source) : base (source) { }
		public SpannableString (Java.Lang.ICharSequence source) : base (source) { }
	}

	[Register ("android/text/SpannedString", DoNotGenerateAcw = true)]
	public sealed class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string text;
		public SpannedString (Java.Lang.ICharSequence source) { text = source?.ToString () ?? ""; }
		public SpannedString (string source) { text = source ?? ""; }
		public char CharAt (int index) => text [index];
		public int Length () => text.Length;
		public Java.Lang.ICharSequence SubSequenceFormatted (int start, int end) => new SpannedString (text.Substring (start, end - start));
		public IEnumerator<char> GetEnumerator () => text.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => text.GetEnumerator ();
		public override string ToString () => text;
		public Java.Lang.Object [] GetSpans (int start, int end, Java.Lang.Class type) => new Java.Lang.Object [0];
		public int GetSpanStart (Java.Lang.Object tag) => -1;
		public int GetSpanEnd (Java.Lang.Object tag) => -1;
	}

	/// <summary>HTML to spanned text: block tags become line breaks, entities are decoded, the other tags dropped.</summary>
	public static class Html
	{
		public static ISpanned FromHtml (string source) => FromHtml (source, FromHtmlOptions.ModeLegacy);

		/// <summary>
		/// Flags are ignored and the result has no style spans. For example,
		/// "&lt;p&gt;a&lt;br&gt;b&lt;/p&gt;" becomes "a\nb\n", and trimming the outer newlines
		/// gives "a\nb".
		/// </summary>
		public static ISpanned FromHtml (string source, FromHtmlOptions flags)
		{
			if (source == null)
				return new SpannedString ("");
			var t = Regex.Replace (source, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
			t = Regex.Replace (t, @"<\s*/\s*(p|div|h[1-6]|li|ul|ol|blockquote)\s*>", "\n", RegexOptions.IgnoreCase);
			t = Regex.Replace (t, @"<\s*li[^>]*>", "• ", RegexOptions.IgnoreCase);
			t = Regex.Replace (t, "<[^>]+>", "");
			t = System.Net.WebUtility.HtmlDecode (t);
			return new SpannedString (t.Trim ('\n'));
		}

		/// <summary>
		/// This encodes the plain text only, without the paragraph markup Android wraps around it.
		/// </summary>
		public static string ToHtml (ISpanned text, ToHtmlOptions option) => System.Net.WebUtility.HtmlEncode (text?.ToString ());
		public static string EscapeHtml (Java.Lang.ICharSequence text) => System.Net.WebUtility.HtmlEncode (text?.ToString ());
	}

	public enum ToHtmlOptions
	{
		ParagraphLinesConsecutive = 0,
		ParagraphLinesIndividual = 1,
	}

	public interface ITextWatcher : Java.Lang.INoCopySpan
	{
		void AfterTextChanged (IEditable s);
		void BeforeTextChanged (Java.Lang.ICharSequence s, int start, int count, int after);
		void OnTextChanged (Java.Lang.ICharSequence s, int start, int before, int count);
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (Java.Lang.ICharSequence text, int start, int beforeCount, int afterCount)
		{
			Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount;
		}
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs (IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	public interface IInputFilter : IJavaObject
	{
		Java.Lang.ICharSequence FilterFormatted (Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	[Register ("android/text/TextPaint", DoNotGenerateAcw = true)]
	public class TextPaint : Paint
	{
		public TextPaint () { }
		public TextPaint (PaintFlags flags) : base (flags) { }
		public TextPaint (Paint p) : base (p) { }
		public float Density { get; set; } = 1f;
		public int LinkColor { get; set; }
	}

	[Register ("android/text/Layout", DoNotGenerateAcw = true)]
	public abstract class Layout : Java.Lang.Object
	{
		readonly string text;
		readonly TextPaint paint;
		readonly int width;
		readonly float spacingMult, spacingAdd;

		protected Layout (Java.Lang.ICharSequence text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd)
		{
			this.text = text?.ToString () ?? "";
			this.paint = paint;
			this.width = width;
			this.spacingMult = spacingMult;
			this.spacingAdd = spacingAdd;
		}

		public int Width => width;
		public TextPaint Paint => paint;
		public Java.Lang.ICharSequence TextFormatted => new Java.Lang.String (text);
		public string Text => text;

		/// <summary>Lines of the text broken at the width (0.55 em per character).</summary>
		public int LineCount {
			get {
				// Line breaking is estimated. At TextSize 20 each character counts as 11 px, so a
				// width of 200 holds 18 characters and a 40-character line counts as 3 lines; an
				// empty line counts as one.
				int perLine = Math.Max (1, (int) (Math.Max (1, width) / (paint.TextSize * 0.55f)));
				return text.Split ('\n').Sum (l => Math.Max (1, (l.Length + perLine - 1) / perLine));
			}
		}

		/// <summary>
		/// For example, 3 lines at TextSize 20 with spacing 1 and 0 give ceil (70.2) = 71.
		/// </summary>
		public int Height => (int) Math.Ceiling (LineCount * (paint.TextSize * 1.17f * spacingMult + spacingAdd));
		/// <summary>
		/// The line index is ignored: each line reports the measured width of the whole text,
		/// capped at the layout width.
		/// </summary>
		public float GetLineWidth (int line) => Math.Min (width, paint.MeasureText (text));
		public int GetLineTop (int line) => (int) (line * paint.TextSize * 1.17f * spacingMult);
		public int GetLineBottom (int line) => GetLineTop (line + 1);
		public void Draw (Canvas canvas) { }

		[Register ("android/text/Layout$Alignment", DoNotGenerateAcw = true)]
		public sealed class Alignment : Java.Lang.Object
		{
			Alignment () { }
			public static Alignment AlignNormal { get; } = new Alignment ();
			public static Alignment AlignCenter { get; } = new Alignment ();
			public static Alignment AlignOpposite { get; } = new Alignment ();
		}
	}

	[Register ("android/text/StaticLayout", DoNotGenerateAcw = true)]
	public class StaticLayout : Layout
	{
		public StaticLayout (string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
			: base (new Java.Lang.String (source), paint, width, align, spacingmult, spacingadd) { }
		public StaticLayout (Java.Lang.ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
			: base (source, paint, width, align, spacingmult, spacingadd) { }
	}

	public static class TextUtils
	{
		public static bool IsEmpty (string str) => string.IsNullOrEmpty (str);
		public static bool IsEmpty (Java.Lang.ICharSequence str) => str == null || str.Length () == 0;
		public static string Join (string delimiter, IEnumerable tokens) => string.Join (delimiter, tokens.Cast<object> ());

		[Register ("android/text/TextUtils$TruncateAt", DoNotGenerateAcw = true)]
		public sealed class TruncateAt : Java.Lang.Object
		{
			TruncateAt () { }
			public static TruncateAt End { get; } = new TruncateAt ();
			public static TruncateAt Start { get; } = new TruncateAt ();
			public static TruncateAt Middle { get; } = new TruncateAt ();
			public static TruncateAt Marquee { get; } = new TruncateAt ();
		}
	}

	[Register ("android/text/InputFilter", DoNotGenerateAcw = true)]
	public static class InputFilter
	{
		[Register ("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
		public class LengthFilter : Java.Lang.Object, IInputFilter
		{
			readonly int max;
			public LengthFilter (int max) { this.max = max; }
			public int Max => max;
			public Java.Lang.ICharSequence FilterFormatted (Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
			{
				// Android backs off one character so that a surrogate pair is not split; here the
				// cut falls at start + keep as it is.
				int keep = max - (dest.Length () - (dend - dstart));
				if (keep <= 0)
					return new Java.Lang.String ("");
				if (keep >= end - start)
					return null;
				return source.SubSequenceFormatted (start, start + keep);
			}
		}
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod : IJavaObject { }

	public interface IKeyListener : IJavaObject
	{
		Android.Text.InputTypes InputType { get; }
	}

	[Register ("android/text/method/LinkMovementMethod", DoNotGenerateAcw = true)]
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		static readonly LinkMovementMethod instance = new LinkMovementMethod ();
		public static IMovementMethod Instance => instance;
		public static IMovementMethod GetInstance () => instance;
	}

	[Register ("android/text/method/ScrollingMovementMethod", DoNotGenerateAcw = true)]
	public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new ScrollingMovementMethod ();
	}

	[Register ("android/text/method/DigitsKeyListener", DoNotGenerateAcw = true)]
	public class DigitsKeyListener : Java.Lang.Object, IKeyListener
	{
		readonly string accepted;
		DigitsKeyListener (string accepted) { this.accepted = accepted; }
		public string AcceptedChars => accepted;
		/// <summary>
		/// This is always ClassNumber, whereas Android adds the signed and decimal flags the
		/// listener was made with.
		/// </summary>
		public Android.Text.InputTypes InputType => Android.Text.InputTypes.ClassNumber;
		public static DigitsKeyListener GetInstance (string accepted) => new DigitsKeyListener (accepted);
		public static DigitsKeyListener GetInstance (bool sign, bool @decimal) => new DigitsKeyListener ("0123456789" + (sign ? "-+" : "") + (@decimal ? "." : ""));
		public static DigitsKeyListener GetInstance (Java.Util.Locale locale, bool sign, bool @decimal) => GetInstance (sign, @decimal);
	}

	[Register ("android/text/method/PasswordTransformationMethod", DoNotGenerateAcw = true)]
	public class PasswordTransformationMethod : Java.Lang.Object
	{
		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod ();
	}
}

namespace Java.Lang
{
	public interface INoCopySpan : Android.Runtime.IJavaObject { }

	[Register ("java/lang/ClassCastException", DoNotGenerateAcw = true)]
	public class ClassCastException : RuntimeException
	{
		public ClassCastException () { }
		public ClassCastException (string message) : base (message) { }
	}

	[Register ("java/lang/UnsupportedOperationException", DoNotGenerateAcw = true)]
	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException () { }
		public UnsupportedOperationException (string message) : base (message) { }
	}

	[Register ("java/lang/IndexOutOfBoundsException", DoNotGenerateAcw = true)]
	public class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException () { }
		public IndexOutOfBoundsException (string message) : base (message) { }
	}
}
