namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Reference point of the laser distance.
	/// </summary>
	public enum ELaserDistanceOffset
	{
		/// <summary>
		/// No offset.
		/// </summary>
		None = 0,

		/// <summary>
		/// Distance referenced from front side of EdvBodySized device.
		/// </summary>
		DeviceFront,

		/// <summary>
		/// Distance referenced from rear side of EdvBodySized device.
		/// </summary>
		DeviceRear,

		/// <summary>
		/// Distance referenced from rear side of EdvBodySized device including rear extension.
		/// </summary>
		DeviceRearExt,

		/// <summary>
		/// Distance referenced from 5/8X11 thread of DISTO EDM tripod.
		/// </summary>
		Tripod,

		/// <summary>
		/// Distance referenced to the FTA(M) reference line.
		/// </summary>
		Fta,
		RoomMeasurement,
		SecondSight
	}
}
