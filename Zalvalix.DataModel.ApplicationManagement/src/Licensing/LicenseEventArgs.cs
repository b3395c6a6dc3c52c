/*
 * Event payload that pairs a licensing error code with an activation type; both are fixed at
 * construction.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Licensing
{
    public class LicenseEventArgs : EventArgs
    {
        public LicenseEventArgs(ELicenseErrorCode code, ELicenseActivationType type)
        {
            ErrorCode = code;
            ActivationType = type;
        }

        public ELicenseErrorCode ErrorCode { get; }

        public ELicenseActivationType ActivationType { get; }
    }
}
