/*
 * Wraps the open document and its local file path. Change events from the document and from its
 * sketch are re-raised as one DataChanged event tagged SketchAndDocument. Update swaps the
 * document: it unhooks the old document and sketch before hooking the new ones, so each source has
 * at most one handler from this object. The wrapper counts as valid only while both a document and
 * a path are set, and Invalidate clears just the path.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class ActiveDocument
    {
        private Document _document;
        private string _localFilePath;

        public Sketch Sketch { get { return _document?.Sketch; } }

        public Document Document { get { return _document; } }
        public string LocalFilePath { get { return _localFilePath; } set { _localFilePath = value; } }

        public void Update(Document document, bool doNotify)
        {
            // Unhooking first means that passing in the current document again does not add a
            // second handler, which would double every forwarded event.
            ReleaseBinding();
            _document = document;
            // The new document must not be null, because SetupBinding dereferences it and its
            // Sketch after the old binding is already released.
            SetupBinding();
            if (doNotify)
            {
                NotifyDataChanged(ChangedDataType.All);
            }
        }

        private void SetupBinding()
        {
            _document.DataChanged += OnDataChanged;
            _document.Sketch.DataChanged += OnDataChanged;
        }

        private void ReleaseBinding()
        {
            if(_document != null)
            {
                _document.DataChanged -= OnDataChanged;
                _document.Sketch.DataChanged -= OnDataChanged;
            }
        }

        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            NotifyDataChanged(e.DataType);
        }

        public void SetMetataData(string key, string value, bool doNotify)
        {
            // A document must already be set, otherwise this dereferences null.
            _document.MetaData.SetValue(key, value);
            if(doNotify)
            {
                NotifyDataChanged(ChangedDataType.MetaData);
            }
        }

        public void Invalidate()
        {
            _localFilePath = null;
        }

        public bool IsValid
        {
            get { return _document != null && _localFilePath != null; }
        }

        public event EventHandler<DataChangeEventArgs> DataChanged;

        private void NotifyDataChanged(ChangedDataType dataType)
        {
            if (DataChanged != null)
            {
                // The forwarded event replaces the original sender and file item type, and only
                // the data type is passed through.
                DataChanged(this,
                    new DataChangeEventArgs(EFileItemType.SketchAndDocument, dataType));
            }
        }
    }
}
