/*
 * Base for analytics events: each subclass supplies the event id, and subclass constructors fill
 * one bag of text values and one of numeric values under the shared key names below.
 */
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics
{
    public abstract class AnalyticsEvent : IAnalyticsEvent
    {
        protected const string GroupIdKey = "group_id";
        protected const string ItemVariantKey = "item_variant";
        protected const string ValueKey = "value";
        protected const string RangeKey = "range";

        /// <summary>
        /// Both bags exist before any subclass constructor runs, so subclasses can add to them at
        /// once. Add throws on a duplicate key, so each key can be set only once per event.
        /// </summary>
        private readonly Dictionary<string, string> _textKeyValues;
        private readonly Dictionary<string, double> _doubleKeyValues;

        public abstract string EventId { get; }

        protected AnalyticsEvent()
        {
            _textKeyValues = new Dictionary<string, string>();
            _doubleKeyValues = new Dictionary<string, double>();
        }

        public IDictionary<string, string> TextKeyValues => _textKeyValues;
        public IDictionary<string, double> DoubleKeyValues => _doubleKeyValues; 
    }
}
