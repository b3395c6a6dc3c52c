/*
 * Reference data for a wall opening, carrying its builder memento and measurement type, both
 * read-only after construction.
 */
using Zalvalix.Service.AppController.Modules.Disto;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchWallOpeningReference : ReferenceDataContainer
    {
        private readonly WallOpeningBuilderMemento _memento;
        private readonly EMeasurementType _measurementType;

        public SketchWallOpeningReference(WallOpeningBuilderMemento memento, EMeasurementType measurementType)
        {
            _memento = memento;
            _measurementType = measurementType;
        }

        public WallOpeningBuilderMemento Memento
        {
            get { return _memento; }
        }

        public EMeasurementType MeasurementType
        {
            get { return _measurementType; }
        }
    }
}
