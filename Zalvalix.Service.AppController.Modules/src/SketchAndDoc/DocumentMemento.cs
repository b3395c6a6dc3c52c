/*
 * Snapshot for the undo history: the document, an optional place/scene pair and the kind of
 * operation that triggered it. Each property is marked XmlIgnore, so XmlSerializer skips the
 * properties but still sees the public backing fields holding the same data.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using System.Xml.Serialization;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentMemento
    {
        public Document _document;
        public PlaceSceneKeyValue<DocumentPlace, IdType> _currentScene;
        private static readonly Zalvatia.Framework.Logging.ILogger Logger = Zalvatia.Framework.Logging.LogManager.GetLogger(typeof(DocumentMemento));

        [XmlIgnore]
        public Document Document
        {
            get { return _document; }
            set { _document = value; }
        }

        [XmlIgnore]
        public PlaceSceneKeyValue<DocumentPlace, IdType> CurrentScene
        {
            get
            {
                return _currentScene;
            }
            set
            {
                _currentScene = value;
            }
        }

        /// <summary>
        /// Defaults to the enum's default value unless StoreMemento passes an operation.
        /// </summary>
        public StoreMementoOperation _storeMementoOperation;

        [XmlIgnore]
        public StoreMementoOperation StoreMementoOperation
        {
            get { return _storeMementoOperation; }
            set { _storeMementoOperation = value; }
        }
    }
}
