/*
 * Declares the page-level sketch driver over its ISketchDrawController: it computes the ViewArea
 * to show and raises ViewBoundsChanged, takes the button presses for lines, areas and wall
 * openings, and receives measured values for lines, polygons, room heights and wall openings.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Drives the sketch of a page: buttons, measurements, undo and the visible bounds.
    /// </summary>
    public interface ISketchController
    {
        event EventHandler ViewBoundsChanged;

        event EventHandler ShowWallOpeningDialog;

        ISketchDrawController SketchDrawController { get; }

        void Initialize();

        ViewArea CalculateViewBounds();

        /// <summary>
        /// This overload takes only the length and names no polygon or line, unlike the overload
        /// below.
        /// </summary>
        void HandleMeasurement(double measuredLength);

        void HandleMeasurement(SketchPolygon polygon, SketchLine selectedLine, double measurement);

        void NotifyViewBoundsChanged();

        void Undo();

        void HandleRoomHeightMeasurement(SketchPolygon sketchPolygon, double height);

        /// <summary>
        /// The EMeasurementType tells which value of the wall opening the distance is: width,
        /// height, distance from ground, start or end.
        /// </summary>
        void HandleWallOpeningMeasurement(WallOpeningBuilderMemento memento, EMeasurementType measurementType, double distance);

        void HandleLineButton();

        void HandleAreaButton();

        void HandleWallOpeningButton();
    }
}
