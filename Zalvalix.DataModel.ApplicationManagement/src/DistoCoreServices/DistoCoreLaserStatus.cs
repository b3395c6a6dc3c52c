namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies laser state.
	/// </summary>
	public enum DistoCoreLaserStatus
    {
        /// <summary>
        /// Undefined state.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Laser dot is off.
        /// </summary>
        Off = 1,

        /// <summary>
        /// Laser dot is on.
        /// </summary>
        On = 2,

        /// <summary>
        /// Laser dot indicates the range alarm.
        /// </summary>
        Blinking = 3
    }
}
