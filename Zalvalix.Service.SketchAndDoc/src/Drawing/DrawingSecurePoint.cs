/*
 * Secure points, in a 2D form and a 3D form, each owning a label built from the point itself and
 * the given text. The 2D form maps the sketch point through the coordinate converter once, at
 * construction. The 3D form takes X, Y and Z straight from the sketch point. Both positions are
 * readonly and are never recomputed.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSecurePoint : DrawingElement
    {
        #region ( Fields )
        private readonly SketchPoint _sketchPoint;
        private readonly World2DPoint _position;
        private readonly DrawingSecurePointLabel _securePointLabel;
        #endregion

        #region ( Constructor )
        public DrawingSecurePoint(SketchPoint sketchPoint, ICoordinateConverter coordinateConverter, int index, string text)
        {
            // Id must be set before the label is created, because GetNextPointLabelId reads it.
            Id = $"sec_point_{index}";
            _sketchPoint = sketchPoint;
            _position = coordinateConverter.Convert(_sketchPoint);
            _securePointLabel = new DrawingSecurePointLabel(GetNextPointLabelId(index), this, text);
        }
        #endregion

        #region ( Methods )
        /// <summary>
        /// The index appears twice in the result: index 4 gives "sec_point_4_secure_label4".
        /// </summary>
        private string GetNextPointLabelId(int pointIndex)
        {
            return $"{Id}_secure_label{pointIndex}";
        }
        #endregion

        #region ( Properties )
        public SketchPoint SketchPoint
        {
            get { return _sketchPoint; }
        }

        public World2DPoint Position
        {
            get { return _position; }
        }

        public DrawingSecurePointLabel SecurePointLabel
        {
            get { return _securePointLabel; }
        }
        #endregion
    }

    public class DrawingSecurePoint3D : DrawingElement
    {
        #region ( Fields )
        private readonly SketchPoint _sketchPoint;
        private readonly World3DPoint _position;
        private readonly DrawingSecurePointLabel3D _securePointLabel3D;
        #endregion

        #region ( Constructor )
        public DrawingSecurePoint3D(SketchPoint sketchPoint, int index, string text)
        {
            // Uses a different prefix from the 2D form, so the 2D and 3D points for the same index
            // get different Ids.
            Id = $"sec_point3d_{index}";
            _sketchPoint = sketchPoint;
            _position = new World3DPoint(_sketchPoint.X, _sketchPoint.Y, _sketchPoint.Z);
            // The label receives this partly built element, so its position and sketch point are
            // assigned before it.
            _securePointLabel3D = new DrawingSecurePointLabel3D(GetNextPointLabelId(index), this, text);
        }
        #endregion

        #region ( Methods )
        /// <summary>
        /// Index 4 gives "sec_point3d_4_secure_label4".
        /// </summary>
        private string GetNextPointLabelId(int pointIndex)
        {
            return $"{Id}_secure_label{pointIndex}";
        }
        #endregion

        #region ( Properties )
        public SketchPoint SketchPoint
        {
            get { return _sketchPoint; }
        }

        public World3DPoint Position
        {
            get { return _position; }
        }

        public DrawingSecurePointLabel3D SecurePointLabel3D
        {
            get { return _securePointLabel3D; }
        }
        #endregion
    }
}
