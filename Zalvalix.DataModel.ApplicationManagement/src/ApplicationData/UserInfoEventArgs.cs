namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
   using System;

    /// <summary>
    /// Provides the information to be passed to views informing the user of some event.
    /// </summary>
    public class UserInfoEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// These fields are assigned only in the constructors, so an instance does not change after
        /// creation.
        /// </summary>
        private readonly string _key;
        private readonly string _message;
        private readonly bool _localize;
        private readonly bool _isExportInfo;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the localization key for the messages.
        /// </summary>
        public string Key => _key;

        /// <summary>
        /// Gets the message to be displayed to the user.
        /// </summary>
        public string Message => _message;

        /// <summary>
        /// Gets a value indicating whether the user message should be localized.
        /// </summary>
        public bool Localize => _localize;

        /// <summary>
        /// Gets a value indicating whether the message is for export.
        /// </summary>
        public bool IsExportInfo => _isExportInfo;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInfoEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message to present to the user.</param>
        /// <param name="localize">Whether the message requires localization.</param>
        public UserInfoEventArgs(string message, bool localize)
        {
            // Only one of Key and Message is set here: a localized string goes to Key, otherwise
            // to Message, and the other stays null. For example, ("ExportDone", true) gives Key
            // "ExportDone" and Message null.
            if (localize)
            {
                _key = message;
            }
            else
            {
                _message = message;
            }

            _localize = localize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInfoEventArgs"/> class.
        /// </summary>
        /// <param name="key">The key that identifies the message.</param>
        /// <param name="message">The message to present to the user.</param>
        /// <param name="localize">Whether the message requires localization.</param>
        public UserInfoEventArgs(string key, string message, bool localize)
        {
            // Unlike the two-argument constructor, both strings are stored whatever localize says,
            // so Key and Message may both be set.
            _key = key;
            _message = message;
            _localize = localize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInfoEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message to present to the user.</param>
        /// <param name="localize">Whether the message requires localization.</param>
        /// <param name="isExportInfo">Whether the message is for export information.</param>
        public UserInfoEventArgs(string message, bool localize, bool isExportInfo)
            : this(message, localize)
        {
            // Runs after the chained constructor has set the key or message and Localize;
            // constructors without this argument leave IsExportInfo false.
            _isExportInfo = isExportInfo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInfoEventArgs"/> class.
        /// </summary>
        /// <param name="key">The key that identifies the message.</param>
        /// <param name="message">The message to present to the user.</param>
        /// <param name="localize">Whether the message requires localization.</param>
        /// <param name="isExportInfo">Whether the message is for export information.</param>
        public UserInfoEventArgs(string key, string message, bool localize, bool isExportInfo)
            : this(key, message, localize)
        {
            // The chained constructor sets key, message and Localize before this flag is set.
            _isExportInfo = isExportInfo;
        }

        #endregion Constructors
    }
}
