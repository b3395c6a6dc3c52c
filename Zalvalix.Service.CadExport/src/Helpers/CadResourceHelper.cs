/*
 * Reads resources embedded in the CadExport assembly. Icons are returned as byte arrays looked up
 * by name. Other resources are written into the temp folder by DeployEmbeddedResources, which
 * records each written path so GetDeployedResourcePath can return it later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Zalvalix.DataModel.Export;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.CadExport.Helpers
{
    /// <summary>
    /// Helper for deploying embedded resources
    /// </summary>
    public static class CadResourceHelper
    {
        /// <summary>
        /// Maps each resource name to the file path it was written to. It is replaced by a new
        /// empty map on each deploy and is null until the first one.
        /// </summary>
        private static IDictionary<string, string> _deployedResources;

        public static byte[] GetImageByResourceName(string resourceName, ILogger logger)
        {
            var cadExportAssembly = typeof(CadExportInterface).GetTypeInfo().Assembly;

            var resourceNames = cadExportAssembly.GetManifestResourceNames();
            var resourceFound = false;
            int i;
            // Substring match: the first manifest name containing "Resources.Icons." plus the name
            // wins, and i keeps its index for the read below.
            for (i = 0; i < resourceNames.Length; ++i)
            {
                if (resourceNames[i].Contains("Resources.Icons." + resourceName))
                {
                    resourceFound = true;
                    break;
                }
            }

            if (resourceFound == false)
            {
                // A missing icon is logged only when a logger is given, and it yields null rather
                // than an exception.
                logger?.LogInformation("Resource is not available.");
                return null;
            }

            using (var stream = cadExportAssembly.GetManifestResourceStream(resourceNames[i]))
            {
                if (stream != null)
                {
                    var buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, (int) stream.Length);
                    return buffer;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the absolute path to a extracted embedded resource
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns>Absolute path</returns>
        public static string GetDeployedResourcePath(string resourceName)
        {
            // Requires a prior DeployEmbeddedResources call; a name that was not deployed throws
            // KeyNotFoundException.
            return _deployedResources[resourceName];
        }

        /// <summary>
        /// Deploys all given resources to the temp folder
        /// </summary>
        /// <param name="systemIo"></param>
        /// <param name="neededResources"></param>
        public static void DeployEmbeddedResources(IExportSystemIo systemIo, string[] neededResources)
        {
            // Earlier entries are dropped, so only the resources of the latest call can be looked
            // up.
            _deployedResources = new Dictionary<string, string>();
            var cadExportAssembly = typeof(CadExportInterface).GetTypeInfo().Assembly;

            foreach (var res in neededResources)
            {
                DeployEmbeddedResource(systemIo, cadExportAssembly, res);
            }
        }

        private static void DeployEmbeddedResource(IExportSystemIo systemIo, Assembly assembly, string resourceName)
        {
            var path = Path.Combine(systemIo.TempPath, resourceName);

            using (var output = File.Create(path))
            using (var fileStream = assembly.GetManifestResourceStream(GetResourceFile(assembly, resourceName)))
            {
                if (fileStream == null) throw new ArgumentException(string.Format("Resource {0} not found!", resourceName));
                var buffer = new Byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int) fileStream.Length);
                output.Write(buffer, 0, buffer.Length);
                // Add throws ArgumentException if the same name appears twice in neededResources.
                _deployedResources.Add(resourceName, path);
            }
        }

        private static string GetResourceFile(Assembly assembly, string resourceName)
        {
            // First throws InvalidOperationException when no manifest name contains resourceName.
            // With several matches, the first in manifest order is used.
            return assembly.GetManifestResourceNames().First(r => r.Contains(resourceName));
        }
    }
}
