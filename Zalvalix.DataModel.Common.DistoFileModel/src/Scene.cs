/*
 * A scene: its id, its metadata (holding name and timestamp) and collections of lines, model
 * lines, areas, enhance areas, markers, labels and tags, together with orientation, origin, frame
 * count and device. The add, update and remove methods test membership with Contains, change the
 * list, then raise DataChanged with the kind of data changed. Tag changes, model line changes and
 * direct assignment of the collection properties raise no event.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Zalvalix.DataModel.Common.DistoFileModel;


    public class Scene
    {
        /// <summary>
        /// Same pattern as Project; scenes made in the same second share a default name.
        /// </summary>
        private const string DefaultNameFormat = "Scene {0:yyyy-MM-dd HHmmss}";
        private IdType _id;
        private MetaDataCollection _metaData;
        private string _userPath;
        private XmlSerializableList<SceneLine> _lines;
        private XmlSerializableList<SceneArea> _areas;
        private XmlSerializableList<SceneEnhanceArea> _enhanceAreas;
        private XmlSerializableList<ModelLine> _modelLines;
        private XmlSerializableList<SceneMarker> _markers;
        private XmlSerializableList<SceneLabel> _labels;
        private XmlSerializableList<String> _tags;
        private double _edmDistance;
        private SceneStates _sceneState;
        private SceneOrientation _pictureOrientation;
        private SceneOrientation _computedOrientation;
        private int _stereoFrameCount;
        private ModelOrigin _origin;
        private string _device;

        /// <summary>
        /// Default name comes from local time.
        /// </summary>
        public Scene() : this(string.Format(DefaultNameFormat, System.DateTime.Now))
        {
        }

        public Scene(string name)
        {
            Id = new IdType();
            // Default device text until a caller sets one.
            Device = "Not defined";
            // Create seeds the Name and TimeStamp metadata entries.
            MetaData = MetaDataCollection.Create(name);
            _lines = new XmlSerializableList<SceneLine>();
            _modelLines = new XmlSerializableList<ModelLine>();
            _areas = new XmlSerializableList<SceneArea>();
            _enhanceAreas = new XmlSerializableList<SceneEnhanceArea>();
            _markers = new XmlSerializableList<SceneMarker>();
            _labels = new XmlSerializableList<SceneLabel>();
            _tags = new XmlSerializableList<string>();
            _origin = new ModelOrigin();
        }

        /// <summary>
        /// Raised by NotifyDataChanged with EFileItemType.Scene and the category of data that
        /// changed.
        /// </summary>
        public event EventHandler<DataChangeEventArgs> DataChanged;

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            // Name lives in metadata; a missing entry reads as "".
            get { return MetaData.GetValue(MetaDataCollection.NameKey); }
            set { MetaData.SetValue(MetaDataCollection.NameKey, value); }
        }

        public string UserPath
        {
            get { return _userPath; }
            set { _userPath = value; }
        }

        public MetaDataCollection MetaData
        {
            get { return _metaData; }
            set { _metaData = value; }
        }

        public XmlSerializableList<SceneLine> Lines
        {
            get { return _lines; }
            set { _lines = value; }
        }

        public XmlSerializableList<ModelLine> ModelLines
        {
            get { return _modelLines; }
            set { _modelLines = value; }
        }

        public XmlSerializableList<SceneArea> Areas
        {
            get { return _areas; }
            set { _areas = value; }
        }

        public XmlSerializableList<string> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        public string StereoDirectory
        {
            // Derived from Id each time, so it changes when Id is replaced.
            get { return this.Id.ToString(); }
        }

        public double EdmDistance
        {
            get { return _edmDistance; }
            set { _edmDistance = value; }
        }

        public XmlSerializableList<SceneEnhanceArea> EnhanceAreas
        {
            get { return _enhanceAreas; }
            set { _enhanceAreas = value; }
        }

        public SceneStates SceneState
        {
            get { return _sceneState; }
            set { _sceneState = value; }
        }

        public SceneOrientation PictureOrientation
        {
            get { return _pictureOrientation; }
            set { _pictureOrientation = value; }
        }

        public SceneOrientation ComputedOrientation
        {
            get { return _computedOrientation; }
            set { _computedOrientation = value; }
        }

        public XmlSerializableList<SceneMarker> Markers
        {
            get { return _markers; }
            set { _markers = value; }
        }

        public XmlSerializableList<SceneLabel> Labels
        {
            get { return _labels; }
            set { _labels = value; }
        }

        public int StereoFrameCount
        {
            get { return _stereoFrameCount; }
            set { _stereoFrameCount = value; }
        }

        public ModelOrigin Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        public string Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// The event is raised even when the line was not in the list.
        /// </summary>
        public void RemoveLine(SceneLine line)
        {
            if (_lines.Contains(line))
            {
                _lines.Remove(line);
            }

            this.NotifyDataChanged(ChangedDataType.Lines);
        }

        /// <summary>
        /// Like RemoveLine, it notifies even if the area was absent.
        /// </summary>
        public void RemoveArea(SceneArea area)
        {
            if (_areas.Contains(area))
            {
                _areas.Remove(area);
            }

            this.NotifyDataChanged(ChangedDataType.Areas);
        }

        public void RemoveEnhanceArea(SceneEnhanceArea enhanceArea)
        {
            if (_enhanceAreas.Contains(enhanceArea))
            {
                _enhanceAreas.Remove(enhanceArea);
            }

            this.NotifyDataChanged(ChangedDataType.EnhanceAreas);
        }

        /// <summary>
        /// Adds only when Contains finds no equal item. An area already present is left in place,
        /// but the event still fires so listeners can re-read it. For example, calling this twice
        /// with the same instance gives one entry and two Areas events.
        /// </summary>
        public void UpdateArea(SceneArea area)
        {
            if (!_areas.Contains(area))
            {
                _areas.Add(area);
            }

            this.NotifyDataChanged(ChangedDataType.Areas);
        }

        public void UpdateEnhanceArea(SceneEnhanceArea enhanceArea)
        {
            if (!_enhanceAreas.Contains(enhanceArea))
            {
                _enhanceAreas.Add(enhanceArea);
            }

            this.NotifyDataChanged(ChangedDataType.EnhanceAreas);
        }

        public void UpdateLine(SceneLine line)
        {
            if (!_lines.Contains(line))
            {
                _lines.Add(line);
            }

            this.NotifyDataChanged(ChangedDataType.Lines);
        }

        /// <summary>
        /// Same add-if-missing-then-notify pattern, using the Marker category.
        /// </summary>
        public void AddUpdateMarker(SceneMarker marker)
        {
            if (!_markers.Contains(marker))
            {
                _markers.Add(marker);
            }

            this.NotifyDataChanged(ChangedDataType.Marker);
        }

        public void UpdateLabel(SceneLabel label)
        {
            if (!_labels.Contains(label))
            {
                _labels.Add(label);
            }

            this.NotifyDataChanged(ChangedDataType.Label);
        }

        public void RemoveLabel(SceneLabel label)
        {
            if (_labels.Contains(label))
            {
                _labels.Remove(label);
            }
            this.NotifyDataChanged(ChangedDataType.Label);
        }

        public void RemoveMarker(SceneMarker marker)
        {
            if (_markers.Contains(marker))
            {
                _markers.Remove(marker);
            }
            this.NotifyDataChanged(ChangedDataType.Marker);
        }

        /// <summary>
        /// Tags take no part in change notification.
        /// </summary>
        public void AddTag(string tag)
        {
            _tags.Add(tag);
        }

        public void RemoveTag(string tag)
        {
            _tags.Remove(tag);
        }

        /// <summary>
        /// When no handler is subscribed, nothing is raised.
        /// </summary>
        private void NotifyDataChanged(ChangedDataType dataType)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(this, new DataChangeEventArgs(EFileItemType.Scene, dataType));
            }
        }
    }

}
