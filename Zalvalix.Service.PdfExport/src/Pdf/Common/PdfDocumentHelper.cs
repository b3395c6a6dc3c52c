/*
 * Holds the shared constants for PDF export: deployed font paths, font sizes, page and layout
 * dimensions, sketch drawing sizes and the style names that tie elements to their styles. The
 * const members are compiled into every place that reads them, so changing one needs callers in
 * other assemblies to be rebuilt. The three font paths are static fields instead, computed once
 * when the type is initialized. LineStyleHelper.DrawArrow reads ArrowLineLength, PaperUnit and
 * ArrowAngle from here to size arrowheads.
 */
using System;

namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    /// <summary>
    /// Helper class containing Pdf Constants.
    /// </summary>
    public class PdfDocumentHelper
    {
        /// <summary>
        /// These paths are resolved through PdfResourceHelper once, during type initialization, and
        /// not on each read. If that call throws, the first access to these fields raises
        /// TypeInitializationException and the type stays unusable.
        /// </summary>
        internal static string RobotoFontPath = Helpers.PdfResourceHelper.GetDeployedResourcePath("Roboto-Regular.ttf");
        internal static string RobotoBoldFontPath = Helpers.PdfResourceHelper.GetDeployedResourcePath("Roboto-Bold.ttf");
        internal static string AsianFontPath = Helpers.PdfResourceHelper.GetDeployedResourcePath("kaiu.ttf");

        internal const double FontSizeReportHeading = 14.0;
        internal const double FontSizeGridHeader = 12.0;
        internal const double FontSizeGridRow = 10.0;
        internal const double FontSizeFooter = 7.0;
        internal const double FontSizeLineText = 9.0;
        internal const double FontSizeLineSpacing = 2.0;

        internal const double LogoWidth = 120.0;
        internal const double LogoHeight = 70.0;

        internal const double DistoSnapshotColumnWidth = 125.0;
        internal const double SnapshotWidth = 120.0;
        internal const double SnapshotHeight = 120.0;
        internal const double DistoIconWidth = 40.0;
        internal const double DistoIconHeight = 40.0;

        /// <summary>
        /// This is the same 40 by 40 size as the Disto icon, but kept as separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        internal const double MeasurementIconWidth = 40.0;
        internal const double MeasurementIconHeight = 40.0;

        internal const double TableIconWidth = 1.0;
        internal const double TableIconHeight = 1.0;

        internal const double PageLeftMargin = 2.3;
        internal const double PageRightMargin = 2.3;
        internal const double PageTopMargin = 2.0;
        internal const double PageBottomMargin = 2.0;
        internal const double PageWidth = 465.11634000000004;
        internal const double PageHeight = 693.28662;

        internal const double Width100 = 100.0;
        internal const double Width50 = 50.0;

        internal const double PageTitleHeight = 2.0;
        internal const double TitelMargin = 10.0;
        /// <summary>
        /// This is the same value as MarkerHeight but a separate constant, so changing one does not
        /// change the other.
        /// </summary>
        internal const double TitleIconHeigth = 23.40208;

        internal const double TitelToPictureMargin = 3.0;
        internal const double TitelCenteringMargin = 7.0;
        internal const double HeaderGridMargin = 20.0;

        internal const double TableOpeningNumberIndent = 0.8;

        public const double MaxSketchWidth = 0.159;
        public const double MaxSketchHeight = 0.22;
        public const double PaperUnit = 2925.26;
        public const double BoundarySize = 0.005;
        public const double ScalingBarSpace = 0.005;
        public const double WallOpeningMeasurementBarOffset = 0.005;
        public const double SketchPointDiameter = 0.0005;
        public const double MarkerHeight = 23.40208;
        public const double MarkerTextSizeSmall = 9.0;/// for end of the wall opening and other small markers
        public const double MarkerTextSizeLarge = 12.0;
        public const double TextRise = 5.0;
        public const double SkaleBarTextRise = 3.0;
        public const double TextBoxMargin = 2.0;
        public const double AvgCharWidth = 4.0;
        /// <summary>
        /// DrawArrow multiplies this by PaperUnit to get the arrowhead wing length: 0.003 × 2925.26
        /// ≈ 8.78.
        /// </summary>
        public const double ArrowLineLength = 0.003;
        /// <summary>
        /// Each wing is drawn at the line angle plus or minus this 30 degrees, so the two wings
        /// enclose 60 degrees at the tip.
        /// </summary>
        public const double ArrowAngle = Math.PI / 6.0;
        public const double WallOpeningDepth = 0.2;
        /// <summary>
        /// This is π/50 radians, which is 3.6 degrees.
        /// </summary>
        public const double AngleTolerance = Math.PI / 50;
        public const double ExcavationLabelsOffSet = 0.1;

        /// -----------Document and Element Style Name----------------
        
        /// Page Footer Styles
        internal const string TitelBoxStyle = "TitelBoxStyle";
        internal const string TitelGridStyle = "TitelGridStyle";
        internal const string TitleIconStyle = "TitleIconStyle";
        internal const string HeaderPageGridStyle = "HeaderPageGridStyle";
        /// <summary>
        /// The stored string differs from the field name here, as it also does for GridRowStyle and
        /// GridIconStyle. The string is the style key, so trace a style by its value.
        /// </summary>
        internal const string LogoSectionStyle = "imageSectionStyle";
        internal const string MapSectionStyle = "mapSectionStyle";
        internal const string PageFooterStyle = "pageFooter";
        internal const string WarningMessage = "WarningMessageStyle";

        /// Disto Element Style
        internal const string DistoGridLine = "DistoGridLine";
        internal const string DistoGridTextBlockHeaderStyle = "DistoGridTextBlockHeaderStyle";
        internal const string DistoGridTextBlockStyle = "DistoGridTextBlockStyle";
        internal const string DistoGridIconStyle = "DistoGridIconStyle";
        internal const string DistoGridIconSectionStyle = "DistoGridIconSectionStyle";
        internal const string DistoGridImageStyle = "DistoGridImageStyle";

        /// Grid Style
        internal const string GridStyle = "GridStyle";
        internal const string GridHeaderRowStyle = "GridHeaderRowStyle";
        internal const string GridHeaderCellStyle = "GridHeaderCellStyle";
        internal const string GridSeparatorRowCellStyle = "GridSeparatorRowCellStyle";
        internal const string GridSeparatorRowStyle = "GridSeparatorRowStyle";
        internal const string GridRowStyle = "GridCellStyle";
        internal const string GridCellTextBlockStyle = "GridCellTextBlockStyle";
        internal const string GridIconStyle = "GridMeasurementIconStyle";

        public const double ThumbnailMaxScaleFactor = 1.5;
        public const double PortraitHeightMaxScaleFactor = 0.12;

        internal const string DocumentFontRi = "RobotoRegular";
        internal const string HeaderFontRi = "RobotoBold";

        /// <summary>
        /// These values match the ISO 216 A4 and A3 sizes in metres: A4 is 0.210 × 0.297 and A3 is
        /// 0.297 × 0.420, so A3 width equals A4 height.
        /// </summary>
        internal const double A4Width = 0.210;
        internal const double A4Height = 0.297;
        internal const double A3Width = 0.297;
        internal const double A3Height = 0.420;
   }
}
