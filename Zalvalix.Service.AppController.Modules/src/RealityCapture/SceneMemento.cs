/*
 * Saves a scene together with the state of whichever drawing builder was active, and restores that
 * builder later. SetBuilder asks the builder for its memento and stores it in the field for that
 * builder type. GetBuilder checks those fields in a fixed order and rebuilds from the first one
 * that is set. The fields are public so that XmlSerializer can write and read them.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvatia.Framework.Logging;
using System.Xml.Serialization;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneMemento
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SceneMemento));

        /// <summary>
        /// The scene is serialized through this public field. The Scene property below is marked
        /// XmlIgnore so the scene is not written a second time.
        /// </summary>
        public Scene _scene;

        public SceneBuilderMemento _builderMemento;

        public SceneLineBuilderMemento _sceneLineBuilderMemento;

        public SceneAreaBuilderMemento _sceneAreaBuilderMemento;

        public SceneEnhanceBuilderMemento _sceneEnhanceBuilderMemento;

        [XmlIgnore]
        public Scene Scene
        {
            get { return _scene; }
            set { _scene = value; }
        }

        /// <summary>
        /// The order is enhance, area, line, then generic. SetBuilder never clears the other
        /// fields. So if an area memento was stored and a line memento is stored afterwards, this
        /// still restores the area builder.
        /// </summary>
        public DrawingSceneBuilder GetBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
        {
            if (_sceneEnhanceBuilderMemento != null)
            {
                return _sceneEnhanceBuilderMemento.RestoreBuilder();
            }
            if (_sceneAreaBuilderMemento != null)
            {
                return _sceneAreaBuilderMemento.RestoreBuilder(service, zoom, perspectiveGridEnabled);
            }
            if (_sceneLineBuilderMemento != null)
            {
                return _sceneLineBuilderMemento.RestoreBuilder(service, zoom, perspectiveGridEnabled);
            }
            if (_builderMemento != null)
            {
                return _builderMemento.RestoreBuilder();
            }
            // This is reached only when no memento field is set, for example on a new memento that
            // SetBuilder has never been given.
            Logger.Warn("Invalid Memento state detected");
            return DrawingSceneBuilder.Empty;
        }

        public void SetBuilder(DrawingSceneBuilder builder)
        {
            var sceneLineBuilder = builder as SceneLineBuilder;
            if (sceneLineBuilder != null)
            {
                // The result is cast with "as", so if GetMemento returns some other memento type,
                // this field becomes null.
                _sceneLineBuilderMemento = sceneLineBuilder.GetMemento() as SceneLineBuilderMemento;
                return;
            }

            var sceneAreaBuilder = builder as SceneAreaBuilder;
            if (sceneAreaBuilder != null)
            {
                _sceneAreaBuilderMemento = sceneAreaBuilder.GetMemento() as SceneAreaBuilderMemento;
                return;
            }

            var sceneEnhanceBuilder = builder as SceneEnhanceBuilder;
            if (sceneEnhanceBuilder != null)
            {
                _sceneEnhanceBuilderMemento = sceneEnhanceBuilder.GetMemento() as SceneEnhanceBuilderMemento;
                return;
            }

            var emptySceneBuilder = builder as EmptySceneBuilder;
            if (emptySceneBuilder != null)
            {
                // Only an EmptySceneBuilder is kept in the general _builderMemento field, and it
                // is restored by the parameterless RestoreBuilder.
                _builderMemento = builder.GetMemento();
                return;
            }

            // An unrecognised builder type leaves every field as it was, so a later GetBuilder
            // restores whatever was stored before.
            Logger.Warn("Unknown builder detected");
        }
    }
}
