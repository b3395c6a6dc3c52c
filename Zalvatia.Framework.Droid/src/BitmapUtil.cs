/*
 * Loads images from content URIs or byte arrays, scales them down and rotates them to match their
 * EXIF orientation, and turns them into flat per-pixel byte arrays or a temporary JPEG in the
 * documents folder. HandleSamplingAndRotationBitmap and the URI-based GetImageData both depend on
 * RotateImageIfRequired, which reads the EXIF orientation from the same URI. RotateImage recycles
 * its input, so once a bitmap has gone through rotation, only the returned bitmap may be used. The
 * sketch photo methods share one path from SketchFotoPath: save writes it, load decodes it, and
 * delete removes it.
 */
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Java.IO;
using Android.OS;
using Math=System.Math;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Zalvatia.Framework.Droid
{
    public static class BitmapUtil
    {
        private const string SketchFotoFileName = "SketchFoto.jpg";
 
        /// <summary>
        /// Opens the URI through the content resolver and hands the stream to the stream overload.
        /// A Java IOException raised while closing is printed and swallowed, so the bytes already
        /// read are still returned.
        /// </summary>
        public static byte[] GetBytes(Context context, Android.Net.Uri uri)
        {
            Stream stream = context.ContentResolver.OpenInputStream(uri);
            try
            {
                return GetBytes(stream);
            }
            finally
            {
                try
                {
                    stream.Close();
                }
                catch (Java.IO.IOException e)
                {
                    e.PrintStackTrace();
                }
            }
        }

        /// <summary>
        /// Copies the stream in 1024-byte chunks until Read returns zero or less. For example, a
        /// 2500-byte stream is read as 1024, 1024 and 452 bytes before the final zero-length read.
        /// </summary>
        public static byte[] GetBytes(Stream inputStream)
        {
            ByteArrayOutputStream byteBuffer = new ByteArrayOutputStream();
            int bufferSize = 1024;
            byte[] buffer = new byte[bufferSize];

            try
            {
                int len;
                while ((len = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    byteBuffer.Write(buffer, 0, len);
                }
                return byteBuffer.ToByteArray();
            }
            finally
            {
                try
                {
                    byteBuffer.Close();
                }
                catch (Java.IO.IOException e)
                {
                    e.PrintStackTrace();
                }
            }
        }

        /// <summary>
        /// Expands each packed pixel int into four bytes, so the output length is always four times
        /// the input length.
        /// </summary>
        public static byte[] GetColors(int[] data)
        {
            byte[] colorBytes = new byte[data.Length * 4];

            int colorIndex = 0;
            for (int i = 0; i < data.Length; i++)
            {
                // BitConverter returns the bytes in machine order. On little-endian hardware,
                // taking indices 3, 2, 1, 0 writes the most significant byte first, which gives
                // alpha, red, green, blue for an Android ARGB int.
                byte[] bytes = System.BitConverter.GetBytes(data[i]);
                colorBytes[colorIndex++] = bytes[3];
                colorBytes[colorIndex++] = bytes[2]; //red
                colorBytes[colorIndex++] = bytes[1];
                colorBytes[colorIndex++] = bytes[0]; //blue
            }
            return colorBytes;
        }

        /// <summary>
        /// Decodes the raw bytes at full size in ARGB_8888, then rotates the bitmap using the EXIF
        /// data of selectedImage, not of the bytes. The reported width and height are those of the
        /// rotated bitmap, so a 90 or 270 degree turn swaps them.
        /// </summary>
        public static byte[] GetImageData(Context context, Android.Net.Uri selectedImage, byte[] data, out int imageWidth, out int imageHeight)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InPreferredConfig = Bitmap.Config.Argb8888;
            options.InPurgeable = true;
            
            Bitmap objSample;
            using (objSample = BitmapFactory.DecodeByteArray(data, 0, data.Length, options))
            {
                objSample = RotateImageIfRequired(context, objSample, selectedImage);
                imageWidth = objSample.Width;
                imageHeight = objSample.Height;

                int[] intArray = new int[imageHeight * imageWidth];
                objSample.GetPixels(intArray, 0, objSample.Width, 0, 0, objSample.Width, objSample.Height);
                // The pixels are already copied into intArray, so the bitmap can be recycled
                // before the colors are converted.
                objSample.Recycle();

                return GetColors(intArray);
            }
        }

        /// <summary>
        /// Recycles the caller's bitmap after reading its pixels, so the caller must not use it
        /// again.
        /// </summary>
        public static byte[] GetImageData(Bitmap bitmap, out int imageWidth, out int imageHeight)
        {
            imageWidth = bitmap.Width;
            imageHeight = bitmap.Height;

            int[] intArray = new int[imageHeight * imageWidth];
            bitmap.GetPixels(intArray, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
            bitmap.Recycle();

            return GetColors(intArray);
        }

        /// <summary>
        /// Decodes in two passes. The first pass reads only the dimensions, and the second decodes
        /// the pixels with a sample size chosen to land near the 1024x1024 target. The stream is
        /// reopened for the second pass because the first one has consumed it.
        /// </summary>
        public static Bitmap HandleSamplingAndRotationBitmap(Context context, Android.Net.Uri selectedImage)
        {
            // Get size of image from the stream
            BitmapFactory.Options options = new BitmapFactory.Options();
            // With this flag set, DecodeStream fills OutWidth and OutHeight without allocating
            // pixels.
            options.InJustDecodeBounds = true;
            using (Stream inputStream = context.ContentResolver.OpenInputStream(selectedImage))
            {
                BitmapFactory.DecodeStream(inputStream, null, options);
            }


            int reqHeight = 1024;
            int reqWidth = 1024;
            

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            Bitmap img;
            using (Stream inputStream = context.ContentResolver.OpenInputStream(selectedImage))
            {
                img = BitmapFactory.DecodeStream(inputStream, null, options);

                // Rotated if necessary
                img = RotateImageIfRequired(context, img, selectedImage);
            }

            return img;

        }

        /// <summary>
        /// Starts from the rounded ratio on the side that needs the least scaling, then increases
        /// it until the pixel count is at most twice the requested area. For example, a 4000x3000
        /// image gives ratios of 4 and 3, so the start is 3; 12,000,000 / 9 is about 1.33M, which
        /// is within 2 × 1,048,576, so the result is 3. Images that fit the request keep 1.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;
            float area = width * height;
            float reqArea = reqWidth * reqHeight;
            if (height > reqHeight || width > reqWidth)
            {
                // Calculate ratios of height and width to requested height and width
                int heightRatio = (int)Math.Round(height / (double)reqHeight);
                int widthRatio = (int)Math.Round(width / (double)reqWidth);
                inSampleSize = heightRatio < widthRatio ? heightRatio : widthRatio;

                // least max compressed size is two times the requested size.
                while (area / (inSampleSize * inSampleSize) > reqArea * 2)
                {
                    inSampleSize++;
                }
            }

            return inSampleSize;
        }


        /// <summary>
        /// On SDK levels above 23, the EXIF data is read from a content stream. On older levels it
        /// is read from the URI's path. Any orientation other than the three rotations, including
        /// flips and Normal, returns img unchanged.
        /// </summary>
        private static Bitmap RotateImageIfRequired(Context context, Bitmap img, Android.Net.Uri selectedImage)
        {
            Stream imageInputStream = context.ContentResolver.OpenInputStream(selectedImage);
            ExifInterface ei;
            if ((int)Build.VERSION.SdkInt > 23)
                ei = new ExifInterface(imageInputStream);
            else
                ei = new ExifInterface(selectedImage.Path);

            int orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

            switch (orientation)
            {
                case (int)Orientation.Rotate90:
                    return RotateImage(img, 90);
                case (int)Orientation.Rotate180:
                    return RotateImage(img, 180);
                case (int)Orientation.Rotate270:
                    return RotateImage(img, 270);
                default:
                    return img;
            }
        }

        private static Bitmap RotateImage(Bitmap img, int degree)
        {
            Matrix matrix = new Matrix();
            matrix.PostRotate(degree);
            // Filtering is enabled so that the rotated copy is smoothed rather than taking the
            // nearest pixel.
            Bitmap rotatedImg = Bitmap.CreateBitmap(img, 0, 0, img.Width, img.Height, matrix, true);
            img.Recycle();

            return rotatedImg;
        }

        /// <summary>
        /// Encodes as JPEG at quality 100 and overwrites any earlier file at the same path.
        /// </summary>
        public static void SaveTempSketchFoto(Bitmap foto)
        {
            using (Stream stream = File.Create(SketchFotoPath))
            {
                foto.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            }
        }

        public static Bitmap LoadTempSketchFoto()
        {
            BitmapFactory.Options opt = new BitmapFactory.Options();
            opt.InPreferredConfig = Bitmap.Config.Argb8888;

            return BitmapFactory.DecodeFile(SketchFotoPath, opt);
        }

        /// <summary>
        /// Failures during the existence check or the delete are ignored.
        /// </summary>
        public static void DeleteTempSketchFoto()
        {
            try
            {
                if (File.Exists(SketchFotoPath))
                {
                    File.Delete(SketchFotoPath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Recomputed on each access from the personal documents folder.
        /// </summary>
        public static string SketchFotoPath
        {
            get
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                return Path.Combine(path, SketchFotoFileName);
            }
        }
    }
}
