/*
 * Lists the kinds of content a disto file can hold; members take implicit values from 0 in
 * declaration order.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum DistoFileContents
    {
        /// <summary>
        /// None is 0, so it is the default for an unset field of this type.
        /// </summary>
        None,
        Project,
        Scene,
        Plan,
        Document,
        ImageGroup,
        Mix,
        TiledPicture,
        Photo,
        PlanAndSketchOnPhoto,
        DocumentOnlyManaged,
        Page,
        DocumentAndScenes,
        RealityCapturePreview,
        SketchNormal,
        SketchHolding,
        SketchPdf,
        SketchImportPlan,
        DocumentCapture,
        FlyWithMe
    }
}
