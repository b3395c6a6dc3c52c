/*
 * Reports whether a scene's metadata contains the literal "Thumbnail" entry; a null scene or
 * metadata throws.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.DistoStereo
{
    public class MetadataHelper
    {
        public static bool HasThumbnail(Scene scene)
        {
            return scene.MetaData.Contains("Thumbnail");
        }
    }
}
