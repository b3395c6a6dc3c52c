/*
 * Returns the package's first signing certificate as an uppercase hex SHA-1 digest with no
 * separators.
 */
using Android.Content;
using Android.Content.PM;
using Java.Security;

namespace Zalvatia.Framework.Droid
{
    public static class PackageHelper
    {
        public static string ReadSignature(Context applicationContext)
        {
            PackageInfo packageInfo = applicationContext.PackageManager.GetPackageInfo(applicationContext.PackageName, PackageInfoFlags.Signatures);
            Signature signature = packageInfo.Signatures[0];

            MessageDigest md = MessageDigest.GetInstance("SHA1");
            byte[] dig = md.Digest(signature.ToByteArray());

            // BitConverter produces strings like "AB-01-..."; removing the dashes leaves 40 hex
            // characters.
            return System.BitConverter.ToString(dig).Replace("-", string.Empty);
        }
    }
}
