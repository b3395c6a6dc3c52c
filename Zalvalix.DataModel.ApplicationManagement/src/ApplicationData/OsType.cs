namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
	/// <summary>
	/// Operating system types.
	/// </summary>
	public enum OsType
	{
		/// <summary>
		/// The numeric values are fixed so stored or transmitted values keep their meaning if
		/// members are reordered.
		/// </summary>
		Android = 0,
		iOS = 1,
	}
}
