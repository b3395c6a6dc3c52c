using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics
{
	/// <summary>
	/// One analytics event with optional values.
	/// </summary>
	public interface IAnalyticsEvent
	{
		/// <summary>
		/// Gets the event identifier.
		/// </summary>
		string EventId { get; }

		/// <summary>
		/// Text values that gets send along with the event, can be empty.
		/// </summary>
		IDictionary<string, string> TextKeyValues { get; }

		/// <summary>
		/// Double values that gets send along with the event, can be empty.
		/// </summary>
		IDictionary<string, double> DoubleKeyValues { get; }
	}
}
