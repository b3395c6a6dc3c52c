/*
 * Holds a point's colour as an integer, a description and a selection flag. It converts to and
 * from the SketchPointStyle model through ColorConverter. The selection flag is never passed into
 * the model style, and neither constructor that copies a style takes it over.
 */
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchPointStyle
    {
        private int _pointColor;
        private string _description;
        private bool _isPointSelected;

        public DrawingSketchPointStyle()
        {
            _pointColor = 0; //Black
            _description = string.Empty;
        }

        /// <summary>
        /// Copies the colour and description only; the new style starts unselected.
        /// </summary>
        public DrawingSketchPointStyle(DrawingSketchPointStyle style)
        {
            _pointColor = style._pointColor;
            _description = style._description;
        }

        public DrawingSketchPointStyle(SketchPointStyle style)
        {
            // The stored colour string is turned into an integer here, and GetPointStyle turns it
            // back into a string.
            _pointColor = ColorConverter.TryGetIntColor(style.PointColor);
            _description = style.Description;
        }

        public int PointColor { get => _pointColor; set => _pointColor = value; }
        public string Description { get => _description; set => _description = value; }

        /// <summary>
        /// Returns a new SketchPointStyle on each call, holding the colour string and description;
        /// the selection flag is not part of it.
        /// </summary>
        public SketchPointStyle GetPointStyle() => new SketchPointStyle(ColorConverter.GetColorString(_pointColor), _description);

        public bool IsPointSelected { get => _isPointSelected; set => _isPointSelected = value; }
    }
}
