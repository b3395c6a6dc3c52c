/*
 * Adds typed access to its 3D-measure parent on top of the P2P composite view-model. All other
 * behaviour comes from the base class, which gets the same parent as a plain P2P view-model.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchP2PMeasure3DCompositeViewModel : SketchP2PCompositeViewModel
    {
        /// <summary>
        /// Kept as the derived type so callers can reach members specific to 3D measuring without a
        /// cast.
        /// </summary>
        private readonly SketchP2PMeasure3DViewModel _parent;
        
        public SketchP2PMeasure3DCompositeViewModel(DrawingSketchLayer sketchLayer,
            ViewArea viewArea, SketchP2PMeasure3DViewModel parent, Zalvalix.Service.AppController.Modules.SketchAndDoc.MapHandler mapHandler,
            IP2PController p2PController)
            : base(sketchLayer, viewArea, parent, mapHandler, p2PController)
        {
            _parent = parent;
        }

        public SketchP2PMeasure3DViewModel Parent
        {
            get { return _parent; }
        }
    }
}
