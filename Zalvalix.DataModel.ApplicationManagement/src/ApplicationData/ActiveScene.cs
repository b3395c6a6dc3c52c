/*
 * Holds the scene being worked on, with its local file path, frame number and stereo viewpoint,
 * and republishes change notifications as Scene-typed DataChanged events. Update(scene, doNotify)
 * swaps the scene and moves the event subscription from the old scene to the new one. After that,
 * changes raised inside the scene are forwarded through OnDataChanged. Callers can also raise
 * events directly for a full refresh, a finished capture or a metadata edit.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class ActiveScene
    {
        public event EventHandler<DataChangeEventArgs> DataChanged;

        private Scene _scene;
        private string _localFilePath;
        private int _frame;
        private StereoViewPoint _viewPoint;

        public Scene Scene
        {
            get { return _scene; }
        }

        public int Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }

        public StereoViewPoint ViewPoint
        {
            get { return _viewPoint; }
            set { _viewPoint = value; }
        }

        public string LocalFilePath
        {
            get { return _localFilePath; }
            set
            {
                _localFilePath = value;
            }
        }

        public bool IsValid
        {
            // True only when a scene is present, a file path is set and the scene metadata holds a
            // thumbnail entry. Invalidate clears just the path, which is enough to make this
            // false.
            get { return _scene != null && _localFilePath != null && IsThumbnailAvailable; }
        }

        public bool IsThumbnailAvailable
        {
            get
            {
                return _scene != null &&
                       _scene.MetaData.Contains("Thumbnail");
            }
        }

        /// <summary>
        /// The new scene must not be null, because SetupBinding subscribes to its DataChanged event
        /// right away. Releasing first stops the replaced scene from still forwarding its events
        /// here.
        /// </summary>
        public void Update(Scene scene, bool doNotify)
        {
            ReleaseBinding();

            _scene = scene;

            SetupBinding();

            if (doNotify)
            {
                NotifyDataChanged(ChangedDataType.All);
            }
        }

        public void Update()
        {
            NotifyDataChanged(ChangedDataType.All);
        }

        private void SetupBinding()
        {
            _scene.DataChanged += OnDataChanged;
        }

        private void ReleaseBinding()
        {
            if (_scene != null)
            {
                _scene.DataChanged -= OnDataChanged;
            }
        }

        public void CompleteCapture()
        {
            NotifyDataChanged(ChangedDataType.CaptureFinished);
        }

        /// <summary>
        /// Passes the scene's change type through unchanged, but the raised event always reports
        /// Scene as the item type and this object as sender.
        /// </summary>
        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            NotifyDataChanged(e.DataType);
        }

        private void NotifyDataChanged(ChangedDataType dataType)
        {
            // With no subscribers nothing is raised, so notifications sent before anyone
            // subscribes are not replayed.
            if (DataChanged != null)
            {
                DataChanged(this, new DataChangeEventArgs(EFileItemType.Scene, dataType));
            }
        }

        /// <summary>
        /// Goes through the Scene property, so a scene must have been set via Update first.
        /// </summary>
        public void SetMetataDataItem(string key, string value, bool doNotify)
        {
            Scene.MetaData.SetValue(key, value);
            if (doNotify)
            {
                NotifyDataChanged(ChangedDataType.MetaData);
            }
        }

        /// <summary>
        /// Raises no DataChanged here; any notification can only come from the scene's own event.
        /// </summary>
        public void SetEdmDistance(double edmDistance)
        {
            _scene.EdmDistance = edmDistance;
        }

        public void Invalidate()
        {
            _localFilePath = null;
        }
    }
}
