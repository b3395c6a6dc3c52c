/*
 * Loads an embedded icon from this assembly by name and returns its bytes, or null when no
 * matching resource or stream exists.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.JpegExport
{
    public static class JpgResourceHelper
    {
        public static byte[] GetImageByResourceName(string resourceName, ILogger logger)
        {
            Assembly assembly = typeof(JpgResourceHelper).GetTypeInfo().Assembly;
            string[] names = assembly.GetManifestResourceNames();

            bool iconPresent = false;
            int i = 0;
            for (; i < names.Length; i++)
            {
                // This is a substring match, so the first manifest name containing the
                // Resources.Icons prefix plus the given name wins; i keeps that index after the
                // break.
                if (names[i].Contains("Resources.Icons." + resourceName))
                {
                    iconPresent = true;
                    break;
                }
            }

            if (iconPresent)
            {
                using (Stream stream = assembly.GetManifestResourceStream(names[i]))
                {
                    if (stream != null)
                    {
                        byte[] buff = new byte[stream.Length];
                        // The buffer is sized from the stream length and filled with a single Read
                        // call.
                        stream.Read(buff, 0, (int)stream.Length);

                        return buff;
                    }

                    return null;
                }
            }

            logger?.LogInformation("Resource is not available.");
            return null;
        }
    }
}
