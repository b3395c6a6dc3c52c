/*
 * Names the three font files the PDF export uses, and lists them together in DeployedResources.
 */
namespace Zalvalix.Service.PdfExport.Resources
{
    public class PdfResourceConstants
    {
        internal const string FontRobotoRegular = "Roboto-Regular.ttf";
        internal const string FontRobotoBold = "Roboto-Bold.ttf";
        internal const string FontAsianRegular = "kaiu.ttf";

        public static string[] DeployedResources =
        {
            FontRobotoRegular,
            FontRobotoBold,
            FontAsianRegular
        };
    }
}
