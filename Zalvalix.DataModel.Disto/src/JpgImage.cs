/*
 * Holds JPEG bytes together with the pixel width and height; XmlSerializer writes the size as
 * attributes and the bytes as a base64 element.
 */
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Disto
{
    public class JpgImage
    {
        private int _width;
        private int _height;
        private byte[] _data;

        [XmlAttribute]
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute] 
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Each call returns a new instance with zero size and null Data.
        /// </summary>
        public static JpgImage Empty { get { return new JpgImage(); } }
    }
}
