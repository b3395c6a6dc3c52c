namespace Zalvalix.DataModel.ApplicationManagement.Licensing
{
    /// <summary>
    /// LIcense activation type.
    /// </summary>
    public enum ELicenseActivationType
	{
        /// <summary>
        /// The license was acivated by local license file.
        /// </summary>
		LocalLicenceFile,

        /// <summary>
        /// The license was activated by a key from the My World webservice.
        /// </summary>
		OnlineLicenceFile,

        /// <summary>
        /// Unknown license.
        /// </summary>
		Unknown
	}
}
