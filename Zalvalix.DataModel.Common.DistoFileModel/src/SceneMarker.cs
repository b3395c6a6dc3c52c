/*
 * A picture-point position with a description and an id. The description starts as an empty string
 * rather than null, and the constructor creates the position and id.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class SceneMarker
    {
        private PicturePoint _position;
        private string _description = string.Empty;

        private IdType _id;
        public SceneMarker()
        {
            _position = new PicturePoint();
            _id = new IdType();
        }

        public PicturePoint Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
