/*
 * RestoreBuilder returns DrawingSketchBuilder.SketchEmptyBuilder unless a subclass overrides the
 * virtual method.
 */
namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchBuilderMemento
    {
        public virtual DrawingSketchBuilder RestoreBuilder()
        {
            return DrawingSketchBuilder.SketchEmptyBuilder;
        }
    }
}
