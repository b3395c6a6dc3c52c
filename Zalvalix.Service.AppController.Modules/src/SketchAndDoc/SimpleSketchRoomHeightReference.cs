/*
 * Adds no members; a distinct ReferenceDataContainer type whose constructor only calls the base.
 */
using Zalvalix.Service.AppController.Modules.Disto;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SimpleSketchRoomHeightReference : ReferenceDataContainer
    {
        public SimpleSketchRoomHeightReference() : base() {}
    }
}
