/*
 * An empty class with only a parameterless constructor.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentGallerySceneItem
    {
        public DocumentGallerySceneItem()
        {
        }
    }
}
