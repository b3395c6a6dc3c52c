/*
 * Keeps one current DistoFile together with an active scene and an active document, and keeps the
 * file's scene and document lists in step with them. The add methods build a new scene or
 * document, make it the active one and append that same instance to the file. ActivateFile swaps
 * in another file and records which item type is active. When the active scene or document reports
 * a change, OnDataChanged swaps the edited item into the file by Id, raises DataChanged again with
 * the active item type, and copies the file's local path onto the active item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class DataContext
    {
        private readonly ActiveScene _activeScene;
        private readonly ActiveDocument _activeDocument;
        private DistoFile _file;
        private List<DistoItemContainer> _distoItemContainers;
        private string _stereoDirectory;
        /// <summary>
        /// Holds the enum's default until ActivateFile sets it. It picks which active item receives
        /// the file path, and it is the type reported to DataChanged listeners.
        /// </summary>
        private EFileItemType _activeFileItemType;

        public event EventHandler<DataChangeEventArgs> DataChanged;

        public DataContext()
        {
            _file = new DistoFile();
            _activeScene = new ActiveScene
            {
                ViewPoint = StereoViewPoint.Right,
                Frame = 0
            };

            _activeDocument = new ActiveDocument();

            // Both active objects forward their changes into the same handler, which is what keeps
            // the file's lists current.
            _activeDocument.DataChanged += OnDataChanged;
            _activeScene.DataChanged += OnDataChanged;

            _distoItemContainers = new List<DistoItemContainer>();
        }

        public DistoFile File
        {
            get { return _file; }
        }

        public ActiveScene ActiveScene
        {
            get { return _activeScene; }
        }

        public ActiveDocument ActiveDocument
        {
            get { return _activeDocument; }
        }

        public string StereoDirectory
        {
            get { return _stereoDirectory; }
            set { _stereoDirectory = value; }
        }

        public List<DistoItemContainer> DistoItemContainers
        {
            get { return _distoItemContainers; }
            set { _distoItemContainers = value; }
        }

        #region file handlings

        public void AddNewScene(string defaultName, string deviceSerialNumber)
        {
            // The scene is made active before it is added, so the file's list and ActiveScene
            // share one instance.
            _activeScene.Update(new Scene(defaultName), false);

            if (!string.IsNullOrEmpty(deviceSerialNumber))
            {
                _activeScene.Scene.MetaData.Items.Add(new MetaDataItem() { Key = "DeviceSerialNumber", Value = deviceSerialNumber });
            }

            _file.Scenes.Add(_activeScene.Scene);
        }

        public void AddNewDocument(string defaultName, string deviceSerialNumber, LocationData location)
        {
            // Adding a document always marks the file as a plan, even if CreateProjectFile had set
            // it to Mix.
            _file.Content = DistoFileContents.Plan;

            _activeDocument.Update(new Document(defaultName) { Sketch = new Sketch() }, false);

            if (!string.IsNullOrEmpty(deviceSerialNumber))
            {
                _activeDocument.Document.MetaData.Items.Add(new MetaDataItem() { Key = "DeviceSerialNumber", Value = deviceSerialNumber });
            }

            MetaDataHelper.SetLocation(_activeDocument.Document.MetaData, location);
            _file.Documents.Add(_activeDocument.Document);
        }

        public void CreateSingleFile(EFileItemType type)
        {
            // Any type other than Scene gives Plan content.
            var file = new DistoFile {Content = type == EFileItemType.Scene ? DistoFileContents.Scene : DistoFileContents.Plan};
            ActivateFile(file, type);
        }

        public void CreateProjectFile()
        {
            // This leaves the active scene, the active document and the recorded item type as they
            // were.
            _file = new DistoFile();
            _file.Content = DistoFileContents.Mix;
        }

        public void ActivateFile(DistoFile file, EFileItemType type)
        {
            // A null file is ignored, so the previous file and type stay in place.
            if (file != null)
            {
                _file = file;
                _activeFileItemType = type;
                if (_activeFileItemType == EFileItemType.Scene)
                {
                    _activeScene.LocalFilePath = file.LocalPath;
                }
                else
                {
                    _activeDocument.LocalFilePath = file.LocalPath;
                }
            }
        }

        #endregion

        #region Event Handling

        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            // Any other type is handled as a scene change. Remove followed by Add moves the item
            // to the end of the list. If no Id matches, FirstOrDefault yields null, Remove does
            // nothing, and the item is simply appended.
            if (e.FileItemType == EFileItemType.SketchAndDocument)
            {
                _file.Documents.Remove(_file.Documents.FirstOrDefault(document => Equals(document.Id, _activeDocument.Document.Id)));
                _file.Documents.Add(_activeDocument.Document);
            }
            else
            {
                _file.Scenes.Remove(_file.Scenes.FirstOrDefault(scene => Equals(scene.Id, _activeScene.Scene.Id)));
                _file.Scenes.Add(_activeScene.Scene);
            }

            // Listeners run before the path refresh below, so they still see the previous
            // LocalFilePath.
            NotifyDataChanged(e);

            if (_activeFileItemType == EFileItemType.Scene)
            {
                _activeScene.LocalFilePath = _file.LocalPath;
            }
            else
            {
                _activeDocument.LocalFilePath = _file.LocalPath;
            }
        }

        private void NotifyDataChanged(DataChangeEventArgs eventArgs)
        {
            if (DataChanged != null)
            {
                // Only DataType is passed through. The item type is the context's active type, not
                // the one the sender reported.
                DataChanged(this, new DataChangeEventArgs(_activeFileItemType, eventArgs.DataType));
            }
        }
        #endregion
    }
}
