/*
 * Creates an IExportImageAccessor for the Scene passed in.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.Export
{
    public interface ISceneAccessorFactory
    {
        IExportImageAccessor CreateImageAccessor(Scene scene);
    }
}
