/*
 * Names the DXF resources that DeployEmbeddedResources deploys: Marker first, then PaperSpace.
 */
namespace Zalvalix.Service.CadExport.Resources
{
    class CadResourceConstants
    {
        internal const string Marker = "Marker.dxf";
        internal const string PaperSpace = "PaperSpace.dxf";

        public static string[] DeployedResources = new[]
        {
            Marker,
            PaperSpace
        };
    }
}
