/*
 * Generic settable pair of a document place and a scene id, with the type parameters constrained
 * to DocumentPlace and IdType.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class PlaceSceneKeyValue<TDocumentPlace, TIdType>
        where TDocumentPlace : DocumentPlace
        where TIdType : IdType
    {
        private TDocumentPlace _place;

        private TIdType _id;

        /// <summary>
        /// Leaves both members at their type defaults until they are set through the properties.
        /// </summary>
        public PlaceSceneKeyValue()
        {
        }
        public PlaceSceneKeyValue(TDocumentPlace place, TIdType id)
        {
            _place = place;
            _id = id;
        }

        public TDocumentPlace DocumentPlace
        {
            get { return _place; }
            set { _place = value; }
        }

        public TIdType SceneId
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
