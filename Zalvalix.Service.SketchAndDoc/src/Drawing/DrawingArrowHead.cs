/*
 * Describes an arrowhead drawn at one end of a sketch line; it keeps only the line and which end
 * it sits on, and derives its Id from both.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingArrowHead : DrawingElement
    {
        #region ( Fields )
        private readonly EArrowHeadPosition _position;
        private readonly DrawingSketchLine _line;
        #endregion

        #region ( Constructor )
        public DrawingArrowHead(DrawingSketchLine line, EArrowHeadPosition position)
        {
            _line = line;
            _position = position;
            // The line's Id is joined directly to "arrow_head_" with no separator, and then the
            // enum value's name is appended, so each end of one line gets a distinct Id.
            Id = _line.Id + "arrow_head_" + _position;
        }
        #endregion

        #region ( Properties )
        public DrawingSketchLine Line
        {
            get { return _line; }
        }

        public EArrowHeadPosition Position
        {
            get { return _position; }
        }
        #endregion
    }
}
