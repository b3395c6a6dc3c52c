using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    /// <summary>
    /// Reads the Base64 image the pages store under the "Thumbnail" metadata key; null when there
    /// is none.
    /// </summary>
    internal static class ThumbnailReader
    {
        internal static byte[] Read(MetaDataCollection metaData)
        {
            if (metaData != null && metaData.TryGetValue(MetaDataCollection.ThumbnailKey, out var base64) && !string.IsNullOrEmpty(base64))
            {
                return Convert.FromBase64String(base64);
            }
            return null;
        }
    }
}
