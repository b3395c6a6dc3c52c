namespace Zalvalix.Jarvis.App.Droid
{
	/// <summary>
	/// Tells whether the phone is online.
	/// </summary>
	public interface IConnectivityManager
	{
		bool IsOnline { get; }
	}
}
