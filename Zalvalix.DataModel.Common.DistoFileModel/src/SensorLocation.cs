/*
 * A named sensor with an id, a 3D location and a value R. When written by XmlSerializer, Name and
 * R become XML attributes. The constructor creates only the id; Location is left unset.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System.Xml.Serialization;
    using Zalvalix.Core.DistoMath;

    public class SensorLocation
    {
        private string _name;
        private IdType _id;
        private Point3D _location;
        private double _r;

        public SensorLocation()
        {
            _id = new IdType();
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public double R
        {
            get { return _r; }
            set { _r = value; }
        }
        public Point3D Location
        {
            get { return _location; }
            set { _location = value; }
        }
    }
}
