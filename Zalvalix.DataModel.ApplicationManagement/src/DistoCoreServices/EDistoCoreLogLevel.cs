namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Log levels of the DISTO core library.
	/// </summary>
	public enum EDistoCoreLogLevel
	{
		/// <summary>
		/// Each level includes the ones below it in number, so higher means more output.
		/// </summary>
		LogNothing = 0,
		LogError = 1,
		LogWarning = 2,
		LogInfo = 3,
		LogDebug = 4,
	}
}
