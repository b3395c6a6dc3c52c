namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Position of the distance measurement unit.
	/// </summary>
	public enum EEdmPosition
	{
		/// <summary>
		/// Fixed values so stored settings keep their meaning.
		/// </summary>
		Front = 0,
		Lateral = 1,
	}
}
