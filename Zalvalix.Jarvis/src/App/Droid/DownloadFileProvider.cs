/*
 * Registers an unexported Android file provider whose shareable paths come from an XML resource;
 * callers can grant other apps temporary access to individual file URIs.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.Content;

namespace Zalvalix.Jarvis.App.Droid
{
    [MetaData("android.support.FILE_PROVIDER_PATHS", Resource = "@xml/pdf_export_provider_paths")]
    [ContentProvider(new[] { "${applicationId}.pdf.fileprovider" },
        Name = "com.alrinor.argos.DownloadFileProvider",
        GrantUriPermissions = true,
        Exported = false)]
    internal class DownloadFileProvider : FileProvider
    {

    }
}
