/*
 * Image operations on Android bitmaps: downscaling encoded images, padding or cropping them to
 * squares, building a JPEG from raw 32-bit pixel data, adding a red info bar with app name and
 * timestamp for export, and reading or writing GPS coordinates in EXIF headers. Most methods
 * decode bytes with BitmapFactory, draw on a Canvas, and encode at quality 70, recycling the
 * native bitmaps before they return the bytes. The square helpers differ only in edge length: the
 * border variant uses the larger side and pads with white, while the cutout variant uses the
 * smaller side and clips the overflow. All methods take encoded image bytes except CreateJpgImage,
 * which takes raw pixels.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Media;
using Android.Text;
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class BitmapUtility : IBitmapUtility
	{
		private static ILogger Logger = LogManager.GetLogger(typeof(BitmapUtility));

		/// <summary>
		/// Shared encode quality; for PNG output Android ignores it because PNG is lossless.
		/// </summary>
		private const int BitmapCompressQuality = 70;

		/// <summary>
		/// Pixel height of the bar added below the photo in export images; the text is centred
		/// vertically inside it.
		/// </summary>
		private const int JpgExportInfoBarHeight = 100;

		private const int JpgExportTextInnerStep = 50;
		private const int JpgExportTextSize = 36;

		/// <summary>
		/// Two decode passes: the first reads only the dimensions, and the second decodes a
		/// power-of-two subsample that is then scaled to the exact size given by
		/// BitmapHelper.GetScaledSize.
		/// </summary>
		public byte[] ScaleBitmapData(byte[] data, int width, int height)
		{
			BitmapFactory.Options options = new BitmapFactory.Options();
			options.InJustDecodeBounds = true;
			Logger.Info($"--Thumbnail--   width={width}, height={height}");
			// With InJustDecodeBounds set, the decode only fills OutWidth and OutHeight and
			// returns no bitmap, hence the null-conditional Recycle.
			using (var tmpBitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length, options))
			{
				tmpBitmap?.Recycle();
				// An image that already fits inside width by height is returned as the same byte
				// array, without being re-encoded.
				if (options.OutWidth <= width && options.OutHeight <= height)
				{
					return data;	//photo is already smaller
				}
			}

			// Subsampling during decode keeps the full-size image out of memory; the exact scale
			// happens in CreateScaledBitmap below.
			options.InSampleSize = CalculateSampleSize(options, width, height);
			options.InJustDecodeBounds = false;
			options.InPurgeable = true;
			BitmapSize scaledSize = BitmapHelper.GetScaledSize(new BitmapSize(width, height), new BitmapSize(options.OutWidth, options.OutHeight));
			using (var src = BitmapFactory.DecodeByteArray(data, 0, data.Length, options))
			{
				using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(src, scaledSize.Width, scaledSize.Height, false))
				{
					Logger.Info($"--Thumbnail--   resized width={resizedBitmap.Width}, height={resizedBitmap.Height}");
					var stream = new MemoryStream();
					// PNG keeps transparency, which JPEG cannot store, so only images without
					// alpha are encoded as JPEG.
					if (src.HasAlpha)
						resizedBitmap.Compress(Bitmap.CompressFormat.Png, BitmapCompressQuality, stream);
					else
						resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, BitmapCompressQuality, stream);

					resizedBitmap.Recycle();
					src.Recycle();
					return stream.ToArray();
				}
			}
		}

		/// <summary>
		/// Pads to a square at full size and then downscales, so the image is encoded twice.
		/// </summary>
		public byte[] CreateSquaredImageWithBorder(byte[] data, int size)
		{
			var squaredImageData = CreateSquaredImageWithBorder(data);

			return ScaleBitmapData(squaredImageData, size, size);
		}

		public byte[] CreateSquaredImageWithBorder(byte[] data)
		{
			using (Bitmap src = ConstructBitmap(data))
			{
				// Example: a 400x300 image gives a 400 square, with the image drawn at (0, 50) and
				// 50-pixel white bands above and below.
				int size = System.Math.Max(src.Width, src.Height);
				return CreateSquaredImage(size, src);
			}
		}

		public byte[] CutoutSquaredImage(byte[] data, int size)
		{
			// Scaling happens before cropping, so the square edge is the smaller side of the
			// scaled image.
			var scaled = ScaleBitmapData(data, size, size);
			return CutoutSquaredImage(scaled);
		}

		public byte[] CutoutSquaredImage(byte[] data)
		{
			using (Bitmap src = ConstructBitmap(data))
			{
				// Example: a 400x300 image gives a 300 square, with the image drawn at (-50, 0) so
				// that 50 pixels are clipped on each side.
				int size = System.Math.Min(src.Width, src.Height);
				return CreateSquaredImage(size, src);
			}
		}

		/// <summary>
		/// Also recycles the passed bitmap through CreateSquaredImage, so the caller can't use it
		/// afterwards.
		/// </summary>
		public static byte[] CutoutSquaredImage(Bitmap src)
		{
			int size = System.Math.Min(src.Width, src.Height);

			return CreateSquaredImage(size, src);
		}

		public static byte[] GetImageData(Bitmap src)
		{
			using (var stream = new MemoryStream())
			{
				src.Compress(Bitmap.CompressFormat.Jpeg, BitmapCompressQuality, stream);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// The offsets centre the source: they are positive when the square is larger, which leaves
		/// a white border, and negative when it is smaller, which crops equally on both sides.
		/// </summary>
		public static byte[] CreateSquaredImage(int size, Bitmap srcBitmap)
		{
			using (var bitmap = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888))
			{
				var canvas = new Canvas(bitmap);
				canvas.DrawColor(Color.White);
				canvas.DrawBitmap(srcBitmap, (size - srcBitmap.Width) / 2f, (size - srcBitmap.Height) / 2f, null);
				using (var stream = new MemoryStream())
				{
					bitmap.Compress(Bitmap.CompressFormat.Jpeg, BitmapCompressQuality, stream);

					bitmap.Recycle();
					// The source bitmap is recycled here too, so every caller hands over ownership
					// of srcBitmap.
					srcBitmap.Recycle();

					return stream.ToArray();
				}
			}
		}

		public void CalculateBitmapSize(byte[] data, out int width, out int height)
		{
			BitmapFactory.Options options = new BitmapFactory.Options();
			options.InJustDecodeBounds = true;
			// Only the bounds are decoded; for bytes BitmapFactory can't decode, the outputs keep
			// the Options defaults.
			BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
			width = options.OutWidth;
			height = options.OutHeight;
		}

		/// <summary>
		/// Doubles the sample size while both halved sides divided by it still exceed the target;
		/// example with a 4000x3000 image and a 500x500 target: halves are 2000 and 1500, giving 1,
		/// then 2, then 4, and the loop stops at 4 because 500 is not greater than 500, so the
		/// decode is 1000x750.
		/// </summary>
		private static int CalculateSampleSize(BitmapFactory.Options options, int width, int height)
		{
			int originalHeight = options.OutHeight;
			int originalWidth = options.OutWidth;
			int inSampleSize = 1;
			if (originalHeight > height || originalWidth > width)
			{
				int halfHeight = originalHeight / 2;
				int halfWidth = originalWidth / 2;
				while ((halfHeight / inSampleSize) > width && (halfWidth / inSampleSize) > height)
				{
					inSampleSize *= 2;
				}
			}

			return inSampleSize;
		}

		/// <summary>
		/// A full-resolution decode with default options; the caller owns and disposes the result.
		/// </summary>
		private static Bitmap ConstructBitmap(byte[] data)
		{
			var options = new BitmapFactory.Options();
			var src = BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
			return src;
		}

		public byte[] CreateJpgImage(int width, int height, byte[] data)
		{
			return CreateJpgImage(width, height, data, BitmapCompressQuality);
		}

		/// <summary>
		/// data must hold width times height pixels of 4 bytes each; CreateBitmap reads each int as
		/// one ARGB colour.
		/// </summary>
		public byte[] CreateJpgImage(int width, int height, byte[] data, int quality)
		{
			byte[] resultArray = null;
			int[] colors = GetColors(data);
			using (Bitmap bitmap = Bitmap.CreateBitmap(colors, width, height, Bitmap.Config.Argb8888))
			{
				using (var stream = new MemoryStream())
				{
					bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
					stream.Position = 0;

					using (var reader = new BinaryReader(stream))
					{
						resultArray = reader.ReadBytes((int)stream.Length);
					}
				}
				bitmap.Recycle();
			}

			//workaround to handle this issue: https://github.com/xamarin/monodroid/issues/620
			//it's not clear why it's needed but without calling GC, the array doesn't have the correct content
			System.GC.Collect();
			return resultArray;
		}

		public byte[] CreatePngImage(int width, int height, byte[] data)
		{
			throw new NotImplementedException();
		}

		public byte[] CreatePngImage(int width, int height, byte[] data, int quality)
		{
			throw new NotImplementedException();
		}

		private int[] GetColors(byte[] data)
		{
			// Every 4 bytes become one int in the platform's byte order via BitConverter; trailing
			// bytes are dropped, so 10 bytes give 2 ints.
			var result = new int[data.Length / 4];
			var buffer = new byte[4];
			int index = 0;
			for (int resultIndex = 0; resultIndex < result.Length; resultIndex++)
			{
				buffer[0] = data[index++];
				buffer[1] = data[index++];
				buffer[2] = data[index++];
				buffer[3] = data[index++];
				result[resultIndex] = System.BitConverter.ToInt32(buffer, 0);
			}

			return result;
		}

		public byte[] CreateJpgExportData(byte[] data, AppName appName, string dateTime, out int outWidth, out int outHeight)
		{
			using (Bitmap srcImage = ConstructBitmap(data))
			{
				// The destination is 100 pixels taller than the photo; for example, 1920x1080
				// becomes 1920x1180, and these are the sizes reported through the out parameters.
				using (Bitmap destImage = Bitmap.CreateBitmap(srcImage.Width, srcImage.Height + JpgExportInfoBarHeight, Bitmap.Config.Argb8888))
				{
					var canvas = new Canvas(destImage);
					canvas.DrawColor(Color.White);
					// The photo sits at the top, so the area below it is first white and is then
					// painted red by DrawInfoRect.
					canvas.DrawBitmap(srcImage, 0, 0, null);

					DrawInfoRect(canvas, srcImage.Width, srcImage.Height, JpgExportInfoBarHeight);

					DrawAppName(canvas, appName, srcImage.Height, JpgExportInfoBarHeight, JpgExportTextSize, JpgExportTextInnerStep);

					DrawDateTime(canvas, dateTime, srcImage.Width, srcImage.Height, JpgExportInfoBarHeight, JpgExportTextSize, JpgExportTextInnerStep);

					outWidth = destImage.Width;
					outHeight = destImage.Height;

					using (var stream = new MemoryStream())
					{
						destImage.Compress(Bitmap.CompressFormat.Jpeg, BitmapCompressQuality, stream);

						destImage.Recycle();
						srcImage.Recycle();

						return stream.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// Writes nothing when the location is null or either coordinate is NaN; otherwise it
		/// stores DMS values and hemisphere references and rewrites the file with SaveAttributes.
		/// </summary>
		public void SaveLocationInExifHeader(string filePath, LocationDataDto location)
		{
			if (location == null || IsEmpty(location))
				return;

			double latitude = location.Latitude;
			double longitude = location.Longitude;

			if (double.IsNaN(latitude) || double.IsNaN(longitude))
				return;

			var imageSrc = new ExifInterface(filePath);
			if (imageSrc != null)
			{
				imageSrc.SetAttribute(ExifInterface.TagGpsLatitude, GpsConverter.ConvertToDms(latitude));
				imageSrc.SetAttribute(ExifInterface.TagGpsLatitudeRef, GpsConverter.LatitudeRef(latitude));
				imageSrc.SetAttribute(ExifInterface.TagGpsLongitude, GpsConverter.ConvertToDms(longitude));
				imageSrc.SetAttribute(ExifInterface.TagGpsLongitudeRef, GpsConverter.LongitudeRef(longitude));
				imageSrc.SaveAttributes();
			}
		}

		public double[] GetLocationFromExifHeader(string imagePath)
		{
			// A null or empty path returns null, whereas the other overloads always return an
			// array.
			if (string.IsNullOrEmpty(imagePath))
				return null;

			var exif = new ExifInterface(imagePath);
			return GetLocationFromExifHeader(exif);
		}

		public double[] GetLocationFromExifHeader(Stream imageStream)
		{
			var exif = new ExifInterface(imageStream);
			return GetLocationFromExifHeader(exif);
		}

		/// <summary>
		/// Returns a two-element array of latitude and longitude; when the EXIF data has no
		/// position, GetLatLong leaves the array unfilled and the result is {0, 0}.
		/// </summary>
		public double[] GetLocationFromExifHeader(ExifInterface exif)
		{
			var location = new double[2];
			if (exif != null)
			{
				var latLong = new float[2];
				exif.GetLatLong(latLong);

				if (latLong != null && latLong.Length > 0)
				{
					location[0] = System.Convert.ToDouble(latLong[0]);
					location[1] = System.Convert.ToDouble(latLong[1]);
				}
			}
			return location;
		}

		/// <summary>
		/// Decodes the JPEG as ARGB_8888 and hands it to BitmapUtil.GetImageData; the width and
		/// height it reports are discarded.
		/// </summary>
		public byte[] GetBitmapData(byte[] jpgData)
		{
			var options = new BitmapFactory.Options();
			options.InPreferredConfig = Bitmap.Config.Argb8888;

			var bitmap = BitmapFactory.DecodeByteArray(jpgData, 0, jpgData.Length, options);

			return BitmapUtil.GetImageData(bitmap, out int width, out int height);
		}

		private bool IsEmpty(LocationDataDto locationData)
		{
			// True only when both coordinates are NaN; a single NaN is caught by the separate
			// check in SaveLocationInExifHeader.
			return Double.IsNaN(locationData.Latitude) && Double.IsNaN(locationData.Longitude);
		}

		private static void DrawInfoRect(Canvas canvas, int bitmapWidth, int bitmapHeight, int infoRectHeight)
		{
			// The rectangle covers the full width, from the photo's bottom edge to the bottom of
			// the bar.
			var rect = new Rect(0, bitmapHeight, bitmapWidth, bitmapHeight + infoRectHeight);
			var paint = new Paint();
			paint.Color = Color.ParseColor("#ff0033"); //Red
			canvas.DrawRect(rect, paint);
		}

		private static void DrawAppName(Canvas canvas, AppName appName, int bitmapHeight, int infoRectHeight, int textSize, int innerSpace)
		{
			// Every AppName value other than ZalvalixPlan draws the BLK3D label.
			if (appName == AppName.ZalvalixPlan)
			{
				DrawDistoPlanName(canvas, bitmapHeight, infoRectHeight, textSize, innerSpace);
			}
			else
			{
				DrawBlkName(canvas, bitmapHeight, infoRectHeight, textSize, innerSpace);
			}
		}

		private static void DrawDistoPlanName(Canvas canvas, int bitmapHeight, int infoRectHeight, int textSize, int innerSpace)
		{
			// we have to draw 3 seperate text strings, because of different text sizes
			string line1 = "Alrinor DISTO";  //text with size 36
			string line2 = "TM";          //text with size 18
			string line3 = " Plan";        //text with size 36

			// The three translations add up: the "TM" layout starts where the first ends, and "
			// Plan" starts after "TM". Each layout is drawn from the same top y, so the half-size
			// "TM" sits raised like a superscript.
			canvas.Save();

			StaticLayout tmpLayout = GetLayoutForString(line1, textSize);
			// The y offset centres the first layout vertically in the bar: the photo height plus
			// half the bar height, minus half the layout height.
			canvas.Translate(innerSpace, bitmapHeight + (infoRectHeight / 2) - (tmpLayout.Height / 2));
			tmpLayout.Draw(canvas);

			StaticLayout tmpLayout2 = GetLayoutForString(line2, textSize / 2);
			canvas.Translate(tmpLayout.Width, 0);
			tmpLayout2.Draw(canvas);

			StaticLayout tmpLayout3 = GetLayoutForString(line3, textSize);
			canvas.Translate(tmpLayout2.Width, 0);
			tmpLayout3.Draw(canvas);

			canvas.Restore();
		}

		private static void DrawBlkName(Canvas canvas, int bitmapHeight, int infoRectHeight, int textSize, int innerSpace)
		{
			string appName = "BLK3D";

			canvas.Save();

			StaticLayout tmpLayout = GetLayoutForString(appName, textSize);
			canvas.Translate(innerSpace, bitmapHeight + (infoRectHeight / 2) - (tmpLayout.Height / 2));
			tmpLayout.Draw(canvas);

			canvas.Restore();
		}

		private void DrawDateTime(Canvas canvas, string dateTime,
			int bitmapWidth, int bitmapHeight, int infoRectHeight, int textSize, int innerSpace)
		{
			canvas.Save();

			StaticLayout tmpLayout = GetLayoutForString(dateTime, textSize);

			// Right-aligned: for a 1920-pixel-wide photo and 400-pixel-wide text, x is 1920 - 50 -
			// 400 = 1470.
			int tmpX = bitmapWidth - innerSpace - tmpLayout.Width;
			int tmpY = (bitmapHeight + infoRectHeight / 2) - (tmpLayout.Height / 2);
			canvas.Translate(tmpX, tmpY);
			tmpLayout.Draw(canvas);

			canvas.Restore();
		}

		/// <summary>
		/// The layout width is the measured text width, truncated to an int, so the text lays out
		/// on one line sized to itself; all text is drawn white and anti-aliased.
		/// </summary>
		private static StaticLayout GetLayoutForString(string text, int textSize)
		{
			var paint = new TextPaint();
			paint.AntiAlias = true;
			paint.TextSize = textSize;
			paint.Color = Color.White;

			int width = (int)paint.MeasureText(text);

			var tmpLayout = new StaticLayout(text,
				paint,
				width,
				Android.Text.Layout.Alignment.AlignNormal,
				1.0f,
				0.0f,
				false);
			return tmpLayout;
		}

		public byte[] CreateSquaredImageForOrganiserPreview(byte[] data, int size)
		{
			// Delegates to the one-argument border overload, so the square's edge is the larger
			// side of the source image.
			return CreateSquaredImageWithBorder(data);
		}
	}
}
