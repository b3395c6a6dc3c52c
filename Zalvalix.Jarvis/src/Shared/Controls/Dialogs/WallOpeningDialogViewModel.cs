/*
 * Backs a full-screen dialog for editing a wall opening in a sketch drawing. The opening type and
 * direction properties read and write straight through to the DrawingSketchWallOpening passed in,
 * so changes land on that shared object at once. Width, height and distance from the ground are
 * formatted as localized lengths on each read. The owner calls Update after changing the opening
 * so ValuesChanged handlers re-read these values, and calls Close to raise CloseDialog.
 */
using System;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class WallOpeningDialogViewModel : DialogViewModel
    {
        private readonly Action _doneAction;
        private readonly Action _backAction;
        private readonly Action<EMeasurementType> _measurementAction;
        private readonly DrawingSketchWallOpening _drawingSketchWallOpening;

        public event EventHandler? ValuesChanged;

        public event EventHandler? CloseDialog;

        public WallOpeningDialogViewModel(Action doneAction, Action backAction, Action<EMeasurementType> measurementAction, DrawingSketchWallOpening drawingSketchWallOpening)
        {
            // Marks this dialog as full screen through the DialogType inherited from
            // DialogViewModel.
            DialogType = EDialogType.FullScreen;
            _doneAction = doneAction;
            _backAction = backAction;
            _measurementAction = measurementAction;
            _drawingSketchWallOpening = drawingSketchWallOpening;
        }

        public Action DoneAction => _doneAction;

        public Action BackAction => _backAction;

        /// <summary>
        /// Hands the kind of measurement requested from the dialog to the caller's callback.
        /// </summary>
        public Action<EMeasurementType> MeasurementAction => _measurementAction;

        public DrawingSketchWallOpening WallOpening => _drawingSketchWallOpening;

        /// <summary>
        /// No copy is kept: setting this changes WallOpeningType on the drawing object itself, and
        /// the change is seen by every holder of that object.
        /// </summary>
        public Zalvalix.DataModel.Common.DistoFileModel.WallOpeningType OpeningType
        {
            get => _drawingSketchWallOpening.WallOpeningType;
            set => _drawingSketchWallOpening.WallOpeningType = value;
        }

        public Zalvalix.DataModel.Common.DistoFileModel.DoorOpeningDirectionType OpeningDirection
        {
            get => _drawingSketchWallOpening.WallDirectionType;
            set => _drawingSketchWallOpening.WallDirectionType = value;
        }

        /// <summary>
        /// Formatted again on every read, so a newly measured width appears only after the view
        /// re-reads this property.
        /// </summary>
        public string LocalizedWidth => NumberLocalization.GetText(_drawingSketchWallOpening.Width, DataModel.Localization.MeasureType.Length);

        public string LocalizedHeight => NumberLocalization.GetText(_drawingSketchWallOpening.Height, DataModel.Localization.MeasureType.Length);

        public string LocalizedDistanceFromGround => NumberLocalization.GetText(_drawingSketchWallOpening.DistanceFromGround, DataModel.Localization.MeasureType.Length);

        public string DoorLabel => TextLocalization.GetLocalizedText("sketch.wallopening_dialog.door");

        public string WindowLabel => TextLocalization.GetLocalizedText("sketch.wallopening_dialog.window");

        public string WallOpeningLabel => TextLocalization.GetLocalizedText("sketch.wallopening_dialog.wall_opening");


        /// <summary>
        /// Only raises ValuesChanged; it changes no value itself.
        /// </summary>
        public void Update()
        {
            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Close()
        {
            CloseDialog?.Invoke(this, EventArgs.Empty);
        }
    }
}
