/*
 * Backs the smart-room sketch dialog by exposing the model's measurement list and live IMU angles,
 * and by holding the finish, cancel, remove and distance callbacks from the caller. The owner
 * calls UpdateImuDate when orientation data changes and UpdateMeasurementData when the measurement
 * list changes. Each of these re-checks the model's line count and then raises its own event, so
 * the view re-reads the matching properties.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.Imu;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom
{
    public class SmartRoomDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// Finish becomes available once the model reports at least this many lines: a LineCount of
        /// 1 keeps it off, and 2 turns it on.
        /// </summary>
        private const int MinLinesToComplete = 2;
        private readonly string _cancelTextId;
        private readonly string _finishTextId;
        private readonly ISmartRoomDialogModel _model;
        private readonly Action _finishAction;
        private readonly Action _cancelAction;
        private readonly Action<ImuSketchMeasurement> _removeAction;
        private readonly Action _distAction;

        private bool _finishAccessibility;

        public event EventHandler? MeasurementsChanged;

        public event EventHandler? ImuDataChanged;

        public event EventHandler? FinishAccessibillityChanged;

        public string CancelText => TextLocalization.GetLocalizedText(_cancelTextId);

        public string FinishText => TextLocalization.GetLocalizedText(_finishTextId);

        public IList<ImuSketchMeasurement> Measurements => _model.Measurements;

        public Action FinishAction => _finishAction;

        public Action CancelAction => _cancelAction;

        public Action<ImuSketchMeasurement> RemoveAction => _removeAction;

        /// <summary>
        /// Triggers a distance measurement from the dialog's Dist button; null when the caller
        /// gives no measure action.
        /// </summary>
        public Action DistAction => _distAction;

        /// <summary>
        /// Reformats roll, pitch and yaw on every read as "R=…, P=…, Y=…". As a side effect, it
        /// sets the shared NumberLocalization angle unit.
        /// </summary>
        public string ImuData
        {
            get
            {
                NumberLocalization.SelectedAngleUnit = DataModel.Localization.AngleUnit.Gradian;
                var roll = NumberLocalization.GetText(_model.ImuData.Roll, DataModel.Localization.MeasureType.Angle);
                var pitch = NumberLocalization.GetText(_model.ImuData.Pitch, DataModel.Localization.MeasureType.Angle);
                var yaw = NumberLocalization.GetText(_model.ImuData.Yaw, DataModel.Localization.MeasureType.Angle);

                return $"R={roll}, P={pitch}, Y={yaw}";
            }
        }

        public bool IsMeasurementAllowed => _model.IsMeasurementAllowed;

        /// <summary>
        /// The setter raises FinishAccessibillityChanged only on an actual change, so repeated
        /// updates with the same line count raise no event.
        /// </summary>
        public bool FinishAccessibility
        {
            get => _finishAccessibility;
            private set
            {
                if (_finishAccessibility != value)
                {
                    _finishAccessibility = value;
                    NotifyFinsihAccessibilityChanged();
                }
            }
        }

        private void NotifyFinsihAccessibilityChanged()
        {
            FinishAccessibillityChanged?.Invoke(this, EventArgs.Empty);
        }

        public SmartRoomDialogViewModel(string cancelTextId, string finishTextId, ISmartRoomDialogModel model, Action finishAction, Action cancelAction, Action<ImuSketchMeasurement> removeAction, Action distAction = null)
        {
            _cancelTextId = cancelTextId;
            _finishTextId = finishTextId;
            _model = model;
            _finishAction = finishAction;
            _cancelAction = cancelAction;
            _removeAction = removeAction;
            _distAction = distAction;
            // Runs before any handler can be attached, so the starting state is visible only
            // through the property and never through the event.
            EvaluateFinishAccessibility();
        }

        private void EvaluateFinishAccessibility()
        {
            FinishAccessibility = (_model.LineCount >= MinLinesToComplete);
        }

        /// <summary>
        /// When FinishAccessibillityChanged fires, it fires before ImuDataChanged, so
        /// ImuDataChanged handlers already see the updated FinishAccessibility;
        /// UpdateMeasurementData keeps the same order.
        /// </summary>
        public void UpdateImuDate()
        {
            EvaluateFinishAccessibility();
            NotifyImuDataChanged();
        }

        private void NotifyImuDataChanged()
        {
            ImuDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateMeasurementData()
        {
            EvaluateFinishAccessibility();
            NotifyMeasurementsChanged();
        }

        private void NotifyMeasurementsChanged()
        {
            MeasurementsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
