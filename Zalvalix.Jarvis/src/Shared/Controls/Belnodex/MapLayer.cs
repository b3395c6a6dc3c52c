/*
 * Abstract base for each layer in a composite window. It holds the executor, the camera, a fixed
 * layer id and a changeable composite id that address every command it sends. Subclasses implement
 * Configure and may override the binding and initialization hooks, which do nothing by default.
 * InitDone is set by the Configure overrides in MapFeatureLayer and MapImageLayer and gates their
 * later work.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class MapLayer:ViewModelBase
    {
        #region Fields

        protected readonly ICommandExecutor Executor;
        protected readonly CameraModel Camera;

        protected readonly int LayerId;
        /// <summary>
        /// Not readonly, so UpdateCompositeId can point later commands at another composite.
        /// </summary>
        protected int CompositeId;

        protected bool InitDone;

        #endregion Fields

        public abstract void Configure();

        protected MapLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera)
        {
            Executor = executor;

            CompositeId = compositeId;
            LayerId = layerId;
            Camera = camera;
        }

        public void UpdateCompositeId(int compositeId)
        {
            CompositeId = compositeId;
        }

        public virtual void SetupBinding()
        {
        }

        public virtual void ReleaseBinding()
        {
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Destroys the layer with this LayerId in the current composite by sending the command as
        /// JSON; the layer object itself stays usable for recreation.
        /// </summary>
        protected void RemoveLayer()
        {
            // Remove the layer
            var cmd = new CmdDestroyLayer
            {
                DestroyLayer = new DestroyLayer() {Id = LayerId}
            };

            var cmdStr = cmd.ToJson();
            Executor.ExecuteJsonCommand(cmdStr, CompositeId, false);
        }
    }
}
