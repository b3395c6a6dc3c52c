/*
 * Loads images for the PDF from item snapshots, embedded assembly resources or raw bytes. It also
 * extracts named embedded resources to the temp folder for later lookup by path, and computes
 * factors that shrink an image to fit a maximum size. Embedded resources are looked up in the
 * assembly containing PdfExportInterface by substring match on their manifest names.
 * DeployEmbeddedResources must run before GetDeployedResourcePath, since the static name-to-path
 * map is created there and replaced on every deploy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.Styles;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Helpers
{
    public static class PdfResourceHelper
    {
        /// <summary>
        /// Holds for each desired item the path to the temporary extracted file.
        /// </summary>
        private static IDictionary<string, string> _deployedResources;

        public static Image GetResourceImageFromItem(DistoItemContainer items, int index, string distoItemImage)
        {
            return GetResourceImageFromItem(items.Items[index], distoItemImage);
        }

        public static Image GetResourceImageFromItem(DistoItem item, string imageName)
        {
            Stream iconStream = new MemoryStream(item.Snapshot.Data);

            return new Image(imageName, iconStream);
        }

        public static Image GetResourceImage(string resourceName, string imageName, ILogger logger)
        {
            // A missing resource makes GetImageByResourceName return null, which the MemoryStream
            // constructor rejects with ArgumentNullException.
            Stream ms = new MemoryStream(GetImageByResourceName(resourceName, logger));
            {
                Image image = new Image(imageName, ms);
                return image;
            }
        }

        public static byte[] GetImageByResourceName(string resourceName, ILogger logger)
        {
            Assembly assembly = typeof(PdfExportInterface).GetTypeInfo().Assembly;

            var resources = assembly.GetManifestResourceNames();

            bool resourceFound = false;

            int resourceIndex = 0;
            for (; resourceIndex < resources.Length; resourceIndex++)
            {
                // Takes the first manifest name containing "Resources.Icons." plus the given name.
                // For example, "arrow" matches both "Resources.Icons.arrow.png" and
                // "Resources.Icons.arrow_big.png", whichever is listed first.
                if (resources[resourceIndex].Contains("Resources.Icons." + resourceName))
                {
                    resourceFound = true;
                    break;
                }
            }

            if (resourceFound)
            {
                using (Stream embeddedFileStream = assembly.GetManifestResourceStream(resources[resourceIndex]))
                {
                    if (embeddedFileStream != null)
                    {
                        var bytes = new byte[embeddedFileStream.Length];
                        embeddedFileStream.Read(bytes, 0, (int)embeddedFileStream.Length);
                        return bytes;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                // A missing resource is logged when a logger is given and is reported to the
                // caller as null.
                logger?.LogInformation("Resource is not available.");
                return null;
            }
        }

        public static string GetDeployedResourcePath(string resourceName)
        {
            return _deployedResources[resourceName];
        }

        public static void DeployEmbeddedResources(IExportSystemIo systemIo, string[] neededResources)
        {
            _deployedResources = new Dictionary<string, string>();
            Assembly assembly = typeof(PdfExportInterface).GetTypeInfo().Assembly;
            foreach (string resourceName in neededResources)
            {
                DeployEmbeddedResource(systemIo, assembly, resourceName);
            }
        }

        private static void DeployEmbeddedResource(IExportSystemIo systemIo, Assembly assembly,
            string resourceName)
        {
            // Each resource is written to the temp folder under its own name, and its path is
            // recorded only after the bytes are written.
            string extractPath = Path.Combine(systemIo.TempPath, resourceName);

            using (Stream target = File.Create(extractPath))
            {
                using (Stream source = assembly.GetManifestResourceStream(GetResourceFile(assembly, resourceName)))
                    if (source != null)
                    {
                        var bytes = new byte[source.Length];
                        source.Read(bytes, 0, (int)source.Length);
                        target.Write(bytes, 0, bytes.Length);

                        // Add throws on a repeated name, so neededResources must not contain
                        // duplicates within one deploy.
                        _deployedResources.Add(resourceName, extractPath);
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("Resource {0} not found!", resourceName));
                    }
            }
        }

        /// <summary>
        /// Registers the bytes under a new GUID name, so repeated calls do not clash. It returns
        /// that name and gives the image size scaled to fit the style's width and height.
        /// </summary>
        public static string RegisterAndScaleImage(byte[] data, PdfContext pdfContext, string styleName, out double width,
            out double height)
        {
            // Register image in document
            string imageName = Guid.NewGuid().ToString();
            using (Stream imgStream = new MemoryStream(data))
            {
                var imageResource = new Image(imageName, imgStream);
                pdfContext.ResourceManager.RegisterResource(imageResource);

                Style styleContent = pdfContext.GetStyle(styleName);
                double scaleFactor = GetImageScalingFactor(imageResource.Width, imageResource.Height, styleContent);
                width = imageResource.Width * scaleFactor;
                height = imageResource.Height * scaleFactor;
            }

            return imageName;
        }

        private static string GetResourceFile(Assembly assembly, string resourceName)
        {
            // First throws InvalidOperationException when no manifest name contains the given
            // text; matching is by substring, as in GetImageByResourceName.
            return assembly.GetManifestResourceNames().First(r => r.Contains(resourceName));
        }

        /// <summary>
        /// Caps the fit factor at maxScaleFactor; for example, an image that already fits (factor
        /// 1.0) with a cap of 0.5 gives 0.5.
        /// </summary>
        public static double GetImageScalingFactor(Image image, double maxScaleFactor)
        {
            double scaleFactor = GetImageScalingFactor(image);
            return Math.Min(scaleFactor, maxScaleFactor);
        }

        public static double GetImageScalingFactor(Box2D boundary, double boudarySize)
        {
            // The fixed limits shrink by the border on both sides: a boudarySize of 10 reduces
            // each limit by 20.
            double maxWidth = 465.11634000000004 - 2 * boudarySize;
            double maxHeight = 693.28662 - 2 * boudarySize;

            return GetImageScalingFactor(boundary.Width, boundary.Height, maxWidth, maxHeight);
        }

        public static double GetImageScalingFactor(Image image)
        {
            double maxWidth = 465.11634000000004;
            double maxHeight = 693.28662;

            return GetImageScalingFactor(image.Width, image.Height, maxWidth, maxHeight);
        }

        public static double GetImageScalingFactor(double widthImage, double heightImage, Style style)
        {
            double maxWidth = style.Width.Value;
            double maxHeight = style.Height.Value;

            return GetImageScalingFactor(widthImage, heightImage, maxWidth, maxHeight);
        }

        /// <summary>
        /// Each exceeded limit gives the ratio limit divided by size, written as 1 - (size - limit)
        /// / size. The height-derived ratio is stored in widthFactor and the width-derived one in
        /// heightFactor; when both apply the smaller wins, and otherwise 1.0 keeps the original
        /// size, so images are never enlarged. Example: 1000 by 500 against 465.11634 by 693.28662
        /// exceeds only the width and gives about 0.4651.
        /// </summary>
        public static double GetImageScalingFactor(double widthImage, double heightImage, double maxWidth,
            double maxHeight)
        {
            // For all cases - we want open the image in its original dimensions
            double widthFactor = double.NaN;
            double heightFactor = double.NaN;

            // limit by height
            if (heightImage > maxHeight)
            {
                widthFactor = 1.0 - ((heightImage - maxHeight) / heightImage);
            }

            // limit by width
            if (widthImage > maxWidth)
            {
                heightFactor = 1.0 - ((widthImage - maxWidth) / widthImage);
            }

            if (!double.IsNaN(widthFactor) && !double.IsNaN(heightFactor)) // eg. limit by both
            {
                return Math.Min(widthFactor, heightFactor);
            }
            else if (!double.IsNaN(widthFactor)) // eg. limit by height
            {
                return widthFactor;
            }
            else if (!double.IsNaN(heightFactor)) // eg. limit by width
            {
                return heightFactor;
            }
            else // no limit
            {
                return 1.0;
            }
        }
    }
}
