/*
 * Builds one PDF report: a flow-layout document with fixed page margins, a per-instance resource
 * manager holding the two Roboto font resources, and a set of named class styles that callers
 * fetch through GetStyle. The constructor does all the setup. It registers the fonts first
 * (Helvetica stands in if the files fail to load), then a process-wide backup user font once, then
 * the header styles, the Disto styles for Disto reports only, and finally the common grid styles.
 * Callers add content to Document and call Write or ToFixedDocAndWrite to emit it to the stream
 * given at construction. Dispose then releases the document content and the resource manager. The
 * constructor and both write paths log their durations through the static PdfExportTimeLogger.
 */
using System;
using Apitron.PDF.Kit;
using Apitron.PDF.Kit.FixedLayout.PageProperties;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.Fonts;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;
using Apitron.PDF.Kit.Styles.Text;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;
using Apitron.PDF.Kit.Configuration;
using Color = Apitron.PDF.Kit.Styles.Color;
using Font = Apitron.PDF.Kit.Styles.Text.Font;

namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    public class PdfContext : IDisposable
    {
        private readonly FlowDocument _pdfDocument;
        /// <summary>
        /// Not readonly because Dispose disposes it and sets it to null; after Dispose the
        /// ResourceManager property returns null, so nothing may be registered or written through
        /// this context afterwards.
        /// </summary>
        private ResourceManager _resourceManager;
        /// <summary>
        /// Stream supplied by the caller and used by both write methods; nothing in this class
        /// disposes it, so the caller keeps ownership.
        /// </summary>
        private readonly Stream _output;
        private readonly ReportType _reportType;
        private readonly ILogger _logger;
        /// <summary>
        /// Static lock and flag shared by every PdfContext in the process, because EngineSettings
        /// is reached statically; together they limit the backup font registration to one success
        /// per process even when contexts are built concurrently.
        /// </summary>
        private static readonly object BackupFontLock = new object();
        private static bool _backupFontRegistered;

        public PdfContext(Stream output, ReportType reportType, ILogger logger)
        {
            this._logger = logger;
            // StartWatch restarts the single static section stopwatch in PdfExportTimeLogger, so
            // overlapping timings from several contexts share and reset the same watch.
            PdfExportTimeLogger.StartWatch("CreatePdfContext",this._logger);
            // Page margins of 2.3 cm on two opposite sides and 2 cm on the other two, in the
            // Thickness argument order.
            _pdfDocument = new FlowDocument
            {
                Margin = new Thickness(
                    Length.FromCentimeters(2.3),
                    Length.FromCentimeters(2),
                    Length.FromCentimeters(2.3),
                    Length.FromCentimeters(2)
                )
            };

            _resourceManager = new ResourceManager();
            _output = output;
            _reportType = reportType;

            // Fonts are registered under the resource IDs RobotoRegular and RobotoBold, the same
            // names the Font objects from CustomFontStyle and CustomHeaderFontStyle use. Either
            // branch of RegisterFonts therefore leaves the styles with a resource of that name.
            RegisterFonts();
            RegisterBackupFonts(PdfDocumentHelper.AsianFontPath);
            RegisterHeaderStyles();

            // The Disto styles exist only for Disto reports; for any other type
            // GetStyle("DistoGridLine") and the other Disto names return null.
            if (reportType == ReportType.Disto)
            {
                RegisterDistoDocumentStyles();
            }

            // The common grid styles are registered for every report type, after the type-specific
            // ones.
            RegisterDocumentStyles();
            PdfExportTimeLogger.StopWatch("CreatePdfContext", this._logger);
        }

        public FlowDocument Document => _pdfDocument;

        public ResourceManager ResourceManager => _resourceManager;

        public ReportType Type => _reportType;

        /// <summary>
        /// Writes the flow document straight to the output as PDF 1.7 in one call, using the fonts
        /// in the resource manager; the section is timed under the label SavePdf.
        /// </summary>
        public void Write()
        {
            PdfExportTimeLogger.StartWatch("SavePdf", this._logger);
            this._pdfDocument.Write(_output, _resourceManager, null, PdfStandard.Pdf_1_7);
            this._logger?.LogInformation("Pdf export complete!");
            PdfExportTimeLogger.StopWatch("SavePdf", this._logger);
        }

        /// <summary>
        /// Alternative to Write: it first lays the flow document out into a FixedDocument, then
        /// saves that to the output and disposes it. It uses the same SavePdf timing label, so a
        /// log cannot tell the two paths apart.
        /// </summary>
        public void ToFixedDocAndWrite()
        {
            PdfExportTimeLogger.StartWatch("SavePdf", this._logger);
            FixedDocument fixedDocument = this._pdfDocument.ToFixedDocument(this._resourceManager, null, PdfStandard.Pdf_1_7);
            fixedDocument.Save(_output);
            fixedDocument.Dispose();
            PdfExportTimeLogger.StopWatch("SavePdf", this._logger);
        }

        public void PageBreak()
        {
            _pdfDocument.Add(new PageBreak());
        }

        /// <summary>
        /// Takes the bare style name and adds the class-selector dot before the lookup. For
        /// example, GetStyle("GridStyle") looks up ".GridStyle". An unregistered name returns null
        /// rather than throwing, so callers must handle null.
        /// </summary>
        public Style GetStyle(string styleName)
        {
            var styleKey = GetStyleClassSelector(styleName);

            if (Document.StyleManager.RegisteredStyles.ContainsKey(styleKey))
            {
                return Document.StyleManager.RegisteredStyles[styleKey];
            }

            return null;
        }

        /// <summary>
        /// Clears the document content and drops the resource manager; an explicit full garbage
        /// collection follows to reclaim the large document and font data at once.
        /// </summary>
        public void Dispose()
        {
            _pdfDocument.Clear();

            _resourceManager?.Dispose();
            _resourceManager = null;
            GC.Collect();
        }

        /// <summary>
        /// Both custom fonts share one try block, so a failure on either file switches both
        /// resource IDs to the Helvetica standard fonts (regular and bold).
        /// </summary>
        private void RegisterFonts()
        {
            try
            {
                RegisterCustomFont("RobotoRegular", PdfDocumentHelper.RobotoFontPath);
                RegisterCustomFont("RobotoBold", PdfDocumentHelper.RobotoBoldFontPath);
            }
            catch (Exception e)
            {
                _logger?.LogWarning("Fonts could not be loaded, StandardFonts used!", e);
                RegisterStandardFont("RobotoRegular", StandardFonts.Helvetica);
                RegisterStandardFont("RobotoBold", StandardFonts.Helvetica_Bold);
            }
        }

        /// <summary>
        /// Registers the font file at the given path as a process-wide user font and maps it with
        /// the key "kaiu" and the wildcard "*" in EngineSettings.UserFontMappings. Any exception is
        /// logged as a warning and swallowed, so the context still builds without it.
        /// </summary>
        private void RegisterBackupFonts(string font)
        {
            try
            {
                lock (BackupFontLock)
                {
                    // Checked inside the lock so that two contexts built at once cannot both
                    // register the font and append the mapping twice.
                    if (_backupFontRegistered)
                    {
                        return;
                    }

                    // FileMode.Open throws when the file is missing. The flag then stays false, so
                    // every later context retries and logs the warning again.
                    using (var stream = File.Open(font, FileMode.Open))
                    {
                        EngineSettings.RegisterUserFont(stream);

                        // The mapping is appended once per process, together with the font.
                        EngineSettings.UserFontMappings.Add(new KeyValuePair<string, string[]>("kaiu", new[] { "*" }));
                        // Set only after the font and its mapping are both registered, so a failed
                        // attempt is not recorded as done.
                        _backupFontRegistered = true;
                    }
                }
            }
            catch (Exception e)
            {
                _logger?.LogWarning("Backup Fonts could not be loaded!", e);
            }
        }

        #region CreateStyles

        /// <summary>
        /// Each key is the class selector made by GetStyleClassSelector, for example
        /// ".TitelBoxStyle", and callers read it back through GetStyle with the bare name. The
        /// header font sizes come from CustomHeaderFontStyle, so these styles use the RobotoBold
        /// resource.
        /// </summary>
        private void RegisterHeaderStyles()
        {
            Document.StyleManager.RegisterStyle(GetStyleClassSelector("TitelBoxStyle"), new Style
            {
                Align = Align.Left,
                VerticalAlign = VerticalAlign.Middle,
                Color = RgbColors.Black,
                Font = CustomHeaderFontStyle(14),
                Margin = new Thickness(0, 7, 0, 0)
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("TitelGridStyle"), new Style
            {
                Align = Align.Left,
                VerticalAlign = VerticalAlign.Middle,
                Margin = new Thickness(0, 10, 0, 10),
                BorderColor = GetTransparent(),
                InnerBorderColor = GetTransparent()
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("TitleIconStyle"), new Style
            {
                Align = Align.Left,
                Margin = new Thickness(0, 10, 0, 10),
                VerticalAlign = VerticalAlign.Middle
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("HeaderPageGridStyle"), new Style
            {
                Align = Align.Left,
                VerticalAlign = VerticalAlign.Top,
                BorderColor = GetTransparent(),
                InnerBorderColor = GetTransparent(),
                Margin = new Thickness(0, 20, 0, 20),
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("imageSectionStyle"), new Style
            {
                Align = Align.Right,
                VerticalAlign = VerticalAlign.Top,
                Height = 70,
                Width = 120,
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("mapSectionStyle"), new Style
            {
                Align = Align.Center,
                Border = Border.Solid,
                InnerBorderColor = RgbColors.Black,
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("pageFooter"), new Style
            {
                Font = CustomFontStyle(7),
                Color = RgbColors.DarkGray,
                Align = Align.Center,
            });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("WarningMessageStyle"), new Style
            {
                Align = Apitron.PDF.Kit.Styles.Appearance.Align.Left,
                VerticalAlign = VerticalAlign.Middle,
                Color = RgbColors.Black,
                Font = CustomHeaderFontStyle(9),
                Margin = new Thickness(7, 7, 0, 0)
            });
        }

        /// <summary>
        /// Grid styles shared by all report types: a full-width borderless grid, a header row with
        /// thicker top and bottom rules, separator rows, body cells with a thin top rule, and 1 cm
        /// measurement icons.
        /// </summary>
        private void RegisterDocumentStyles()
        {
            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridStyle"),
                new Style
                {
                    Width = Length.FromPercentage(100),
                    VerticalAlign = VerticalAlign.Middle,
                    Border = Border.None,
                    InnerBorder = Border.None,
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridHeaderRowStyle"),
                new Style
                {
                    BorderBottom = new Border(1.6),
                    BorderTop = new Border(1.6),
                    BorderColor = RgbColors.Black,
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridHeaderCellStyle"),
                new Style
                {
                    Font = CustomHeaderFontStyle(12),
                    Padding = new Thickness(5, 2, 0, 2)
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridSeparatorRowStyle"),
                new Style
                {
                    Align = Align.Left,
                    BorderBottom = new Border(1.4),
                    BorderColor = RgbColors.Black,
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridSeparatorRowCellStyle"),
                new Style
                {
                    Align = Align.Left,
                    BorderTop = new Border(1.4),
                    BorderColor = RgbColors.Black,
                    Font = CustomHeaderFontStyle(10),
                    Padding = new Thickness(5, 2, 0, 0)
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridCellStyle"),
                new Style
                {
                    BorderTop = new Border(0.8),
                    BorderColor = RgbColors.Black,
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridCellTextBlockStyle"),
                new Style
                {
                    Font = CustomFontStyle(10),
                    Padding = new Thickness(5, 8, 0, 2)
                });

            Document.StyleManager.RegisterStyle(GetStyleClassSelector("GridMeasurementIconStyle"),
                new Style
                {
                    Height = Length.FromCentimeters(1),
                    Width = Length.FromCentimeters(1),
                    Align = Align.Right,
                    VerticalAlign = VerticalAlign.Middle,
                    Margin = new Thickness(5, 2, 2, 5)
                });
        }

        /// <summary>
        /// Registered through _pdfDocument.StyleManager, which is the same object the Document
        /// property returns, so these styles land in the same registry as the others.
        /// </summary>
        private void RegisterDistoDocumentStyles()
        {
            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridLine"),
                new Style
                {
                    BorderBottom = new Border(1.25),
                    BorderColor = RgbColors.Black,
                });

            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridTextBlockHeaderStyle"),
                new Style
                {
                    Font = CustomHeaderFontStyle(12),
                });

            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridTextBlockStyle"),
                new Style
                {
                    Font = CustomFontStyle(10),
                    VerticalAlign = VerticalAlign.Middle,
                });

            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridIconStyle"),
                new Style
                {
                    Height = 40,
                    Width = 40,
                    Align = Align.Center,
                });

            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridIconSectionStyle"),
                new Style
                {
                    Align = Align.Center,
                    VerticalAlign = VerticalAlign.Middle,
                });

            _pdfDocument.StyleManager.RegisterStyle(GetStyleClassSelector("DistoGridImageStyle"),
                new Style
                {
                    Align = Align.Right,
                    VerticalAlign = VerticalAlign.Middle,
                    Height = 120,
                    Width = 120,
                });
        }

        #endregion CreateStyles

        #region StyleHelper

        /// <summary>
        /// Builds a style font that names the RobotoRegular resource. The actual glyphs come from
        /// whichever font RegisterFonts placed under that ID.
        /// </summary>
        private Font CustomFontStyle(double fontSize)
        {
            return new Font("RobotoRegular", fontSize);
        }

        private Font CustomHeaderFontStyle(double fontSize)
        {
            return new Font("RobotoBold", fontSize);
        }

        /// <summary>
        /// The font file is read from fontPath, and any failure to load it surfaces as the
        /// exception that RegisterFonts catches.
        /// </summary>
        private void RegisterCustomFont(string resourceId, string fontPath)
        {
            var interpolationFont = new Apitron.PDF.Kit.FixedLayout.Resources.Fonts.Font(resourceId, fontPath);
            ResourceManager.RegisterResource(interpolationFont);
        }

        private void RegisterStandardFont(string resourceId, StandardFonts fontName)
        {
            var standardFont = new Apitron.PDF.Kit.FixedLayout.Resources.Fonts.Font(resourceId, fontName);
            ResourceManager.RegisterResource(standardFont);
        }

        /// <summary>
        /// Turns a bare name into a class selector, for example "pageFooter" becomes ".pageFooter";
        /// registration and GetStyle both go through it, so the two always agree on the key.
        /// </summary>
        private string GetStyleClassSelector(string className)
        {
            return $".{className}";
        }

        private Color GetTransparent()
        {
            return RgbColors.Transparent;
        }

        #endregion StyleHelper
    }
}
