/*
 * Shared string constants: development and live base addresses for purchases, the package
 * identifier, a service secret, settings keys for install date, latest version and app-review
 * tracking, purchase request field names, export feature identifiers, device and software detail
 * keys, and a colour name.
 */
namespace Zalvalix.Jarvis.Shared.Utility
{
    public static class JarvisConstants
    {
        public const string PurchasesBaseUrlDev = "http://203.0.113.10/";
        public const string PurchasesBaseUrlLive = "https://purchases.example/";

        public const string JarvisPackage = "com.alrinor.jarvis";
        public const string GoogleServiceSecret = "YOUR_GOOGLE_SERVICE_SECRET";

        /// <summary>
        /// These keys share the general. prefix, and every lookup uses the exact string, so
        /// changing a value here changes the key that all readers and writers use.
        /// </summary>
        public const string InstallationDate = "general.installation_date";
        public const string LatestVersion = "general.latest_version";
        public const string ShouldShowAppReview = "general.should_show_app_review";
        public const string IsPositiveAppReviewPostponed = "general.is_app_review_postponed";

        public const string TimesReviewHasBeenShown = "general.times_review_has_been_shown";

        // Request constants
        public const string SignedVerifyData = "signed_data";
        public const string SignatureVerifyData = "signature";
        public const string StoreId = "store_id";
        public const string Unlimited = "unlimited";
        public const string PreviousReceiptId = "previous_receipt_id";
        /// <summary>
        /// Export identifiers, one per format and level: PDF basic and pro, JPG, and DXF and DWG in
        /// 2D, 3D and raw.
        /// </summary>
        public const string PdfBasicExport = "pdfBasicExport";
        public const string PdfProExport = "pdfProExport";
        public const string JpgExport = "jpgExport";
        public const string Dxf2DExport = "dxf2DExport";
        public const string Dxf3DExport = "dxf3DExport";
        public const string DxfRawExport = "dxfRowExport";
        public const string Dwg2DExport = "dwg2DExport";
        public const string Dwg3DExport = "dwg3DExport";
        public const string DwgRawExport = "dwgRowExport";

        /// <summary>
        /// Keys with the about prefix for the device name and model and for the software version,
        /// code and platform version.
        /// </summary>
        public const string DeviceNameKey = "aboutDeviceName";
        public const string DeviceModelKey = "aboutDeviceModel";
        public const string SoftwareVersionKey = "aboutSoftwareVersion";
        public const string SoftwareCodeKey = "aboutSoftwareCode";
        public const string SoftwareIosAndroidVersionKey = "aboutSoftwareIosAndroidVersion";
        
        public const string AlrinorRed = "alrinorRed";
    }
}
