/*
 * Builds parts of a PDF header: a company-logo section, a location address string and a location
 * map section. Images are registered with the PDF context's resource manager and then referenced
 * by name from layout Image elements. The logo is scaled to its style box through
 * PdfResourceHelper. The map bytes come from the geo provider, and both the fetch and the
 * registration are timed with PdfExportTimeLogger.
 */
using Apitron.PDF.Kit.FlowLayout.Content;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Helpers
{
    public static class PdfHeaderHelper
    {
        public static Section GetHeaderLogoSection(ExportHeaderInfo headerInfo, PdfContext pdfContext)
        {
            // A missing user, logo or logo data yields no section, so callers must accept null.
            byte[] logoData = headerInfo.UserData?.CompanyLogo?.Data;
            if (logoData == null)
                return null;

            // The same style name sizes the logo when it is registered and is then set as the
            // section class.
            const string imageSectionStyle = "imageSectionStyle";
            
            // Create Image section
            Image image = new Image(PdfResourceHelper.RegisterAndScaleImage(
                logoData, 
                pdfContext, 
                imageSectionStyle, 
                out double width, 
                out double height))
            {
                Width = width,
                Height = height
            };

            // The section spans seven rows and takes the scaled image size.
            Section section = new(image)
            {
                Class = imageSectionStyle,
                Width = image.Width,
                Height = image.Height,
                RowSpan = 7
            };

            return section;
        }
        
        public static bool CheckLocation(GeoLocation location)
        {
            // NaN in either coordinate counts as no location, just like null.
            return location != null && !double.IsNaN(location.Latitude) && !double.IsNaN(location.Longitude);
        }
        
        public static string GetLocationAddress(FileDetail fileDetail,
            IExportGeoProvider geoProvider,
            string languageIsoTwoChar)
        {
            GeoLocation location = fileDetail.Location;
            if (CheckLocation(location))
            {
                // Reverse geocoding is used first. A null answer falls through to the stored
                // project address and then to an empty string, so the result is never null.
                string address = geoProvider.ReverseGeocoding(
                    location.Latitude,
                    location.Longitude,
                    languageIsoTwoChar);

                if (address != null)
                    return address;
            }

            if (fileDetail.ProjectLocationAddress != null)
            {
                return fileDetail.ProjectLocationAddress;
            }

            return string.Empty;
        }
        
        public static Section AddLocationMap(GeoLocation location,
            PdfContext pdfContext,
            IExportGeoProvider geoProvider,
            ILogger logger)
        {
            // Create image section
            Section mapImageSection = new()
            {
                Class = "mapSectionStyle"
            };

            // The map is fetched after the section is prepared, so a null map discards that
            // section and the method returns null.
            byte[] locationStream = GetLocationMap(location, geoProvider, logger);

            return CreateMapImageSection(pdfContext, locationStream, mapImageSection, logger);
        }

        private static Section CreateMapImageSection(PdfContext pdfContext, byte[] locationStream, Section mapImageSection,
            ILogger logger)
        {
            if (locationStream == null)
                return null;
            
            string title = "AddLocationMapImage";
            PdfExportTimeLogger.StartWatch(title, logger);

            // Register geo map (project location map image)
            const string mapImageName = "geoMap";
            // The bytes become a fixed-layout image resource named geoMap while the stream is
            // open; the flow-layout Image below refers to it by that name.
            using (System.IO.Stream imgStream = new System.IO.MemoryStream(locationStream))
            {
                Apitron.PDF.Kit.FixedLayout.Resources.XObjects.Image img = new(mapImageName, imgStream);
                pdfContext.ResourceManager.RegisterResource(img);
            }

            Image imageGeoMap = new(mapImageName);
            mapImageSection.Add(imageGeoMap);

            PdfExportTimeLogger.StopWatch(title, logger);

            return mapImageSection;
        }

        /// <summary>
        /// Times the provider call under the title GetLocationMap and returns its bytes unchanged,
        /// including null.
        /// </summary>
        private static byte[] GetLocationMap(GeoLocation location, IExportGeoProvider geoProvider, ILogger logger)
        {
            string title = "GetLocationMap";
            PdfExportTimeLogger.StartWatch(title, logger);

            var locationMap = geoProvider.GenerateMap(location.Latitude, location.Longitude);

            PdfExportTimeLogger.StopWatch(title, logger);
            
            return locationMap;
        }
    }
}
