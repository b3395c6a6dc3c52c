namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Firmware types
	/// </summary>
	public enum EFirmwareType
	{
		/// <summary>
		/// DST-360 firmware image.
		/// </summary>
		Fta,

		/// <summary>
		/// D3D coprocessor firmware image.
		/// </summary>
		Coprocessor,
	}

    /// <summary>
    /// Point status values as reported by the engine; keep the numbers as they are.
    /// </summary>
    public enum EDistoStereoPointStatus
    {
        /// <summary>
        /// Point could be computed.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// More than one solution was found for the point.
        /// </summary>
        AmbiguousSolutionStatus = 200008,
        /// <summary>
        /// Point lies in an area that cannot be measured.
        /// </summary>
        UnmeasurableAreaStatus = 200015,
    }

    /// <summary>
    /// Two tile caches, so a second image can be held next to the main one.
    /// </summary>
    public enum EDistoImageTileCache
	{
		/// <summary>
		/// Main cache.
		/// </summary>
		Primary = 0,
		/// <summary>
		/// Second cache.
		/// </summary>
		Secondary = 1,
		Camera = 2,
		FirstAmbiguousPoint = 3,
		SecondAmbiguousPoint = 4,
		TemporaryImageData = 5,
		DistoTileCache = 6,
		ImageCaptureCache = 7,
	}
}
