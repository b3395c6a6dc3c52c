/*
 * Names the sources a sketch plan can come from: the camera, a gallery picture, or a PDF.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public enum ESketchImportPlanType
    {
        Camera,
        ImportPictureFromGallery,
        ImportPdf,
    }
}
