using System;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    /// <summary>
    /// Event Arguments for a UserInfoDialog
    /// </summary>
    public class UserInfoDialogEventArgs
    {
        /// <summary>
        /// Set only in the constructors, so an instance never changes after it is created.
        /// </summary>
        private readonly string _titelKey;
        private readonly string _descriptionKey;
        private readonly string _descriptionMessage;
        private readonly Exception _exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInfoDialogEventArgs"/> class.
        /// </summary>
        /// <param name="titelKey">The titel key.</param>
        /// <param name="descriptionKey">The description key.</param>
        /// <param name="ex">The ex.</param>
        public UserInfoDialogEventArgs(string titelKey, string descriptionKey, Exception ex)
        {
            _titelKey = titelKey;
            _descriptionKey = descriptionKey;
            _exception = ex;
        }

        /// <summary>
        /// Like the first constructor, but also carries a ready description text next to the key.
        /// The exception is only stored, never used here.
        /// </summary>
        public UserInfoDialogEventArgs(string titelKey, string descriptionKey, string descriptionMessage, Exception ex)
        {
            _titelKey = titelKey;
            _descriptionKey = descriptionKey;
            _descriptionMessage = descriptionMessage;
            _exception = ex;
        }

        /// <summary>
        /// Gets the titel.
        /// </summary>
        /// <value>
        /// The titel.
        /// </value>
        public string TitelKey
        {
            get { return _titelKey; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string DescriptionKey
        {
            get { return _descriptionKey; }
        }

        /// <summary>
        /// Null when the instance was built with the three-argument constructor.
        /// </summary>
        public string DescriptionMessage
        {
            get { return _descriptionMessage; }
        }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception
        {
            get { return _exception; }
        }
    }
}
