using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Settings
{
    /// <summary>
    /// The user settings that are copied into a file's metadata, and the metadata key each one
    /// goes to.
    /// </summary>
    public static class SettingsConstants
    {
        public static readonly IReadOnlyDictionary<string, string> UserToMeta = new Dictionary<string, string>
        {
            { "user.user_name", MetaDataCollection.CreatedByNameKey },
            { "user.user_email", MetaDataCollection.UserEmail },
            { "user.company_name", MetaDataCollection.UserCompanyName },
            { "user.company_address", MetaDataCollection.UserCompanyAdress },
            { "user.user_position", MetaDataCollection.UserPosition },
            { "user.company_logo", MetaDataCollection.UserCompanyLogo }
        };

        /// <summary>
        /// User info counts as available when any one of these settings holds a value.
        /// </summary>
        public static readonly IReadOnlyList<string> UserSettingsNecessary = UserToMeta.Keys.ToList();

        /// <summary>
        /// A file carries user info when any one of these metadata keys holds a value.
        /// </summary>
        public static readonly IReadOnlyList<string> UserMetaDataNecessary = UserToMeta.Values.ToList();
    }
}
