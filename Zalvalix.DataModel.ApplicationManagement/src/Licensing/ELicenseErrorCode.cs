/*
 * License result codes: Ok is 0, Unknown is -1, and specific errors run from 101 to 114;
 * ILicensingService.ActivateLicenseFromWeb returns this type.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Licensing
{
    /// <summary>
    /// License error codes.
    /// </summary>
    public enum ELicenseErrorCode
    {
        /// <summary>
        /// Negative, so it cannot clash with Ok or the codes from 101 up.
        /// </summary>
        Unknown = -1,

        Ok = 0,

        KeyInvalid = 101,

        LicenceMissing = 102,

        LicenceExpired = 103,

        LicenceInvalidFile = 104,

        LicenceNoExtension = 105,

        NetworkError = 106,

        MyWorldInvalidHash = 107,

        MyWorldInvalidSerial = 108,

        MyWorldNotRegistered = 109,

        LicenceGracePeriod = 110,

        LicenceNotInGracePeriod = 111,

        LicenceSameExpiration = 112,

        ProductionKeyMissing = 113,
        OfflineWithPendingEvents = 114
    }
}
