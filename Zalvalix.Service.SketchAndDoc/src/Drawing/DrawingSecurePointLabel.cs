using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents a secure point label
    /// </summary>
    public class DrawingSecurePointLabel : DrawingElement
    {
        private readonly string _text;
        private readonly DrawingSecurePoint _securePoint;

        /// <summary>
        ///     Gets the secure point
        /// </summary>
        public DrawingSecurePoint SecurePoint
        {
            get { return _securePoint; }
        }

        /// <summary>
        ///     Gets the text to display as label
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        ///     Creates an instance of DrawingSecurePointLabel with the specified id, secure point and text
        /// </summary>
        /// <param name="id">Unique id for the label</param>
        /// <param name="point3D">Secure point which is the label anchor</param>
        /// <param name="text">Text to display inside the label</param>
        public DrawingSecurePointLabel(string id, DrawingSecurePoint point3D, string text)
        {
            _securePoint = point3D;
            _text = text;
            Id = id;
        }
    }
}
