/*
 * Formats one IMU sketch measurement as a numbered list row for a dialog, and passes a remove
 * request for it to a callback supplied by the owner. GetLocalizedMeasurement shows either the
 * height with a room-height label, or the horizontal length with a corner glyph chosen from the
 * snapped angle to the previous measurement.
 */
using System;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Service.Imu;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom
{
    public class ImuDialogItemViewModel : ViewModelBase
    {
        private readonly Action<ImuSketchMeasurement> _removeAction;
        private readonly ImuSketchMeasurement _measurement;

        public ImuDialogItemViewModel(ImuSketchMeasurement measurement, Action<ImuSketchMeasurement> removeAction)
        {
            _measurement = measurement;
            _removeAction = removeAction;
        }

        public bool CanBeDeleted => _measurement.CanBeDeleted;

        /// <summary>
        /// The position is zero-based and shown one-based: position 0 of a height measurement
        /// yields "1)   &lt;height&gt;   &lt;room height text&gt;", and a null measurement yields
        /// an empty string.
        /// </summary>
        public string GetLocalizedMeasurement(int position)
        {
            if (_measurement == null)
            {
                return string.Empty;
            }

            // Sets the shared angle unit for every later NumberLocalization call, not just the
            // ones in this method.
            NumberLocalization.SelectedAngleUnit = DataModel.Localization.AngleUnit.Gradian;
            var distance = NumberLocalization.GetText(_measurement.GetHorizontalLength(), DataModel.Localization.MeasureType.Length);

            if (_measurement.IsHeight)
            {
                var height = NumberLocalization.GetText(_measurement.GetHeight(), DataModel.Localization.MeasureType.Length);
                var roomHeight = TextLocalization.GetLocalizedText("sketch.smart_room.room_height");
                return $"{position + 1})   {height}   {roomHeight}";
            }

            var cornerType = GetCornerType(_measurement.SnappedAngleToPrevious);

            return $"{position + 1})   {distance}   {cornerType}";
        }

        /// <summary>
        /// Maps 90 and -90 to two different corner glyphs and maps 0 or 180 to a straight line; any
        /// other angle gives an empty suffix.
        /// </summary>
        private string GetCornerType(double snappedAngle)
        {
            if (Equals(snappedAngle, 90))
            {
                return "┛";
            }

            if (Equals(snappedAngle, -90))
            {
                return "┓";
            }

            if (Equals(snappedAngle, 0) || Equals(snappedAngle, 180))
            {
                return "━";
            }

            return string.Empty;
        }

        /// <summary>
        /// The angle goes through Angle.NormalRelative and the reference goes through
        /// UnitConverter.GradToRad. They count as equal when they differ by less than 1e-8, so
        /// exact floating-point equality is not required.
        /// </summary>
        private bool Equals(double angleInRad, double angleInDeg)
        {
            return Math.Abs(Angle.NormalRelative(angleInRad) - UnitConverter.GradToRad(angleInDeg)) < 1e-8;
        }

        public void Remove()
        {
            _removeAction.Invoke(_measurement);
        }
    }
}
