/*
 * Creates an empty uniquely named JPEG file in the shared Pictures directory, named from the
 * current time.
 */
using Java.IO;
using Android.OS;
namespace Zalvalix.Jarvis.App.Droid.Utility;
public class ImageFileHelper
{
    public static File CreateImageFile()
    {
        string timeStamp = new Java.Text.SimpleDateFormat(DefaultImageTimeFormat).Format(new Java.Util.Date());
        string imageFileName = "JPEG_" + timeStamp + "_";
        File storageDir = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures);
        // CreateTempFile inserts generated characters between the prefix and the suffix and
        // creates the empty file. This gives names shaped like
        // JPEG_yyyyMMdd_HHmmss_<generated>.jpg.
        File image = File.CreateTempFile(
            imageFileName,  /* prefix */
            ".jpg",         /* suffix */
            storageDir      /* directory */
        );
        return image;
    }

    public const string DefaultImageTimeFormat = "yyyyMMdd_HHmmss";
}
