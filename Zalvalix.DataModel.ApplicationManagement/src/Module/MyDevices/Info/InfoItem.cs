/*
 * One entry in a device info list: a title, a URL, an optional action, an analytics event name,
 * and disabled and progress flags.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.MyDevices.Info
{
    public class InfoItem
    {
        public string InfoTitle { get; set; }
        public string InfoUrl { get; set; }
        public Action Action { get; set; }
        public string FirebaseEventName { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsProgressVisible { get; set; }

        public InfoItem(string firebaseEventName, string title, string url, bool isDisabled = false)
        {
            FirebaseEventName = firebaseEventName;
            InfoTitle = title;
            InfoUrl = url;
            IsDisabled = isDisabled;
        }

        /// <summary>
        /// Chains to the first constructor and then sets Action, which otherwise stays null.
        /// Neither constructor sets IsProgressVisible, so it starts false.
        /// </summary>
        public InfoItem(string firebaseEventName, string title, string url, Action action, bool isDisabled = false) : this(firebaseEventName, title, url, isDisabled)
        {
            Action = action;
        }
    }
}
