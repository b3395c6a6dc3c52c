// Stand-in for Android.Graphics (and .Drawables) of Mono.Android: Color (struct), Bitmap (keeps its size and pixels in
// memory; decodes PNG/JPEG headers for the size, the pixels through SkiaSharp when read; compresses through a plain PNG encoder),
// BitmapFactory, Canvas/Paint/Matrix/Path (accept the calls, draw nothing), Rect/RectF/Point/PointF, Typeface,
// PorterDuff, the drawables.
using System;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	/// <summary>An ARGB colour.</summary>
	public struct Color : IEquatable<Color>
	{
		int color;

		public Color (int argb) { color = argb; }
		public Color (long argb) { color = unchecked ((int) argb); }
		public Color (byte r, byte g, byte b) : this (r, g, b, (byte) 255) { }
		public Color (byte r, byte g, byte b, byte a) { color = (a << 24) | (r << 16) | (g << 8) | b; }
		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) : this ((byte) r, (byte) g, (byte) b, (byte) a) { }

		public byte A { get => (byte) ((color >> 24) & 0xff); set => color = (color & 0x00ffffff) | (value << 24); }
		public byte R { get => (byte) ((color >> 16) & 0xff); set => color = (int) ((color & 0xff00ffff) | (uint) (value << 16)); }
		public byte G { get => (byte) ((color >> 8) & 0xff); set => color = (int) ((color & 0xffff00ff) | (uint) (value << 8)); }
		public byte B { get => (byte) (color & 0xff); set => color = (int) ((color & 0xffffff00) | value); }

		public int ToArgb () => color;
		public static implicit operator int (Color c) => c.color;
		public static explicit operator Color (int argb) => new Color (argb);
		public static bool operator == (Color a, Color b) => a.color == b.color;
		public static bool operator != (Color a, Color b) => a.color != b.color;
		public bool Equals (Color other) => color == other.color;
		public override bool Equals (object obj) => obj is Color c && c.color == color;
		public override int GetHashCode () => color;
		public override string ToString () => $"Color [A={A}, R={R}, G={G}, B={B}]";

		public static Color Argb (int alpha, int red, int green, int blue) => new Color (red, green, blue, alpha);
		public static Color Rgb (int red, int green, int blue) => new Color (red, green, blue);
		public static int GetAlphaComponent (int color) => (color >> 24) & 0xff;
		public static int GetRedComponent (int color) => (color >> 16) & 0xff;
		public static int GetGreenComponent (int color) => (color >> 8) & 0xff;
		public static int GetBlueComponent (int color) => color & 0xff;

		/// <summary>#RRGGBB, #AARRGGBB or a colour name.</summary>
		public static Color ParseColor (string colorString)
		{
			// Only #RRGGBB, #AARRGGBB and the eight names below parse in this stub; names such as
			// cyan, magenta or lightgray throw here, while Android's Color.parseColor accepts
			// them.
			if (colorString != null && colorString.StartsWith ("#", StringComparison.Ordinal) && (colorString.Length == 7 || colorString.Length == 9))
				return new Color (AndroidStandIn.AppResources.ParseColor (colorString));
			switch (colorString?.ToLowerInvariant ()) {
			case "black": return Black;
			case "white": return White;
			case "red": return Red;
			case "green": return Green;
			case "blue": return Blue;
			case "yellow": return Yellow;
			case "gray": case "grey": return Gray;
			case "transparent": return Transparent;
			}
			throw new Java.Lang.IllegalArgumentException ("Unknown color");
		}

		public static Color Black => new Color (unchecked ((int) 0xff000000));
		public static Color White => new Color (unchecked ((int) 0xffffffff));
		public static Color Transparent => new Color (0);
		public static Color Red => new Color (unchecked ((int) 0xffff0000));
		public static Color Green => new Color (unchecked ((int) 0xff00ff00));
		public static Color Blue => new Color (unchecked ((int) 0xff0000ff));
		public static Color Yellow => new Color (unchecked ((int) 0xffffff00));
		public static Color Gray => new Color (unchecked ((int) 0xff888888));
		public static Color DarkGray => new Color (unchecked ((int) 0xff444444));
		public static Color LightGray => new Color (unchecked ((int) 0xffcccccc));
		public static Color Orange => new Color (unchecked ((int) 0xffffa500));
		public static Color Cyan => new Color (unchecked ((int) 0xff00ffff));
		public static Color Magenta => new Color (unchecked ((int) 0xffff00ff));
	}

	public enum Format
	{
		Unknown = 0,
		Translucent = -3,
		Transparent = -2,
		Opaque = -1,
		Rgba8888 = 1,
		Rgbx8888 = 2,
		Rgb888 = 3,
		Rgb565 = 4,
	}

	/// <summary>An image in memory: size, config and ARGB pixels (Canvas draws nothing into them).</summary>
	[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public sealed class Bitmap : Java.Lang.Object, Android.OS.IParcelable
	{
		int [] pixels;
		internal byte [] encoded;

		Bitmap (int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
				throw new Java.Lang.IllegalArgumentException ("width and height must be > 0");
			Width = width;
			Height = height;
			GetConfig = config ?? Config.Argb8888;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public Config GetConfig { get; }
		public bool IsRecycled { get; private set; }
		public bool IsMutable { get; private set; } = true;
		public bool HasAlpha { get; set; } = true;
		public int Density { get; set; } = 160;
		public int RowBytes => Width * 4;
		public int ByteCount => Width * Height * 4;
		public int AllocationByteCount => ByteCount;
		int [] Pixels => pixels ??= Decode (source, Width, Height) ?? new int [Width * Height];
		byte [] source;  // the data it was decoded from: its pixels are read through SkiaSharp when first asked for

		static int [] Decode (byte [] data, int width, int height)
		{
			using var decoded = data == null ? null : SkiaSharp.SKBitmap.Decode (data);
			using var sized = decoded?.Resize (new SkiaSharp.SKImageInfo (width, height), new SkiaSharp.SKSamplingOptions (SkiaSharp.SKFilterMode.Linear));
			return sized?.Pixels.Select (c => (int) (uint) c).ToArray ();
		}

		public static Bitmap CreateBitmap (int width, int height, Config config) => new Bitmap (width, height, config);
		public static Bitmap CreateBitmap (int [] colors, int width, int height, Config config)
		{
			var b = new Bitmap (width, height, config);
			Array.Copy (colors, b.Pixels, Math.Min (colors.Length, b.Pixels.Length));
			return b;
		}
		public static Bitmap CreateBitmap (Bitmap source) => CreateBitmap (source, 0, 0, source.Width, source.Height);
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height) => CreateBitmap (source, x, y, width, height, null, false);

		/// <summary>
		/// A null or identity matrix copies the source region. Any other matrix gives a blank
		/// bitmap, with width and height swapped only when both scale entries are near zero.
		/// Android draws the transformed pixels and sizes the result from the mapped bounds,
		/// scaling included.
		/// </summary>
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height)
				throw new Java.Lang.IllegalArgumentException ("x + width must be <= bitmap.width() and y + height must be <= bitmap.height()");
			int w = width, h = height;
			if (m != null && m.SwapsAxes)
				(w, h) = (h, w);
			var b = new Bitmap (w, h, source.GetConfig);
			if (m == null || m.IsIdentity)
				for (int row = 0; row < height; row++)
					Array.Copy (source.Pixels, (y + row) * source.Width + x, b.Pixels, row * width, width);
			return b;
		}

		/// <summary>
		/// Always samples the nearest pixel, whatever filter says, where Android filters when it is
		/// true. For example, 4 to 2 wide reads source columns 0 and 2.
		/// </summary>
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			var b = new Bitmap (dstWidth, dstHeight, src.GetConfig);
			for (int yy = 0; yy < dstHeight; yy++)
				for (int xx = 0; xx < dstWidth; xx++)
					b.Pixels [yy * dstWidth + xx] = src.Pixels [(yy * src.Height / dstHeight) * src.Width + xx * src.Width / dstWidth];
			return b;
		}

		public Bitmap Copy (Config config, bool isMutable)
		{
			var b = new Bitmap (Width, Height, config) { IsMutable = isMutable };
			Array.Copy (Pixels, b.Pixels, Pixels.Length);
			return b;
		}

		public int GetPixel (int x, int y) => Pixels [y * Width + x];
		/// <summary>
		/// No mutability check here, unlike Android, which throws IllegalStateException on an
		/// immutable bitmap. Bitmaps made by BitmapFactory in this stub are immutable.
		/// </summary>
		public void SetPixel (int x, int y, Color color) => Pixels [y * Width + x] = color.ToArgb ();
		public void SetPixel (int x, int y, int color) => Pixels [y * Width + x] = color;
		public void GetPixels (int [] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				Array.Copy (Pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
		}
		public void SetPixels (int [] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				Array.Copy (pixels, offset + row * stride, Pixels, (y + row) * Width + x, width);
		}
		public void EraseColor (Color c) => Array.Fill (Pixels, c.ToArgb ());
		public void EraseColor (int c) => Array.Fill (Pixels, c);
		/// <summary>
		/// Android throws on pixel access after recycle. Here the next read decodes the source
		/// bytes again, or gives blank pixels.
		/// </summary>
		public void Recycle () { IsRecycled = true; pixels = null; }
		public void PrepareToDraw () { }
		public void Reconfigure (int width, int height, Config config) { Width = width; Height = height; pixels = null; }
		/// <summary>
		/// Copies nothing, unlike Android, which writes the pixels into the buffer.
		/// </summary>
		public void CopyPixelsToBuffer (Java.Nio.Buffer dst) { }

		/// <summary>Writes the image: the bytes it was decoded from when unchanged, else its pixels encoded in the asked format
		/// (JPEG, PNG, else WebP) through SkiaSharp.</summary>
		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			if (IsRecycled)
				throw new Java.Lang.IllegalStateException ("Can't compress a recycled bitmap");
			// Bitmaps from BitmapFactory write their stored bytes unchanged, ignoring the format
			// and quality asked for. Android always encodes in the requested format.
			var bytes = encoded ?? Encode (format == CompressFormat.Jpeg ? SkiaSharp.SKEncodedImageFormat.Jpeg
				: format == CompressFormat.Png ? SkiaSharp.SKEncodedImageFormat.Png : SkiaSharp.SKEncodedImageFormat.Webp, quality);
			stream.Write (bytes, 0, bytes.Length);
			return true;
		}

		byte [] Encode (SkiaSharp.SKEncodedImageFormat format, int quality)
		{
			using var bitmap = new SkiaSharp.SKBitmap (new SkiaSharp.SKImageInfo (Width, Height, SkiaSharp.SKColorType.Bgra8888, SkiaSharp.SKAlphaType.Unpremul));
			bitmap.Pixels = Pixels.Select (c => (SkiaSharp.SKColor) (uint) c).ToArray ();
			using var data = bitmap.Encode (format, quality);
			return data.ToArray ();
		}

		public System.Threading.Tasks.Task<bool> CompressAsync (CompressFormat format, int quality, Stream stream) => System.Threading.Tasks.Task.FromResult (Compress (format, quality, stream));

		internal static Bitmap FromEncoded (byte [] data, int width, int height, byte [] source)
		{
			var b = new Bitmap (width, height, Config.Argb8888) { encoded = data, source = source, IsMutable = false };
			return b;
		}

		public int DescribeContents () => 0;
		/// <summary>
		/// Writes nothing to the parcel, unlike Android, which stores the bitmap there.
		/// </summary>
		public void WriteToParcel (Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }

		[Register ("android/graphics/Bitmap$Config", DoNotGenerateAcw = true)]
		public sealed class Config : Java.Lang.Object
		{
			readonly string name;
			Config (string name) { this.name = name; }
			public static Config Alpha8 { get; } = new Config ("ALPHA_8");
			public static Config Argb4444 { get; } = new Config ("ARGB_4444");
			public static Config Argb8888 { get; } = new Config ("ARGB_8888");
			public static Config Rgb565 { get; } = new Config ("RGB_565");
			public static Config RgbaF16 { get; } = new Config ("RGBA_F16");
			public static Config Hardware { get; } = new Config ("HARDWARE");
			public override string ToString () => name;
		}

		[Register ("android/graphics/Bitmap$CompressFormat", DoNotGenerateAcw = true)]
		public sealed class CompressFormat : Java.Lang.Object
		{
			readonly string name;
			CompressFormat (string name) { this.name = name; }
			public static CompressFormat Jpeg { get; } = new CompressFormat ("JPEG");
			public static CompressFormat Png { get; } = new CompressFormat ("PNG");
			public static CompressFormat Webp { get; } = new CompressFormat ("WEBP");
			public static CompressFormat WebpLossless { get; } = new CompressFormat ("WEBP_LOSSLESS");
			public static CompressFormat WebpLossy { get; } = new CompressFormat ("WEBP_LOSSY");
			public override string ToString () => name;
		}
	}

	/// <summary>Decodes the size of PNG, JPEG, GIF and BMP data (the pixels when first read, through SkiaSharp).</summary>
	public static class BitmapFactory
	{
		[Register ("android/graphics/BitmapFactory$Options", DoNotGenerateAcw = true)]
		public class Options : Java.Lang.Object
		{
			public Options () { }
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
			public bool InPurgeable { get; set; }
			public bool InInputShareable { get; set; }
			public bool InMutable { get; set; }
			public bool InScaled { get; set; } = true;
			public int InDensity { get; set; }
			public int InTargetDensity { get; set; }
			public bool InDither { get; set; }
			public byte [] InTempStorage { get; set; }
			public Bitmap InBitmap { get; set; }
		}

		public static Bitmap DecodeByteArray (byte [] data, int offset, int length) => DecodeByteArray (data, offset, length, null);

		public static Bitmap DecodeByteArray (byte [] data, int offset, int length, Options opts)
		{
			if (data == null || length <= 0)
				return null;
			var bytes = offset == 0 && length == data.Length ? data : data.Skip (offset).Take (length).ToArray ();
			// Only PNG, GIF, BMP and JPEG headers are recognised, so WebP and other data Android
			// decodes give null here.
			var size = ImageSize.Read (bytes);
			if (size == null)
				return null;
			// Any positive sample size divides directly, where Android rounds it down to a power
			// of two. For example, 3 on a 300-pixel-wide image gives 100 here but 150 on Android.
			int sample = Math.Max (1, opts?.InSampleSize ?? 1);
			int w = Math.Max (1, size.Value.width / sample), h = Math.Max (1, size.Value.height / sample);
			if (opts != null) {
				opts.OutWidth = w;
				opts.OutHeight = h;
				opts.OutMimeType = size.Value.mime;
				if (opts.InJustDecodeBounds)
					return null;
			}
			// The result is immutable even when InMutable is set. InPreferredConfig, InScaled and
			// the density options are ignored, so no density scaling happens as on Android.
			return Bitmap.FromEncoded (sample == 1 ? bytes : null, w, h, bytes);
		}

		public static Bitmap DecodeStream (Stream @is) => DecodeStream (@is, null, null);
		public static Bitmap DecodeStream (Stream @is, Rect outPadding, Options opts)
		{
			if (@is == null)
				return null;
			var ms = new MemoryStream ();
			@is.CopyTo (ms);
			var data = ms.ToArray ();
			return DecodeByteArray (data, 0, data.Length, opts);
		}

		public static Bitmap DecodeFile (string pathName) => DecodeFile (pathName, null);
		public static Bitmap DecodeFile (string pathName, Options opts)
		{
			if (pathName == null || !File.Exists (pathName))
				return null;
			var data = File.ReadAllBytes (pathName);
			return DecodeByteArray (data, 0, data.Length, opts);
		}

		public static Bitmap DecodeResource (Resources res, int id) => DecodeResource (res, id, null);
		public static Bitmap DecodeResource (Resources res, int id, Options opts)
		{
			using (var s = AndroidStandIn.AppResources.OpenFile (id))
				return s == null ? null : DecodeStream (s, null, opts);
		}
	}

	static class ImageSize
	{
		internal static (int width, int height, string mime)? Read (byte [] d)
		{
			if (d.Length >= 24 && d [0] == 0x89 && d [1] == (byte) 'P' && d [2] == (byte) 'N' && d [3] == (byte) 'G')
				return (BE (d, 16), BE (d, 20), "image/png");
			if (d.Length >= 10 && d [0] == (byte) 'G' && d [1] == (byte) 'I' && d [2] == (byte) 'F')
				return (d [6] | (d [7] << 8), d [8] | (d [9] << 8), "image/gif");
			if (d.Length >= 26 && d [0] == (byte) 'B' && d [1] == (byte) 'M')
				return (BitConverter.ToInt32 (d, 18), Math.Abs (BitConverter.ToInt32 (d, 22)), "image/bmp");
			if (d.Length >= 4 && d [0] == 0xff && d [1] == 0xd8) {
				int i = 2;
				while (i + 9 < d.Length) {
					if (d [i] != 0xff) { i++; continue; }
					byte marker = d [i + 1];
					if (marker == 0xd8 || marker == 0x01 || (marker >= 0xd0 && marker <= 0xd7)) { i += 2; continue; }
					int len = (d [i + 2] << 8) | d [i + 3];
					if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
						return ((d [i + 7] << 8) | d [i + 8], (d [i + 5] << 8) | d [i + 6], "image/jpeg");
					i += 2 + len;
				}
			}
			return null;
		}

		static int BE (byte [] d, int i) => (d [i] << 24) | (d [i + 1] << 16) | (d [i + 2] << 8) | d [i + 3];
	}

	/// <summary>Accepts drawing calls and keeps the save/translate state; draws nothing.</summary>
	[Register ("android/graphics/Canvas", DoNotGenerateAcw = true)]
	public class Canvas : Java.Lang.Object
	{
		readonly System.Collections.Generic.Stack<Matrix> saved = new System.Collections.Generic.Stack<Matrix> ();
		Matrix matrix = new Matrix ();
		readonly Bitmap bitmap;

		public Canvas () { }
		public Canvas (Bitmap bitmap) { this.bitmap = bitmap; }
		protected Canvas (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int Width => bitmap?.Width ?? 0;
		public int Height => bitmap?.Height ?? 0;
		public int SaveCount => saved.Count + 1;
		public Matrix Matrix => new Matrix (matrix);
		/// <summary>
		/// Ignores the bitmap, unlike Android, which retargets the canvas; Width and Height keep
		/// the constructor's bitmap.
		/// </summary>
		public void SetBitmap (Bitmap b) { }
		public int Save () { saved.Push (new Matrix (matrix)); return saved.Count; }
		public int Save (SaveFlags flags) => Save ();
		public int SaveLayer (RectF bounds, Paint paint) => Save ();
		public int SaveLayer (float l, float t, float r, float b, Paint paint) => Save ();
		public int SaveLayerAlpha (RectF bounds, int alpha) => Save ();
		public void Restore () { if (saved.Count == 0) throw new Java.Lang.IllegalStateException ("Underflow in restore"); matrix = saved.Pop (); }
		public void RestoreToCount (int saveCount) { while (saved.Count >= saveCount && saved.Count > 0) matrix = saved.Pop (); }
		public void Translate (float dx, float dy) => matrix.PreTranslate (dx, dy);
		public void Scale (float sx, float sy) => matrix.PreScale (sx, sy);
		/// <summary>
		/// The pivot is ignored and the scale is applied about the origin. Android scales about
		/// (px, py); Rotate with a pivot below does the same here.
		/// </summary>
		public void Scale (float sx, float sy, float px, float py) => matrix.PreScale (sx, sy);
		public void Rotate (float degrees) => matrix.PreRotate (degrees);
		public void Rotate (float degrees, float px, float py) => matrix.PreRotate (degrees);
		/// <summary>
		/// Leaves the matrix unchanged, unlike Android, which pre-concatenates m.
		/// </summary>
		public void Concat (Matrix m) { }
		public void SetMatrix (Matrix m) => matrix = new Matrix (m);
		/// <summary>
		/// Always true and stores no clip, where Android returns whether the resulting clip is
		/// non-empty.
		/// </summary>
		public bool ClipRect (Rect rect) => true;
		public bool ClipRect (RectF rect) => true;
		public bool ClipRect (float left, float top, float right, float bottom) => true;
		public bool ClipRect (int left, int top, int right, int bottom) => true;
		public bool ClipPath (Path path) => true;
		public void DrawColor (Color color) { }
		public void DrawColor (Color color, PorterDuff.Mode mode) { }
		public void DrawARGB (int a, int r, int g, int b) { }
		public void DrawRGB (int r, int g, int b) { }
		public void DrawPaint (Paint paint) { }
		public void DrawRect (Rect r, Paint paint) { }
		public void DrawRect (RectF rect, Paint paint) { }
		public void DrawRect (float left, float top, float right, float bottom, Paint paint) { }
		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint) { }
		public void DrawRoundRect (float left, float top, float right, float bottom, float rx, float ry, Paint paint) { }
		public void DrawCircle (float cx, float cy, float radius, Paint paint) { }
		public void DrawOval (RectF oval, Paint paint) { }
		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
		public void DrawLine (float startX, float startY, float stopX, float stopY, Paint paint) { }
		public void DrawLines (float [] pts, Paint paint) { }
		public void DrawPoint (float x, float y, Paint paint) { }
		public void DrawPoints (float [] pts, Paint paint) { }
		public void DrawPath (Path path, Paint paint) { }
		public void DrawText (string text, float x, float y, Paint paint) { }
		public void DrawText (char [] text, int index, int count, float x, float y, Paint paint) { }
		public void DrawText (string text, int start, int end, float x, float y, Paint paint) { }
		public void DrawTextOnPath (string text, Path path, float hOffset, float vOffset, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Matrix matrix, Paint paint) { }

		[Flags]
		public enum SaveFlags
		{
			Matrix = 1,
			Clip = 2,
			All = 31,
		}
	}

	[Register ("android/graphics/Paint", DoNotGenerateAcw = true)]
	public class Paint : Java.Lang.Object
	{
		public Paint () { }
		/// <summary>
		/// Flags is kept apart from the AntiAlias, Dither and FilterBitmap properties. Flags set
		/// here leave AntiAlias false, while on Android those properties read and write flag bits.
		/// </summary>
		public Paint (PaintFlags flags) { Flags = flags; }
		/// <summary>
		/// Copies only colour, text size, stroke width and antialias. Android copies every setting,
		/// typeface, style and shader included.
		/// </summary>
		public Paint (Paint paint) { Color = paint.Color; TextSize = paint.TextSize; StrokeWidth = paint.StrokeWidth; AntiAlias = paint.AntiAlias; }
		protected Paint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Color Color { get; set; } = Color.Black;
		public int Alpha { get => Color.A; set { var c = Color; c.A = (byte) value; Color = c; } }
		public float TextSize { get; set; } = 12f;
		public float StrokeWidth { get; set; }
		public bool AntiAlias { get; set; }
		public bool FilterBitmap { get; set; }
		public bool Dither { get; set; }
		public bool FakeBoldText { get; set; }
		public PaintFlags Flags { get; set; }
		public Typeface Typeface { get; set; }
		public Typeface SetTypeface (Typeface t) { Typeface = t; return t; }
		public Style StrokeStyle { get; set; }
		public void SetStyle (Style style) => StrokeStyle = style;
		public Cap StrokeCap { get; set; }
		public Join StrokeJoin { get; set; }
		public Align TextAlign { get; set; }
		public Shader Shader { get; set; }
		public ColorFilter ColorFilter { get; set; }
		public PathEffect PathEffect { get; set; }
		public Xfermode Xfermode { get; set; }
		public Shader SetShader (Shader s) { Shader = s; return s; }
		public ColorFilter SetColorFilter (ColorFilter f) { ColorFilter = f; return f; }
		public PathEffect SetPathEffect (PathEffect e) { PathEffect = e; return e; }
		public Xfermode SetXfermode (Xfermode x) { Xfermode = x; return x; }
		public void SetARGB (int a, int r, int g, int b) => Color = Color.Argb (a, r, g, b);
		public void SetShadowLayer (float radius, float dx, float dy, Color shadowColor) { }
		public void ClearShadowLayer () { }

		/// <summary>Text width estimated at 0.55 em per character (no font engine here).</summary>
		public float MeasureText (string text) => (text?.Length ?? 0) * TextSize * 0.55f;
		public float MeasureText (string text, int start, int end) => (end - start) * TextSize * 0.55f;
		public float MeasureText (char [] text, int index, int count) => count * TextSize * 0.55f;
		public void GetTextBounds (string text, int start, int end, Rect bounds) => bounds.Set (0, (int) -TextSize, (int) MeasureText (text, start, end), 0);
		public void GetTextBounds (char [] text, int index, int count, Rect bounds) => bounds.Set (0, (int) -TextSize, (int) MeasureText (text, index, count), 0);
		public float Ascent () => -0.93f * TextSize;
		public float Descent () => 0.24f * TextSize;
		public FontMetrics GetFontMetrics () => new FontMetrics { Ascent = Ascent (), Descent = Descent (), Top = -1.06f * TextSize, Bottom = 0.27f * TextSize };
		public int BreakText (string text, bool measureForwards, float maxWidth, float [] measuredWidth)
		{
			int n = Math.Min (text.Length, (int) (maxWidth / (TextSize * 0.55f)));
			if (measuredWidth != null && measuredWidth.Length > 0)
				measuredWidth [0] = MeasureText (text, 0, n);
			return n;
		}

		[Register ("android/graphics/Paint$FontMetrics", DoNotGenerateAcw = true)]
		public class FontMetrics : Java.Lang.Object
		{
			public float Ascent { get; set; }
			public float Descent { get; set; }
			public float Top { get; set; }
			public float Bottom { get; set; }
			public float Leading { get; set; }
		}

		[Register ("android/graphics/Paint$Style", DoNotGenerateAcw = true)]
		public sealed class Style : Java.Lang.Object
		{
			Style () { }
			public static Style Fill { get; } = new Style ();
			public static Style Stroke { get; } = new Style ();
			public static Style FillAndStroke { get; } = new Style ();
		}

		[Register ("android/graphics/Paint$Cap", DoNotGenerateAcw = true)]
		public sealed class Cap : Java.Lang.Object
		{
			Cap () { }
			public static Cap Butt { get; } = new Cap ();
			public static Cap Round { get; } = new Cap ();
			public static Cap Square { get; } = new Cap ();
		}

		[Register ("android/graphics/Paint$Join", DoNotGenerateAcw = true)]
		public sealed class Join : Java.Lang.Object
		{
			Join () { }
			public static Join Miter { get; } = new Join ();
			public static Join Round { get; } = new Join ();
			public static Join Bevel { get; } = new Join ();
		}

		[Register ("android/graphics/Paint$Align", DoNotGenerateAcw = true)]
		public sealed class Align : Java.Lang.Object
		{
			Align () { }
			public static Align Left { get; } = new Align ();
			public static Align Center { get; } = new Align ();
			public static Align Right { get; } = new Align ();
		}
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
		FilterBitmap = 2,
		Dither = 4,
		UnderlineText = 8,
		StrikeThruText = 16,
		FakeBoldText = 32,
		LinearText = 64,
		SubpixelText = 128,
	}

	[Register ("android/graphics/Shader", DoNotGenerateAcw = true)]
	public class Shader : Java.Lang.Object
	{
		[Register ("android/graphics/Shader$TileMode", DoNotGenerateAcw = true)]
		public sealed class TileMode : Java.Lang.Object
		{
			TileMode () { }
			public static TileMode Clamp { get; } = new TileMode ();
			public static TileMode Repeat { get; } = new TileMode ();
			public static TileMode Mirror { get; } = new TileMode ();
		}
	}

	[Register ("android/graphics/LinearGradient", DoNotGenerateAcw = true)]
	public class LinearGradient : Shader
	{
		public LinearGradient (float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile) { }
		public LinearGradient (float x0, float y0, float x1, float y1, int [] colors, float [] positions, TileMode tile) { }
	}

	[Register ("android/graphics/BitmapShader", DoNotGenerateAcw = true)]
	public class BitmapShader : Shader
	{
		public BitmapShader (Bitmap bitmap, TileMode tileX, TileMode tileY) { }
	}

	[Register ("android/graphics/ColorFilter", DoNotGenerateAcw = true)]
	public class ColorFilter : Java.Lang.Object { }

	[Register ("android/graphics/PorterDuffColorFilter", DoNotGenerateAcw = true)]
	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter (Color color, PorterDuff.Mode mode) { }
	}

	[Register ("android/graphics/ColorMatrixColorFilter", DoNotGenerateAcw = true)]
	public class ColorMatrixColorFilter : ColorFilter
	{
		public ColorMatrixColorFilter (float [] array) { }
		public ColorMatrixColorFilter (ColorMatrix matrix) { }
	}

	[Register ("android/graphics/ColorMatrix", DoNotGenerateAcw = true)]
	public class ColorMatrix : Java.Lang.Object
	{
		public ColorMatrix () { }
		public void SetSaturation (float sat) { }
	}

	[Register ("android/graphics/PathEffect", DoNotGenerateAcw = true)]
	public class PathEffect : Java.Lang.Object { }

	[Register ("android/graphics/DashPathEffect", DoNotGenerateAcw = true)]
	public class DashPathEffect : PathEffect
	{
		public DashPathEffect (float [] intervals, float phase) { }
	}

	[Register ("android/graphics/Xfermode", DoNotGenerateAcw = true)]
	public class Xfermode : Java.Lang.Object { }

	[Register ("android/graphics/PorterDuffXfermode", DoNotGenerateAcw = true)]
	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode (PorterDuff.Mode mode) { }
	}

	[Register ("android/graphics/PorterDuff", DoNotGenerateAcw = true)]
	public class PorterDuff : Java.Lang.Object
	{
		[Register ("android/graphics/PorterDuff$Mode", DoNotGenerateAcw = true)]
		public sealed class Mode : Java.Lang.Object
		{
			readonly string name;
			Mode (string name) { this.name = name; }
			public static Mode Clear { get; } = new Mode ("CLEAR");
			public static Mode Src { get; } = new Mode ("SRC");
			public static Mode Dst { get; } = new Mode ("DST");
			public static Mode SrcOver { get; } = new Mode ("SRC_OVER");
			public static Mode DstOver { get; } = new Mode ("DST_OVER");
			public static Mode SrcIn { get; } = new Mode ("SRC_IN");
			public static Mode DstIn { get; } = new Mode ("DST_IN");
			public static Mode SrcOut { get; } = new Mode ("SRC_OUT");
			public static Mode DstOut { get; } = new Mode ("DST_OUT");
			public static Mode SrcAtop { get; } = new Mode ("SRC_ATOP");
			public static Mode DstAtop { get; } = new Mode ("DST_ATOP");
			public static Mode Xor { get; } = new Mode ("XOR");
			public static Mode Multiply { get; } = new Mode ("MULTIPLY");
			public static Mode Screen { get; } = new Mode ("SCREEN");
			public static Mode Add { get; } = new Mode ("ADD");
			public static Mode Overlay { get; } = new Mode ("OVERLAY");
			public override string ToString () => name;
		}
	}

	/// <summary>A 3x3 affine transform (the mapping functions work; used for rotating and scaling points).</summary>
	[Register ("android/graphics/Matrix", DoNotGenerateAcw = true)]
	public class Matrix : Java.Lang.Object
	{
		float [] v = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

		public Matrix () { }
		public Matrix (Matrix src) { if (src != null) v = (float []) src.v.Clone (); }

		public bool IsIdentity => v.SequenceEqual (new float [] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });
		internal bool SwapsAxes => Math.Abs (v [0]) < 1e-6 && Math.Abs (v [4]) < 1e-6;
		public void Reset () => v = new float [] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
		public void Set (Matrix src) => v = (float []) src.v.Clone ();
		public void GetValues (float [] values) => Array.Copy (v, values, 9);
		public void SetValues (float [] values) => Array.Copy (values, v, 9);

		static float [] Mul (float [] a, float [] b)
		{
			var r = new float [9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r [i * 3 + j] = a [i * 3] * b [j] + a [i * 3 + 1] * b [3 + j] + a [i * 3 + 2] * b [6 + j];
			return r;
		}

		static float [] T (float dx, float dy) => new float [] { 1, 0, dx, 0, 1, dy, 0, 0, 1 };
		static float [] S (float sx, float sy) => new float [] { sx, 0, 0, 0, sy, 0, 0, 0, 1 };
		static float [] R (float deg)
		{
			double a = deg * Math.PI / 180;
			float c = (float) Math.Round (Math.Cos (a), 7), s = (float) Math.Round (Math.Sin (a), 7);
			return new float [] { c, -s, 0, s, c, 0, 0, 0, 1 };
		}
		static float [] About (float [] m, float px, float py) => Mul (Mul (T (px, py), m), T (-px, -py));

		public void SetTranslate (float dx, float dy) => v = T (dx, dy);
		public void SetScale (float sx, float sy) => v = S (sx, sy);
		public void SetScale (float sx, float sy, float px, float py) => v = About (S (sx, sy), px, py);
		public void SetRotate (float degrees) => v = R (degrees);
		public void SetRotate (float degrees, float px, float py) => v = About (R (degrees), px, py);
		public bool PreTranslate (float dx, float dy) { v = Mul (v, T (dx, dy)); return true; }
		public bool PreScale (float sx, float sy) { v = Mul (v, S (sx, sy)); return true; }
		public bool PreScale (float sx, float sy, float px, float py) { v = Mul (v, About (S (sx, sy), px, py)); return true; }
		public bool PreRotate (float degrees) { v = Mul (v, R (degrees)); return true; }
		public bool PreRotate (float degrees, float px, float py) { v = Mul (v, About (R (degrees), px, py)); return true; }
		public bool PreConcat (Matrix other) { v = Mul (v, other.v); return true; }
		public bool PostTranslate (float dx, float dy) { v = Mul (T (dx, dy), v); return true; }
		public bool PostScale (float sx, float sy) { v = Mul (S (sx, sy), v); return true; }
		public bool PostScale (float sx, float sy, float px, float py) { v = Mul (About (S (sx, sy), px, py), v); return true; }
		public bool PostRotate (float degrees) { v = Mul (R (degrees), v); return true; }
		public bool PostRotate (float degrees, float px, float py) { v = Mul (About (R (degrees), px, py), v); return true; }
		public bool PostConcat (Matrix other) { v = Mul (other.v, v); return true; }

		public bool Invert (Matrix inverse)
		{
			float det = v [0] * v [4] - v [1] * v [3];
			if (Math.Abs (det) < 1e-12)
				return false;
			float a = v [4] / det, b = -v [1] / det, d = -v [3] / det, e = v [0] / det;
			inverse.v = new float [] { a, b, -(a * v [2] + b * v [5]), d, e, -(d * v [2] + e * v [5]), 0, 0, 1 };
			return true;
		}

		public void MapPoints (float [] pts) => MapPoints (pts, pts);
		public void MapPoints (float [] dst, float [] src)
		{
			for (int i = 0; i + 1 < src.Length; i += 2) {
				float x = src [i], y = src [i + 1];
				dst [i] = v [0] * x + v [1] * y + v [2];
				dst [i + 1] = v [3] * x + v [4] * y + v [5];
			}
		}

		public bool MapRect (RectF rect)
		{
			var p = new [] { rect.Left, rect.Top, rect.Right, rect.Top, rect.Left, rect.Bottom, rect.Right, rect.Bottom };
			MapPoints (p);
			rect.Set (Math.Min (Math.Min (p [0], p [2]), Math.Min (p [4], p [6])), Math.Min (Math.Min (p [1], p [3]), Math.Min (p [5], p [7])),
				Math.Max (Math.Max (p [0], p [2]), Math.Max (p [4], p [6])), Math.Max (Math.Max (p [1], p [3]), Math.Max (p [5], p [7])));
			return true;
		}

		public const int MscaleX = 0, MskewX = 1, MtransX = 2, MskewY = 3, MscaleY = 4, MtransY = 5;
	}

	[Register ("android/graphics/Path", DoNotGenerateAcw = true)]
	public class Path : Java.Lang.Object
	{
		public Path () { }
		/// <summary>
		/// Ignores src and starts empty, unlike Android, which copies its contours.
		/// </summary>
		public Path (Path src) { }
		public bool IsEmpty { get; private set; } = true;
		public void Reset () => IsEmpty = true;
		public void Rewind () => IsEmpty = true;
		public void Close () { }
		public void MoveTo (float x, float y) => IsEmpty = false;
		public void LineTo (float x, float y) => IsEmpty = false;
		public void QuadTo (float x1, float y1, float x2, float y2) => IsEmpty = false;
		public void CubicTo (float x1, float y1, float x2, float y2, float x3, float y3) => IsEmpty = false;
		public void AddRect (RectF rect, Direction dir) => IsEmpty = false;
		public void AddRoundRect (RectF rect, float rx, float ry, Direction dir) => IsEmpty = false;
		public void AddCircle (float x, float y, float radius, Direction dir) => IsEmpty = false;
		public void AddPath (Path src) => IsEmpty &= src.IsEmpty;
		public void Transform (Matrix matrix) { }
		public void Offset (float dx, float dy) { }
		public FillType FillTypeValue { get; set; }

		[Register ("android/graphics/Path$Direction", DoNotGenerateAcw = true)]
		public sealed class Direction : Java.Lang.Object
		{
			Direction () { }
			public static Direction Cw { get; } = new Direction ();
			public static Direction Ccw { get; } = new Direction ();
		}

		[Register ("android/graphics/Path$FillType", DoNotGenerateAcw = true)]
		public sealed class FillType : Java.Lang.Object
		{
			FillType () { }
			public static FillType Winding { get; } = new FillType ();
			public static FillType EvenOdd { get; } = new FillType ();
		}
	}

	[Register ("android/graphics/Rect", DoNotGenerateAcw = true)]
	public sealed class Rect : Java.Lang.Object
	{
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Set (left, top, right, bottom); }
		public Rect (Rect r) { Set (r.Left, r.Top, r.Right, r.Bottom); }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
		public int CenterX () => (Left + Right) / 2;
		public int CenterY () => (Top + Bottom) / 2;
		public float ExactCenterX () => (Left + Right) / 2f;
		public float ExactCenterY () => (Top + Bottom) / 2f;
		public bool IsEmpty => Left >= Right || Top >= Bottom;
		public void Set (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public void Set (Rect src) => Set (src.Left, src.Top, src.Right, src.Bottom);
		public void SetEmpty () => Set (0, 0, 0, 0);
		public void Offset (int dx, int dy) => Set (Left + dx, Top + dy, Right + dx, Bottom + dy);
		public void OffsetTo (int newLeft, int newTop) => Set (newLeft, newTop, newLeft + Width (), newTop + Height ());
		public void Inset (int dx, int dy) => Set (Left + dx, Top + dy, Right - dx, Bottom - dy);
		public bool Contains (int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
		/// <summary>
		/// Checks r for emptiness rather than this rectangle. Android instead returns false when
		/// this rectangle is empty.
		/// </summary>
		public bool Contains (Rect r) => !r.IsEmpty && Left <= r.Left && Top <= r.Top && Right >= r.Right && Bottom >= r.Bottom;
		public bool Intersect (Rect r) => Intersect (r.Left, r.Top, r.Right, r.Bottom);
		public bool Intersect (int left, int top, int right, int bottom)
		{
			if (Left < right && left < Right && Top < bottom && top < Bottom) {
				Set (Math.Max (Left, left), Math.Max (Top, top), Math.Min (Right, right), Math.Min (Bottom, bottom));
				return true;
			}
			return false;
		}
		public static bool Intersects (Rect a, Rect b) => a.Left < b.Right && b.Left < a.Right && a.Top < b.Bottom && b.Top < a.Bottom;
		public void Union (Rect r) { if (r.IsEmpty) return; if (IsEmpty) Set (r); else Set (Math.Min (Left, r.Left), Math.Min (Top, r.Top), Math.Max (Right, r.Right), Math.Max (Bottom, r.Bottom)); }
		public override string ToString () => $"Rect({Left}, {Top} - {Right}, {Bottom})";
		public override bool Equals (object obj) => obj is Rect r && r.Left == Left && r.Top == Top && r.Right == Right && r.Bottom == Bottom;
		public override int GetHashCode () => HashCode.Combine (Left, Top, Right, Bottom);
	}

	[Register ("android/graphics/RectF", DoNotGenerateAcw = true)]
	public class RectF : Java.Lang.Object
	{
		public RectF () { }
		public RectF (float left, float top, float right, float bottom) { Set (left, top, right, bottom); }
		public RectF (RectF r) { Set (r.Left, r.Top, r.Right, r.Bottom); }
		public RectF (Rect r) { Set (r.Left, r.Top, r.Right, r.Bottom); }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width () => Right - Left;
		public float Height () => Bottom - Top;
		public float CenterX () => (Left + Right) / 2;
		public float CenterY () => (Top + Bottom) / 2;
		public bool IsEmpty => Left >= Right || Top >= Bottom;
		public void Set (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public void Set (RectF src) => Set (src.Left, src.Top, src.Right, src.Bottom);
		public void Set (Rect src) => Set (src.Left, src.Top, src.Right, src.Bottom);
		public void SetEmpty () => Set (0, 0, 0, 0);
		public void Offset (float dx, float dy) => Set (Left + dx, Top + dy, Right + dx, Bottom + dy);
		public void OffsetTo (float newLeft, float newTop) => Set (newLeft, newTop, newLeft + Width (), newTop + Height ());
		public void Inset (float dx, float dy) => Set (Left + dx, Top + dy, Right - dx, Bottom - dy);
		public bool Contains (float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
		public bool Contains (RectF r) => !r.IsEmpty && Left <= r.Left && Top <= r.Top && Right >= r.Right && Bottom >= r.Bottom;
		public bool Intersect (RectF r)
		{
			if (Left < r.Right && r.Left < Right && Top < r.Bottom && r.Top < Bottom) {
				Set (Math.Max (Left, r.Left), Math.Max (Top, r.Top), Math.Min (Right, r.Right), Math.Min (Bottom, r.Bottom));
				return true;
			}
			return false;
		}
		public static bool Intersects (RectF a, RectF b) => a.Left < b.Right && b.Left < a.Right && a.Top < b.Bottom && b.Top < a.Bottom;
		/// <summary>
		/// An empty r is merged anyway, where Android ignores an empty argument. For example,
		/// (0,0,10,10) with an empty (20,20,20,20) grows to (0,0,20,20) here.
		/// </summary>
		public void Union (RectF r) { if (IsEmpty) Set (r); else Set (Math.Min (Left, r.Left), Math.Min (Top, r.Top), Math.Max (Right, r.Right), Math.Max (Bottom, r.Bottom)); }
		public void Union (float x, float y) { Left = Math.Min (Left, x); Top = Math.Min (Top, y); Right = Math.Max (Right, x); Bottom = Math.Max (Bottom, y); }
		public void Round (Rect dst) => dst.Set ((int) Math.Round (Left), (int) Math.Round (Top), (int) Math.Round (Right), (int) Math.Round (Bottom));
		public void Sort () { if (Left > Right) (Left, Right) = (Right, Left); if (Top > Bottom) (Top, Bottom) = (Bottom, Top); }
		public override string ToString () => $"RectF({Left}, {Top}, {Right}, {Bottom})";
	}

	[Register ("android/graphics/Point", DoNotGenerateAcw = true)]
	public class Point : Java.Lang.Object
	{
		public Point () { }
		public Point (int x, int y) { X = x; Y = y; }
		public Point (Point src) { X = src.X; Y = src.Y; }
		public int X { get; set; }
		public int Y { get; set; }
		public void Set (int x, int y) { X = x; Y = y; }
		public void Offset (int dx, int dy) { X += dx; Y += dy; }
		public override string ToString () => $"Point({X}, {Y})";
		public override bool Equals (object obj) => obj is Point p && p.X == X && p.Y == Y;
		public override int GetHashCode () => HashCode.Combine (X, Y);
	}

	[Register ("android/graphics/PointF", DoNotGenerateAcw = true)]
	public class PointF : Java.Lang.Object
	{
		public PointF () { }
		public PointF (float x, float y) { X = x; Y = y; }
		public PointF (Point p) { X = p.X; Y = p.Y; }
		public PointF (PointF p) { X = p.X; Y = p.Y; }
		public float X { get; set; }
		public float Y { get; set; }
		public void Set (float x, float y) { X = x; Y = y; }
		public void Set (PointF p) { X = p.X; Y = p.Y; }
		public void Offset (float dx, float dy) { X += dx; Y += dy; }
		public void Negate () { X = -X; Y = -Y; }
		public float Length () => (float) Math.Sqrt (X * X + Y * Y);
		public static float Length (float x, float y) => (float) Math.Sqrt (x * x + y * y);
		public bool Equals (float x, float y) => X == x && Y == y;
		public override string ToString () => $"PointF({X}, {Y})";
		public override bool Equals (object obj) => obj is PointF p && p.X == X && p.Y == Y;
		public override int GetHashCode () => HashCode.Combine (X, Y);
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
	}

	[Register ("android/graphics/Typeface", DoNotGenerateAcw = true)]
	public class Typeface : Java.Lang.Object
	{
		Typeface (string family, TypefaceStyle style) { Family = family; Style = style; }
		public string Family { get; }
		public TypefaceStyle Style { get; }
		public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
		public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;
		public static Typeface Default { get; } = new Typeface ("sans-serif", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface ("sans-serif", TypefaceStyle.Bold);
		public static Typeface SansSerif { get; } = new Typeface ("sans-serif", TypefaceStyle.Normal);
		public static Typeface Serif { get; } = new Typeface ("serif", TypefaceStyle.Normal);
		public static Typeface Monospace { get; } = new Typeface ("monospace", TypefaceStyle.Normal);
		public static Typeface Create (string familyName, TypefaceStyle style) => new Typeface (familyName, style);
		public static Typeface Create (Typeface family, TypefaceStyle style) => new Typeface (family?.Family ?? "sans-serif", style);
		public static Typeface DefaultFromStyle (TypefaceStyle style) => new Typeface ("sans-serif", style);

		/// <summary>A font file of the app's Assets/ (it must be there, as on Android).</summary>
		public static Typeface CreateFromAsset (AssetManager mgr, string path)
		{
			using (var s = AndroidStandIn.AppResources.OpenAsset (path))
				if (s == null)
					throw new Java.Lang.RuntimeException ("Font asset not found " + path);
			return new Typeface (path, TypefaceStyle.Normal);
		}

		public static Typeface CreateFromFile (string path)
		{
			if (!File.Exists (path))
				throw new Java.Lang.RuntimeException ("Font not found " + path);
			return new Typeface (path, TypefaceStyle.Normal);
		}
	}
}

namespace Android.Graphics.Drawables
{
	[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract class Drawable : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			void InvalidateDrawable (Drawable who);
			void ScheduleDrawable (Drawable who, Java.Lang.IRunnable what, long when);
			void UnscheduleDrawable (Drawable who, Java.Lang.IRunnable what);
		}

		protected Drawable () { }
		protected Drawable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The resource this drawable was loaded from (0 when made in code).</summary>
		public int ResourceId { get; internal set; }
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		public virtual int MinimumWidth => Math.Max (0, IntrinsicWidth);
		public virtual int MinimumHeight => Math.Max (0, IntrinsicHeight);
		public virtual int Alpha { get; set; } = 255;
		public virtual int Opacity => -3;
		public Rect Bounds { get; set; } = new Rect ();
		public ICallback Callback { get; set; }
		public bool IsVisible { get; private set; } = true;
		public int Level { get; private set; }
		public virtual void SetBounds (int left, int top, int right, int bottom) => Bounds = new Rect (left, top, right, bottom);
		public void CopyBounds (Rect bounds) => bounds.Set (Bounds);
		public virtual void Draw (Canvas canvas) { }
		public virtual void SetColorFilter (ColorFilter colorFilter) { }
		public virtual void SetColorFilter (Color color, PorterDuff.Mode mode) { }
		public virtual void ClearColorFilter () { }
		public virtual void SetTint (int tintColor) { }
		public virtual void SetTintList (Android.Content.Res.ColorStateList tint) { }
		public virtual void SetTintMode (PorterDuff.Mode tintMode) { }
		public virtual bool SetState (int [] stateSet) => false;
		/// <summary>
		/// Always true, where Android returns false unless the level changes and the drawable
		/// reacts to it.
		/// </summary>
		public virtual bool SetLevel (int level) { Level = level; return true; }
		public virtual bool SetVisible (bool visible, bool restart) { bool changed = IsVisible != visible; IsVisible = visible; return changed; }
		public virtual Drawable Mutate () => this;
		public virtual void InvalidateSelf () { }
		/// <summary>
		/// NewDrawable gives back this same instance. Android returns a new drawable that shares
		/// the state.
		/// </summary>
		public ConstantState GetConstantState () => new ConstantStateImpl (this);

		public abstract class ConstantState : Java.Lang.Object
		{
			public abstract Drawable NewDrawable ();
		}

		sealed class ConstantStateImpl : ConstantState
		{
			readonly Drawable d;
			public ConstantStateImpl (Drawable d) { this.d = d; }
			public override Drawable NewDrawable () => d;
		}
	}

	[Register ("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable (Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
		public Shader.TileMode TileModeX { get; set; }
		public Shader.TileMode TileModeY { get; set; }
	}

	[Register ("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
	public class ColorDrawable : Drawable
	{
		public ColorDrawable () { }
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
		public override string ToString () => "ColorDrawable(#" + Color.ToArgb ().ToString ("x8") + ")";
	}

	[Register ("android/graphics/drawable/GradientDrawable", DoNotGenerateAcw = true)]
	public class GradientDrawable : Drawable
	{
		public GradientDrawable () { }
		public GradientDrawable (Orientation orientation, int [] colors) { }
		public void SetColor (Color argb) => Color = argb;
		public void SetColor (int argb) => Color = new Color (argb);
		/// <summary>
		/// Ignored, unlike Android, which takes the list's colours; Color keeps its last value.
		/// </summary>
		public void SetColor (Android.Content.Res.ColorStateList colorStateList) { }
		public Color Color { get; private set; }
		public void SetCornerRadius (float radius) { }
		public void SetCornerRadii (float [] radii) { }
		public void SetStroke (int width, Color color) { }
		public void SetStroke (int width, int color) { }
		public void SetShape (ShapeType shape) { }
		public void SetSize (int width, int height) { }

		[Register ("android/graphics/drawable/GradientDrawable$Orientation", DoNotGenerateAcw = true)]
		public sealed class Orientation : Java.Lang.Object
		{
			Orientation () { }
			public static Orientation TopBottom { get; } = new Orientation ();
			public static Orientation LeftRight { get; } = new Orientation ();
		}
	}

	public enum ShapeType
	{
		Rectangle = 0,
		Oval = 1,
		Line = 2,
		Ring = 3,
	}

	[Register ("android/graphics/drawable/LayerDrawable", DoNotGenerateAcw = true)]
	public class LayerDrawable : Drawable
	{
		readonly Drawable [] layers;
		public LayerDrawable (Drawable [] layers) { this.layers = layers; }
		public int NumberOfLayers => layers.Length;
		public Drawable GetDrawable (int index) => layers [index];
		/// <summary>
		/// Always null, unlike Android, which searches the layers by id.
		/// </summary>
		public Drawable FindDrawableByLayerId (int id) => null;
	}

	[Register ("android/graphics/drawable/StateListDrawable", DoNotGenerateAcw = true)]
	public class StateListDrawable : Drawable
	{
		/// <summary>
		/// Stores nothing, so the state is never matched as on Android.
		/// </summary>
		public void AddState (int [] stateSet, Drawable drawable) { }
	}

	[Register ("android/graphics/drawable/AnimationDrawable", DoNotGenerateAcw = true)]
	public class AnimationDrawable : Drawable
	{
		public bool IsRunning { get; private set; }
		public void Start () => IsRunning = true;
		public void Stop () => IsRunning = false;
		public bool OneShot { get; set; }
	}

	[Register ("android/graphics/drawable/ClipDrawable", DoNotGenerateAcw = true)]
	public class ClipDrawable : Drawable
	{
	}
}

namespace Android.Graphics.Pdf
{
}

namespace Java.Nio
{
	[Register ("java/nio/Buffer", DoNotGenerateAcw = true)]
	public abstract class Buffer : Java.Lang.Object
	{
	}

	[Register ("java/nio/ByteBuffer", DoNotGenerateAcw = true)]
	public abstract class ByteBuffer : Buffer
	{
		public static ByteBuffer Allocate (int capacity) => new ByteBufferImpl (new byte [capacity]);
		public static ByteBuffer AllocateDirect (int capacity) => Allocate (capacity);
		public static ByteBuffer Wrap (byte [] array) => new ByteBufferImpl (array);
		public abstract byte [] ToArray ();
	}

	sealed class ByteBufferImpl : ByteBuffer
	{
		readonly byte [] data;
		public ByteBufferImpl (byte [] data) { this.data = data; }
		public override byte [] ToArray () => data;
	}
}
