namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
   using System;
   using System.Collections.Generic;

    /// <summary>
    /// Provides the information for the zip file generation procedures.
    /// </summary>
    public class ZipFileArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Holds the caller's list itself, not a copy: later changes to that list show through
        /// LogFiles, and code reading LogFiles can change it too.
        /// </summary>
        private readonly IList<string> _logFiles;
        private readonly string _logFolder;
        private readonly string _password;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the log files.
        /// </summary>
        public IList<string> LogFiles => _logFiles;

        /// <summary>
        /// Gets the log folder.
        /// </summary>
        public string LogFolder => _logFolder;

        #endregion Properties

        /// <summary>
        /// Gets the password.
        /// </summary>
        public string Password => _password;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZipFileArgs"/> class.
        /// </summary>
        /// <param name="logFiles">The log files.</param>
        /// <param name="logFolder">The log folder.</param>
        /// <param name="password">The password.</param>
        public ZipFileArgs(IList<string> logFiles, string logFolder, string password)
        {
            // Arguments are stored as given, with no checks; a null list, folder or password stays
            // null.
            _logFiles = logFiles;
            _logFolder = logFolder;
            _password = password;
        }

        #endregion Constructors
    }
}
