/*
 * Connects a drawing-side 2D position and point style to a stored SketchPoint. When a point is
 * built from a SketchPoint, the converter turns its stored coordinates into a World2DPoint and the
 * style and measured flag are copied. Otherwise a new SketchPoint is created and the point counts
 * as unmeasured. GetSketchPoint writes the current position, measured flag and style back into
 * that same SketchPoint. Only the constructors that take an id set Id.
 */
using System;

using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.DataModel.Common.DistoFileModel;

using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchPoint : DrawingElement
    {
        private readonly SketchPoint _sketchPoint;
        private World2DPoint _position;
        private readonly DrawingSketchPointStyle _drawingSketchPointStyle;
        /// <summary>
        /// Fixed at construction; GetSketchPoint copies it onto the SketchPoint, overwriting any
        /// flag set there in the meantime.
        /// </summary>
        private readonly bool _isMeasured;

        public DrawingSketchPoint()
        {
            _sketchPoint = new SketchPoint();
            _position = new World2DPoint();
            _drawingSketchPointStyle = new DrawingSketchPointStyle();
            _isMeasured = false;
        }

        /// <summary>
        /// Convert 2DPoint to DrawingSketchPoint
        /// </summary>
        /// <param name="sketchPoint"></param>
        /// <param name="coordinateConverter"></param>
        public DrawingSketchPoint(SketchPoint sketchPoint, ICoordinateConverter coordinateConverter)
        {
            _sketchPoint = sketchPoint;
            _position = coordinateConverter.Convert(_sketchPoint);
            _drawingSketchPointStyle = new DrawingSketchPointStyle(_sketchPoint.PointStyle);
            _isMeasured = _sketchPoint.IsMeasured;
        }

        public DrawingSketchPoint(World2DPoint position)
        {
            _sketchPoint = new SketchPoint();
            _position = position;
            _drawingSketchPointStyle = new DrawingSketchPointStyle();
            _isMeasured = false;
        }

        public DrawingSketchPoint(string id, SketchPoint sketchPoint, ICoordinateConverter coordinateConverter)
        {
            Id = id;

            _sketchPoint = sketchPoint;
            _position = coordinateConverter.Convert(_sketchPoint);
            _drawingSketchPointStyle = new DrawingSketchPointStyle(_sketchPoint.PointStyle);
            _isMeasured = _sketchPoint.IsMeasured;
        }


        public DrawingSketchPoint(string id, World2DPoint position)
        {
            Id = id;

            _sketchPoint = new SketchPoint();
            _position = position;
            _drawingSketchPointStyle = new DrawingSketchPointStyle();
            _isMeasured = false;
        }

        /// <summary>
        /// Changing the position changes only this drawing point until GetSketchPoint copies it
        /// back into the stored SketchPoint.
        /// </summary>
        public World2DPoint Position { get => _position; set => _position = value; }
        public DrawingSketchPointStyle DrawingSketchPointStyle => _drawingSketchPointStyle;

        /// <summary>
        /// Changes the stored SketchPoint in place and returns the same instance; the converter
        /// passed in should match the one used to build the position, or the coordinates written
        /// back are converted differently.
        /// </summary>
        public SketchPoint GetSketchPoint(ICoordinateConverter coordinateConverter)
        {
            coordinateConverter.ReplacePosition(_sketchPoint, _position);
            _sketchPoint.IsMeasured = _isMeasured;
            // A new SketchPointStyle is built on every call, so edits to the drawing style reach
            // the stored point only through this method.
            _sketchPoint.PointStyle = _drawingSketchPointStyle.GetPointStyle();
            return _sketchPoint;
        }

        public bool IsMeasured => _isMeasured;
    }
}
