using System;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Service.AppController.Modules.JarvisSketch;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P
{
    public abstract partial class PageSketchP2PViewModelBase<TModel> where TModel : PageJarvisP2PModel
    {
        /// <summary>
        /// The model's measuring thread waits on the tilt alert until ContinueMeasurement or
        /// CancelMeasurement is called. When the user has switched the alert off, the measurement
        /// goes on without asking.
        /// </summary>
        void OnTiltAlert(object sender, EventArgs e)
        {
            Model.ShouldShowTiltDialog = _shouldShowTiltDialogAgain;
            if (!_shouldShowTiltDialogAgain)
            {
                Model.ContinueMeasurement();
                return;
            }

            var vm = new YesNoDialogViewModel(Model.CancelMeasurement, Model.ContinueMeasurement,
                "sketch.p2p.tilt_alert_title",
                "sketch.p2p.tilt_alert_description",
                "sketch.p2p.cancel",
                "sketch.p2p.ok")
            {
                Name = "TiltAlertDialog",
                OnSwitchChangedAction = SwitchYesNoDialogStateChanged
            };

            NotifyShowYesNoDialog(vm);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        /// <summary>
        /// The last undo step would take back a finished secure station. Only "yes" removes its
        /// secure points; "no" keeps everything as it is.
        /// </summary>
        void AskForUndoSecurePoints()
        {
            var vm = new YesNoDialogViewModel(() => { }, () => Model.P2PController.UndoSecurePoints(),
                "sketch.p2p.undo_secure_points.title",
                "sketch.p2p.undo_secure_points.description",
                "sketch.p2p.cancel",
                "sketch.p2p.undo")
            {
                Name = "UndoSecurePointsDialog"
            };

            NotifyShowYesNoDialog(vm);
        }
    }
}
