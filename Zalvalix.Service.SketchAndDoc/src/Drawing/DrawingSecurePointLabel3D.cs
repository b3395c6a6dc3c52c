using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Create 3D secure point label
    /// </summary>
    public class DrawingSecurePointLabel3D : DrawingElement
    {
        private readonly string _text;
        private readonly DrawingSecurePoint3D _securePoint;

        public DrawingSecurePoint3D SecurePoint3D
        {
            get { return _securePoint; }
        }

        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        ///     Creates an instance of DrawingSecurePointLabel3D with the specified id, point in 3D and text
        /// </summary>
        /// <param name="id">Unique id for the label</param>
        /// <param name="point3D">Point in the 3D space which is the label anchor</param>
        /// <param name="text">Text to display inside the label</param>
        public DrawingSecurePointLabel3D(string id, DrawingSecurePoint3D point3D, string text)
        {
            _securePoint = point3D;
            _text = text;
            Id = id;
        }
    }
}
