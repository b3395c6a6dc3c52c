namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics
{
	/// <summary>
	/// Sends analytics events and screen views.
	/// </summary>
	public interface IAnalyticsService
	{
		/// <summary>
		/// Tracks the given analytics event.
		/// </summary>
		/// <param name="analyticsEvent">The analytics event.</param>
		void TrackEvent(IAnalyticsEvent analyticsEvent);

		/// <summary>
		/// Tracks the screen.
		/// </summary>
		/// <param name="name">The name.</param>
		void TrackScreen(string name);
	}
}
