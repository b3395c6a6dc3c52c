/*
 * Text placed at a picture point, with an id. When XmlSerializer writes a label, LabelText becomes
 * an attribute. The constructor creates the position and id; the text stays null until set.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System.Xml.Serialization;

    public class SceneLabel
    {
        private string _labelText;
        private PicturePoint _position;
        private IdType _id;
        public SceneLabel()
        {
            _position = new PicturePoint();
            _id = new IdType();
        }
        public PicturePoint Position
        {
            get { return _position; }
            set { _position = value; }
        }

        [XmlAttribute]
        public string LabelText
        {
            get { return _labelText; }
            set { _labelText = value; }
        }

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
