/*
 * Points to a scene by file name and scene id; equality and hashing both use the two together, so
 * the type can serve as a dictionary key or be checked with Contains.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class SceneReference
    {
        private string _cmiFileName;
        private IdType _sceneId;

        public SceneReference()
        {
            // Starts as an empty string, so comparisons and hashing work on a new reference.
            _cmiFileName = string.Empty;
            _sceneId = new IdType();
        }

        public string CmiFileName
        {
            get { return _cmiFileName; }
            set { _cmiFileName = value; }
        }
        public IdType SceneId
        {
            get { return _sceneId; }
            set { _sceneId = value; }
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a SceneReference, and null too, compares unequal.
            var sceneReference = obj as SceneReference;
            if (sceneReference == null)
            {
                return false;
            }

            // The file name test uses string ==, an ordinal, case-sensitive comparison.
            return _cmiFileName == sceneReference._cmiFileName && _sceneId.Equals(sceneReference.SceneId);
        }

        public override int GetHashCode()
        {
            // Sums the two hashes, so objects equal under Equals get the same hash; integer
            // overflow wraps in C#'s default unchecked context.
            return _sceneId.GetHashCode() + _cmiFileName.GetHashCode();
        }
    }
}
