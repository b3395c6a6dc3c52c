/*
 * Declares the editing layer under the sketch controller. It has one settable ActiveBuilder at a
 * time, described by the many Is...Active flags, and it takes touch input as World2DPoint
 * positions, some with string arrays of elements. It turns commands and measured values into
 * sketch elements. Five events report changes to the builder state, the element, the position,
 * snapping and the hidden corner. SetupBinding and ReleaseBinding form a matching pair.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Draws and edits the sketch: the active builder and layer, the touch input and the
    /// measurements put into the sketch.
    /// </summary>
    public interface ISketchDrawController
    {
        event EventHandler BuilderStateChanged;

        event EventHandler ElementChanged;

        event EventHandler PositionChanged;

        event EventHandler SnappingChanged;

        /// <summary>
        /// Unlike the other four events, this one carries a bool.
        /// </summary>
        event EventHandler<bool> HiddenCornerFinished;

        /// <summary>
        /// ActiveBuilder can be set, but ActiveLayer is read-only.
        /// </summary>
        DrawingSketchBuilder ActiveBuilder { get; set; }

        DrawingSketchLayer ActiveLayer { get; }

        bool IsCurrentLineMeasured { get; }

        bool IsPolygonMeasured { get; }

        bool IsPolygonBuilderActive { get; }

        bool IsPolygonPointBuilderActive { get; }

        bool IsPolygonLineBuilderActive { get; }

        bool IsSketchLabelBuilderActive { get; }

        bool IsSketchMarkerBuilderActive { get; }

        bool IsWallOpeningBuilderActive { get; }

        bool IsPointBuilderActive { get; }

        bool IsSketchLabelPopupActive { get; }

        bool NeedModify { get; }

        bool CanBeScrolled { get; }

        bool IsLongSelectedOrInMove { get; }

        bool IsSketchLabelSelected { get; }

        bool IsP2pLineSelected { get; }

        bool IsDoneSelectable { get; }

        bool IsFinished { get; }

        bool IsAreaPolyBuilderActive { get; }

        bool IsAnyBuilderActive { get; }

        bool ShowDefaultToolbar { get; }

        /// <summary>
        /// IsSnappingEnabled, SnappingRadius, LongPressMoveRadius and ActiveBuilder are the only
        /// writable properties; all the other state is read-only.
        /// </summary>
        bool IsSnappingEnabled { get; set; }

        string GetSelectedLabelText();

        double SnappingRadius { get; set; }

        bool FastTapRequested { get; }

        double LongPressMoveRadius { get; set; }

        void Remove();

        void UpdateAll();

        void Initalize();

        void RefreshEditLayer();

        void SaveHiddenCornerLine();

        /// <summary>
        /// Returns a bool and sits between SaveHiddenCornerLine and CancelHiddenCorner in the
        /// hidden-corner members.
        /// </summary>
        bool CanFixHiddenCorner();

        void Intersect();

        void DrawPolygon();

        void DrawArea();

        void DrawMarker();

        void AddText();

        void AddWallOpening();

        void CancelHiddenCorner();

        void Done();

        void Rotate();

        void CancelWallOpeningSelection();

        void Cancel();

        bool HandleBackPress();

        void Select(DrawingSketchPolygon polygon, DrawingSketchLine line);

        /// <summary>
        /// One overload names the SketchPolygon; the other takes only the height.
        /// </summary>
        void AddRoomHeight(SketchPolygon sketchPolygon, double roomHeight);

        void AddRoomHeight(double roomHeight);

        double GetRoomHeight();

        void HandleLineMeasurement(double measurement);

        /// <summary>
        /// Matches the line and polygon overload of ISketchController.HandleMeasurement argument
        /// for argument.
        /// </summary>
        void HandleLineMeasurement(SketchPolygon polygon, SketchLine line, double measurement);

        /// <summary>
        /// Contact, single move and no contact carry only a position. Long press, drop and single
        /// tap also carry a string array of elements.
        /// </summary>
        void OnContact(World2DPoint position);

        void OnSingleMove(World2DPoint position);

        void OnLongPress(string[] elements, World2DPoint position);

        void OnDropEvent(string[] elements, World2DPoint position);

        void OnSingleTap(string[] elements, World2DPoint position);

        void OnNoContact(World2DPoint position);

        void SetupBinding();

        void ReleaseBinding();

        /// <summary>
        /// Colour and thickness are ints, and the end style is set separately for the left and
        /// right ends.
        /// </summary>
        void SetSketchLineStyle(int lineColor, int lineThickness, LineEndStyle leftEndStyle, LineEndStyle rightEndStyle, string lineDescription);

        void SetWallOpeningProperty(DrawingSketchWallOpening wallOpening);

        void SetSketchPointStyle(int pointColor, string pointDescription);

        /// <summary>
        /// Unlike ISketchController.Undo, this one takes a toCancelFlag.
        /// </summary>
        void Undo(bool toCancelFlag);

        void ResetUndoStack();

        void SetActiveWallOpeningBuilder(WallOpeningBuilderMemento memento);

        /// <summary>
        /// Returns a bool, while the line and room-height handlers return nothing.
        /// </summary>
        bool HandleWallOpeningMeasurementInput(double measurement, EMeasurementType type);

        void RemoveMeasurement();

        void HandleCustomText(string input);

        void HandleMarkerDescription(string input);

        void AddPoint();

        /// <summary>
        /// Builds a NumericRangeValidator for one EMeasurementType with the given
        /// INumberLocalization.
        /// </summary>
        NumericRangeValidator GetRangeValidator(EMeasurementType type, INumberLocalization localization);
    }
}
