/*
 * Builds the report's front page in a flow-layout PDF document: a localized title, a repeating
 * page header and footer, and a body section of label/value grids for the user, the client and the
 * project, followed by a page break. For standard reports, the project address and map image are
 * fetched in parallel before any grid is built, because the document grid needs the address and
 * the map is placed after it. Disto reports take a shorter path with only the user grid and a
 * creation date. Rows are added through small helpers that pair a localized label block with a
 * text block at a fixed font size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.FlowLayout.Navigation;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf
{
    public class PdfHeader : PdfExporterBase
    {
        /// <summary>
        /// Creation dates are formatted with the invariant culture, so the front page shows the
        /// same layout whatever the thread culture is.
        /// </summary>
        public const string DefaultDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// May be null, in which case ReportTitleId uses its default key.
        /// </summary>
        private readonly ExportValues _values;
        /// <summary>
        /// The 12-point size applies to grid first rows added through the short AddFirstRow
        /// overload. The 10-point size applies to ordinary rows and to first rows that pass
        /// _textSize explicitly.
        /// </summary>
        private readonly double _headerTextSize = 12;
        private readonly double _textSize = 10;

        public PdfHeader(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, IExportGeoProvider geoProvider, 
            DrawingContext context, Common.PdfContext pdfContext, ExportValues values, ILogger logger) : base(textLocalization, numberLocalization, 
            geoProvider, context, pdfContext, logger)
        {
            _values = values;
        }

        /// <summary>
        /// Falls back to the default key when either the values object or its TitleTextId is null.
        /// </summary>
        public string ReportTitleId => _values?.TitleTextId ?? "jarvis.export.pdf.report_title";

        public void GenerateFrontPage(ExportHeaderInfo headerInfo)
        {
            // The title comes first, then the header and footer, then the body section. The page
            // break closes the front page, so whatever is added next starts on a new page.
            CreateLocalizedTitel(ReportTitleId);

            GenerateHeaderAndFooter();
            GenerateReportFrontPageSection(headerInfo);

            Document.Add(new PageBreak());

            Logger?.LogInformation("Generate FrontPage complete!");
        }

        private void GenerateReportFrontPageSection(ExportHeaderInfo headerInfo)
        {
            const string methodName = nameof(GenerateReportFrontPageSection);
            StartTimer(methodName, Logger);

            if (headerInfo == null)
            {
                Logger?.LogInformation("HeaderInfo is null");
                return;
            }

            // Both lookups finish or time out before any grid is built, so this call can block for
            // the waits set in GetAsyncLocationInfo.
            GetAsyncLocationInfo(headerInfo.FileData, out var locationAddress, out var mapImage);
            
            var pageSection = GetPageSection();

            // Each Add* method checks its own data and may add nothing. The call order fixes the
            // vertical order of the grids on the page.
            AddUserSection(headerInfo, pageSection);
            AddClientSection(headerInfo, pageSection);
            AddDocumentSection(headerInfo, pageSection, locationAddress);
            AddMapSection(pageSection, mapImage);
            
            Document.Add(pageSection);
            
            EndTimer(methodName, Logger);
        }

        public void GenerateHeaderAndFooter()
        {
            StartTimer(nameof(GeneratePageHeader), Logger);
            const string methodName = nameof(GeneratePageHeader);

            GeneratePageHeader();
            GeneratePageFooter();

            Logger?.LogInformation("Generate Header & Footer complete!");
            
            EndTimer(methodName, Logger);
        }

        private void GeneratePageHeader()
        {
            var headerGrid = HeaderGrid();
            // The page header is a single full-width grid holding one empty row.
            headerGrid.Add(new GridRow());
            Document.PageHeader.Add(headerGrid);
        }

        private void GeneratePageFooter()
        {
            Document.PageFooter.Class = "pageFooter";
            var footerGrid = GetFooterGrid();
            footerGrid.Add(GetFooterRow());
            Document.PageFooter.Add(footerGrid);
        }

        private GridRow GetFooterRow()
        {
            // The three cells read as the "powered by" text on the left and "Page N/M" on the
            // right. The second cell prints CurrentPage + 1, so a CurrentPage of 0 gives "Page
            // 1/". The PageCount cell, in the narrow third column, supplies the total.
            return new GridRow(
                new TextBlock(TextLocalization.GetLocalizedText("export.powered_by_alrinor"))
                {Align = Align.Left},
                new TextBlock(ctx => string.Format("Page {0}/", Convert.ToString(ctx.CurrentPage + 1)))
                    {Align = Align.Right},
                new PageCount() {Align = Align.Left});
        }

        /// <summary>
        /// Follows the same order as GenerateFrontPage, but the body holds only the user grid and
        /// the creation date, and no address or map lookup is made.
        /// </summary>
        public void GenerateDistoFrontPage(ExportHeaderInfo headerInfo)
        {
            CreateLocalizedTitel(ReportTitleId);

            GenerateHeaderAndFooter();
            GenerateDistoReportFrontPageSection(headerInfo);

            Document.Add(new PageBreak());

            Logger?.LogInformation("Generate FrontPage complete!");
        }

        private void GenerateDistoReportFrontPageSection(ExportHeaderInfo headerInfo)
        {
            const string methodName = nameof(GenerateReportFrontPageSection);
            StartTimer(methodName, Logger);

            if (headerInfo == null)
            {
                Logger?.LogInformation("HeaderInfo is null");
                return;
            }

            var pageSection = GetPageSection();

            AddUserSection(headerInfo, pageSection);
            AddDistoDocumentSection(headerInfo, pageSection);
            
            Document.Add(pageSection);
            
            EndTimer(methodName, Logger);
        }

        private void AddDistoDocumentSection(ExportHeaderInfo headerInfo, Section pageSection)
        {
            if (headerInfo.FileData == null)
            {
                Logger?.LogInformation("ProjectData is null");
                return;
            }

            var infoGrid = GetTwoColumnGrid();
            // The creation date here comes from DefaultNameHelper rather than from
            // DefaultDateTimeFormat, which the standard document grid uses.
            var datum = DefaultNameHelper.GetDateTimeString(headerInfo.FileData.CreatedOn);

            AddFirstRow(infoGrid, "export.pdf.created_on", datum, 2);

            pageSection.Add(infoGrid);
        }

        private void AddUserSection(ExportHeaderInfo headerInfo, Section pageSection)
        {
            if (headerInfo.UserData == null)
            {
                Logger?.LogInformation("UserData is null");
                return;
            }

            // The logo section may be null. When it is present, the grid gets an extra column as
            // wide as the logo, and the first row places the logo in it.
            var imageSection = PdfHeaderHelper.GetHeaderLogoSection(headerInfo, PdfContext);

            var userGrid = imageSection != null ? GetThreeColumnGrid(imageSection.Width) : GetTwoColumnGrid();

            AddUserDataGrid(userGrid, headerInfo, imageSection, _textSize);

            AddGridRow(userGrid, "export.pdf.company_adress", headerInfo.UserData.UserCompanyAddress);
            AddGridRow(userGrid, "export.pdf.user_name", headerInfo.UserData.UserName);
            AddGridRow(userGrid, "export.pdf.user_position", headerInfo.UserData.UserPosition);
            AddGridRow(userGrid, "export.pdf.user_email", headerInfo.UserData.UserEmail);

            pageSection.Add(userGrid);
        }

        private void AddClientSection(ExportHeaderInfo headerInfo, Section pageSection)
        {
            if (headerInfo.FileData == null)
            {
                Logger?.LogInformation("ProjectData is null");
                return;
            }

            // Disto reports never get a client grid, even when client data is present.
            if (PdfContext.Type == ReportType.Disto)
            {
                return;
            }

            Grid clientGrid;

            // The company name decides the layout. Without it, only a non-empty contact name
            // produces a one-row grid. With it, the contact name is added as a second row only
            // when it is non-empty.
            if (string.IsNullOrEmpty(headerInfo.FileData.ClientCompanyName))
            {
                if (string.IsNullOrEmpty(headerInfo.FileData.ClientContactName))
                {
                    Logger?.LogInformation("ClientData is null");
                    return;
                }

                var singleGrid = GetTwoColumnGrid();

                AddFirstRow(singleGrid, "export.pdf.contact_name", headerInfo.FileData.ClientContactName, 1, _textSize);

                pageSection.Add(singleGrid);
            }
            else
            {
                clientGrid = GetTwoColumnGrid();

                AddFirstRow(clientGrid, "export.pdf.client_company_name", headerInfo.FileData.ClientCompanyName, 2, _textSize);
                CheckAndAddRow(clientGrid, "export.pdf.contact_name", headerInfo.FileData.ClientContactName);

                pageSection.Add(clientGrid);
            }
        }

        private void AddDocumentSection(ExportHeaderInfo headerInfo, Section pageSection, string locationAddress)
        {
            if (headerInfo.FileData == null)
            {
                Logger?.LogInformation("ProjectData is null");
                return;
            }

            var projectGrid = GetTwoColumnGrid();

            var projectType = GetProjectType();

            // Without a project name, the file name is the first row and is labelled with the
            // report-type key. With one, the project name leads and the file name follows under
            // the type label. The counts 5 and 7 equal the most rows each branch can add: type,
            // tags, date, address and GPS, plus project and description in the second branch.
            if (headerInfo.FileData.ProjectName == null)
            {
                AddFirstRow(projectGrid, projectType, headerInfo.FileData.Name, 5, _textSize);
            }
            else
            {
                AddFirstRow(projectGrid, "export.pdf.project", headerInfo.FileData.ProjectName, 7, _textSize);
                AddGridRow(projectGrid, projectType, headerInfo.FileData.Name);
                CheckAndAddRow(projectGrid, "export.pdf.description", headerInfo.FileData.ProjectDescription);
            }

            AddGridRow(projectGrid, "export.pdf.tags", headerInfo.FileData.Tags);
            var createDate = headerInfo.FileData.CreatedOn.ToString(DefaultDateTimeFormat, CultureInfo.InvariantCulture);
            AddGridRow(projectGrid, "export.pdf.created_on", createDate);
            // Shows whatever GetAsyncLocationInfo returned, which may be null or the lookup's
            // initial value if the lookup timed out.
            AddGridRow(projectGrid, "export.pdf.project_address", locationAddress);

            if (headerInfo.FileData.Location != null)
            {
                // The GPS row appears only when a location exists. It uses font size 10 and has no
                // separator cell.
                AddGridRowWithHyperLink(projectGrid, "export.pdf.gps_location", headerInfo.FileData.Location.ToString(),
                    GetLocationLink(headerInfo.FileData.Location), 10);
            }

            pageSection.Add(projectGrid);
        }

        private void AddMapSection(Section pageSection, Section mapImageSection)
        {
            if (mapImageSection != null)
            {
                pageSection.Add(mapImageSection);
            }
        }

        /// <summary>
        /// Runs the address lookup and the map lookup on two tasks at once, then blocks until each
        /// signals its event or its five-second wait ends. The waits run one after the other, so
        /// the map wait starts only when the address wait returns, and the caller may block about
        /// ten seconds in the worst case. After a timed-out wait, the out value is whatever the
        /// local holds at that moment: its initial value, unless the task finished in the meantime.
        /// Null fileData returns nulls without starting any task.
        /// </summary>
        private void GetAsyncLocationInfo(FileDetail fileData, out string locationAddress, out Section mapImage)
        {
            if (fileData == null)
            {
                locationAddress = null;
                mapImage = null;
                return;
            }

            var adressResetEvent = new ManualResetEvent(false);
            var mapResetEvent = new ManualResetEvent(false);

            var adress = string.Empty;
            Section map = null;
                    
            Task.Factory.StartNew(() =>
            {
                adress = GetLocationAddress(fileData);
                adressResetEvent.Set();
            });

            Task.Factory.StartNew(() =>
            {
                map = GetLocationMap(fileData.Location);
                mapResetEvent.Set();
            });
                    
            adressResetEvent.WaitOne(5000); // Taking max 5s for location
            mapResetEvent.WaitOne(5000);  // Taking max 5s for map

            locationAddress = adress;
            mapImage = map;
        }

        private string GetLocationAddress(FileDetail fileData)
        {
            const string methodName = nameof(GetLocationAddress);
            StartTimer(methodName, Logger);
                    
            // The address is resolved in the language currently selected in the text localization.
            var locationAddress = PdfHeaderHelper.GetLocationAddress(fileData, GeoProvider, TextLocalization.SelectedLanguage);
                    
            if (string.IsNullOrEmpty(locationAddress))
            {
                Logger?.LogInformation("Location Address not available!");
            }

            EndTimer(methodName, Logger);
                    
            return locationAddress;
        }

        private Section GetLocationMap(GeoLocation location)
        {
            StartTimer(nameof(GetLocationMap), Logger);
            const string methodName = nameof(GetLocationMap);

            Section mapImage = null;
            // A map is requested only when the helper accepts the location; otherwise null is
            // returned and logged.
            if (PdfHeaderHelper.CheckLocation(location))
            { 
                mapImage = PdfHeaderHelper.AddLocationMap(location, PdfContext, GeoProvider, Logger);
            }

            if(mapImage == null)
            { 
                Logger?.LogInformation("Location Map not available!");
            }

            EndTimer(methodName, Logger);
                    
            return mapImage;
        }

        /// <summary>
        /// Maps the report type to the localization key used as the label of the file-name row. The
        /// two import-plan types reuse the sketch and sketch-and-document keys, and any type not
        /// listed falls back to the generic project key.
        /// </summary>
        private string GetProjectType()
        {
            if (PdfContext.Type == ReportType.RealityCapture)
            {
                return "export.pdf.reality_capture";
            }

            if (PdfContext.Type == ReportType.SketchAndDocument)
            {
                return "export.pdf.sketch_&_document";
            }

            if (PdfContext.Type == ReportType.Sketch)
            {
                return "export.pdf.sketch";
            }

            if (PdfContext.Type == ReportType.SketchOnPhoto)
            {
                return "export.pdf.sketch_on_photo";
            }

            if (PdfContext.Type == ReportType.SketchImportPlan)
            {
                return "export.pdf.sketch";
            }

            if (PdfContext.Type == ReportType.DocumentImportPlan)
            {
                return "export.pdf.sketch_&_document";
            }

            if (PdfContext.Type == ReportType.Disto)
            {
                return "export.pdf.disto";
            }

            return "export.pdf.project";
        }

        private void AddUserDataGrid(Grid grid, ExportHeaderInfo headerInfo, Section imageSection, double fontSize)
        {
            // This row leads the user grid and always shows the company name, with a separator
            // built from 7.
            var labelBlock = GetLabelBlock("export.pdf.company_name");
            var separatorBlock = GetSeparatorBlock(7);
            var userNameBlock = GetTextBlock(headerInfo.UserData.UserCompanyName);

            if (imageSection == null)
            {
                // When a logo is present, it becomes a fourth cell of this first row.
                grid.Add(new GridRow(labelBlock, separatorBlock, userNameBlock) {Font = CustomFontStyle(fontSize)});
            }
            else
            {
                grid.Add(new GridRow(labelBlock, separatorBlock, userNameBlock, imageSection) {Font = CustomFontStyle(fontSize)});
            }
        }

        /// <summary>
        /// A first row holds a label, a separator block built from rowAmount and the value, all in
        /// the given font size. Later rows added by AddGridRow leave out the separator cell.
        /// </summary>
        private void AddFirstRow(Grid grid, string labelKey, string info, int rowAmount, double fontSize)
        {
            var labelBlock = GetLabelBlock(labelKey);
            var separatorBlock = GetSeparatorBlock(rowAmount);
            var infoBlock = GetTextBlock(info);

            grid.Add(new GridRow(labelBlock, separatorBlock, infoBlock) {Font = CustomFontStyle(fontSize)});
        }

        private Grid GetThreeColumnGrid(Length imageWidth)
        {
            // The label column is 3.5 cm and the separator column 0.2 cm. The value column takes
            // the remaining width, and the last column matches the logo width.
            return new Grid(Length.FromCentimeters(3.5), Length.FromCentimeters(0.2), Length.Auto, imageWidth)
            {
                Class = "HeaderPageGridStyle"
            };
        }

        /// <summary>
        /// A null list adds no row. Otherwise the items are joined with ", ", so ["a","b"] prints
        /// "a, b".
        /// </summary>
        private void AddGridRow(Grid grid, string labelKey, List<string> tags)
        {
            if (tags == null)
            {
                Logger?.LogInformation("Tags are Null!");
                return;
            }

            var tag = string.Join(", ", tags);
            AddGridRow(grid, labelKey, tag, _textSize);
        }

        private void AddGridRowWithHyperLink(Grid grid, string labelKey, string coordinates, string link, double fontSize)
        {
            var labelBlock = GetLabelBlock(labelKey);
            var coordinatesBlock = GetTextBlock(coordinates);
            coordinatesBlock.Color = RgbColors.Blue;
            // The coordinates appear as blue text linked to the given URI.
            coordinatesBlock.Link = new LinkUri(link);

            grid.Add(new GridRow(labelBlock, coordinatesBlock) {Font = CustomFontStyle(fontSize)});
        }

        /// <summary>
        /// Skips null or empty values, so optional fields leave no blank row.
        /// </summary>
        private void CheckAndAddRow(Grid grid, string labelKey, string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                return;
            }

            AddGridRow(grid, labelKey, info);
        }

        private void AddGridRow(Grid grid, string labelKey, string info)
        {
            AddGridRow(grid, labelKey, info, _textSize);
        }

        private void AddGridRow(Grid grid, string labelKey, string info, double fontSize)
        {
            var labelBlock = GetLabelBlock(labelKey);
            var infoBlock = GetTextBlock(info);

            grid.Add(new GridRow(labelBlock, infoBlock) {Font = CustomFontStyle(fontSize)});
        }

        /// <summary>
        /// Uses the 12-point header size, as in the Disto creation-date row.
        /// </summary>
        private void AddFirstRow(Grid grid, string labelKey, string info, int rowAmount)
        {
            AddFirstRow(grid, labelKey, info, rowAmount, _headerTextSize);
        }

        private static Grid GetFooterGrid()
        {
            // Half the width holds the "powered by" text, the Auto column holds the right-aligned
            // "Page N/", and the 15-pixel column holds the total, so the last two read as one.
            return new Grid(Length.FromPercentage(50), Length.Auto, Length.FromPixels(15))
            {
                Padding = new Thickness(2),
                InnerBorderColor = RgbColors.Transparent
            };
        }

        private static Grid HeaderGrid()
        {
            // A single full-width column with transparent inner borders.
            return new Grid(Length.FromPercentage(100))
            {
                CellPadding = new Thickness(5),
                Align = Align.Center,
                InnerBorderColor = RgbColors.Transparent
            };
        }
    }
}
