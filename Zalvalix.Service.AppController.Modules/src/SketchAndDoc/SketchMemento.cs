/*
 * Captures a sketch for later restore: the document, a cancel flag, and a memento of the active
 * builder. The public fields are what XmlSerializer writes. The wrapper properties are marked
 * XmlIgnore, so each value is serialized once. Setting Builder keeps one kind of memento according
 * to the builder's runtime type. Reading Builder rebuilds a builder from whichever memento is
 * present.
 */
using System.Xml.Serialization;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchMemento
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SketchMemento));
        public Document _document;
        public SketchBuilderMemento _builderMemento;
        public SketchPolygonBuilderMemento _sketchPolygonBuilderMemento;
        public WallOpeningBuilderMemento _wallOpeningBuilderMemento;
        public bool _hasCancelFlag;

        [XmlIgnore]
        public Document Document
        {
            get
            {
                return _document;
            }
            set
            {
                _document = value;
            }
        }

        [XmlIgnore]
        public DrawingSketchBuilder Builder
        {
            // Checks in a fixed order: polygon memento, then wall-opening memento, then generic
            // memento. Each read calls RestoreBuilder again. If no memento is set, it logs a
            // warning and returns the shared empty builder.
            get
            {
                if (_sketchPolygonBuilderMemento != null)
                {
                    return _sketchPolygonBuilderMemento.RestoreBuilder();
                }
                if (_wallOpeningBuilderMemento != null)
                {
                    return _wallOpeningBuilderMemento.RestoreBuilder();
                }
                if (_builderMemento != null)
                {
                    return _builderMemento.RestoreBuilder();
                }

                Logger.Warn("Invalid Memento state detected");
                return DrawingSketchBuilder.SketchEmptyBuilder;
            }
            // Writes only the field that matches the builder's type and leaves the other memento
            // fields untouched. For any type other than the three checked, it logs a warning and
            // stores nothing.
            set
            {
                var builder = value;

                var sketchPolygonBuilder = builder as SketchPolygonBuilder;
                var wallOpeningBuilder = builder as WallOpeningBuilder;
                var sketchEmptyBuilder = builder as SketchEmptyBuilder;

                if (sketchPolygonBuilder != null)
                {
                    _sketchPolygonBuilderMemento = (SketchPolygonBuilderMemento)sketchPolygonBuilder.GetMemento();
                }
                else if (wallOpeningBuilder != null)
                {
                    _wallOpeningBuilderMemento = (WallOpeningBuilderMemento)wallOpeningBuilder.GetMemento();
                }
                else if (sketchEmptyBuilder != null)
                {
                    _builderMemento = builder.GetMemento();
                }
                else
                {
                    Logger.Warn("Unknown builder detected");
                }
            }
        }

        [XmlIgnore]
        public bool CancelFlag
        {
            get { return _hasCancelFlag; }
            set { _hasCancelFlag = value; }
        }
    }
}
