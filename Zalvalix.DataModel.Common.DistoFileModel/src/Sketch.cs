using Zalvalix.Core.DistoMath;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// Root of the sketch data. Add, update and remove methods raise DataChanged even when the
	/// collection was left unchanged, so listeners redraw after edits made to items already in the
	/// list.
	/// </summary>
	public class Sketch
	{
		#region Members


		private XmlSerializableList<SketchPolygon> _polygons;
		private XmlSerializableList<SketchMarker> _markers;
		private XmlSerializableList<SketchLabel> _labels;
		private XmlSerializableList<SketchPoint> _points;
		private XmlSerializableList<SketchPoint> _securePoints;
		private XmlSerializableList<SensorLocation> _sensorLocations;
		private SketchExcavation _excavation;
		private SketchType _sketchType;
		/// <summary>
		/// The face of the photo on wich the sketch is drawn
		/// </summary>
		private Face _selectedFace;
		private bool _isReopened;
		/// <summary>
		/// The camera matrix of an image when the sketch was drawn last.
		/// It is used in advanced mode to show were the sketch was last drawn on the photo
		/// </summary>
		private double[] _lastCameraMatrix;

		#endregion

		#region Properties

		/// <summary>
		/// Indicates if sketch can have wall opennings
		/// </summary>
		public bool CanHaveWallOpenings
		{
			get
			{
				// Facade, photo and excavation sketches have no wall openings; every other sketch
				// type does.
				return (_sketchType != SketchType.Facade) && (_sketchType != SketchType.SketchOnPhoto)
						&& (_sketchType != SketchType.Excavation);
			}
		}

		/// <summary>
		/// To mark sketch that has been saved as view model in searched mode.
		/// </summary>
		public bool IsReopened
		{
			get { return _isReopened; }
			set {_isReopened = value; }
		}

		public XmlSerializableList<SketchPoint> Points
		{
			get { return _points; }
			set { _points = value; }
		}
		public XmlSerializableList<SketchPolygon> Polygons
		{
			get => _polygons;
			set => _polygons = value;
		}
		public XmlSerializableList<SketchMarker> Markers
		{
			get => _markers;
			set => _markers = value;
		}
		public XmlSerializableList<SketchLabel> Labels
		{
			get => _labels;
			set => _labels = value;
		}
		public XmlSerializableList<SketchPoint> SecurePoints
		{
			get => _securePoints;
			set => _securePoints = value;
		}
		public XmlSerializableList<SensorLocation> SensorLocations
		{
			get => _sensorLocations;
			set => _sensorLocations = value;
		}

		public SketchExcavation Excavation
		{
			get { return _excavation; }
			set { _excavation = value; }
		}

		[XmlAttribute]
		public SketchType SketchType
		{
			get { return _sketchType; }
			set { _sketchType = value; }
		}

        [XmlAttribute]
		public Face SelectedFace
		{
			get { return _selectedFace; }
			set { _selectedFace = value; }
		}

		public double[] LastCameraMatrix
		{
			get { return _lastCameraMatrix; }
			set { _lastCameraMatrix = value; }
		}
		/// <summary>
		/// True as soon as one line counts as measured, either through both endpoints or through a
		/// stored measurement. An empty sketch gives false.
		/// </summary>
		public bool HasAnyMeasuredLine
		{
			get
			{
				foreach (var polyline in Polygons)
				{
					foreach (var line in polyline.PolyLines)
					{
						if (line.IsMeasured)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Endpoints of polygon lines are checked first, then free points. With no measured point,
		/// any excavation still makes this true.
		/// </summary>
		public bool HasAnyMeasuredPoint
		{
			get
			{
				foreach (var polyline in Polygons)
				{
					foreach (var line in polyline.PolyLines)
					{
						if (line.StartPoint.IsMeasured)
						{
							return true;
						}
						if (line.EndPoint.IsMeasured)
						{
							return true;
						}
					}
				}
				foreach (var point in Points)
				{
					if (point.IsMeasured)
					{
						return true;
					}
				}
				// An excavation counts as measured data here whatever its own points hold.
				return (Excavation != null);
			}
		}
		#endregion
		/// <summary>
		///  Creates new sketch
		/// </summary>
		public Sketch()
		{
			// Every collection starts empty, never null, so the loops above can run on a new
			// sketch without null checks.
			_selectedFace = Face.NotSet;
			_lastCameraMatrix = Array.Empty<double>();
			_polygons = new XmlSerializableList<SketchPolygon>();
			_markers = new XmlSerializableList<SketchMarker>();
			_labels = new XmlSerializableList<SketchLabel>();
			_points = new XmlSerializableList<SketchPoint>();
			_securePoints = new XmlSerializableList<SketchPoint>();
			_sensorLocations = new XmlSerializableList<SensorLocation>();
		}

		/// <summary>
		/// Returns the first polygon holding a line with that id, paired with the line. Returns
		/// null when no line matches, so callers must check.
		/// </summary>
		public Tuple<SketchPolygon, SketchLine> GetPolygonAndLineByLineId(IdType lineId)
		{
			foreach (var polygon in Polygons)
			{
				foreach (var line in polygon.PolyLines)
				{
					if (line.Id.Equals(lineId))
					{
						return new Tuple<SketchPolygon, SketchLine>(polygon, line);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Passing null removes the excavation and still raises the change notification.
		/// </summary>
		public void AddUpdateExcavation(SketchExcavation excavation)
		{
			_excavation = excavation;
			NotifyDataChanged(ChangedDataType.Excavation);
		}

		/// <summary>
		/// Removes polygon from sketch
		/// </summary>
		/// <param name="polygon">Polygon to be removed</param>
		public void RemovePolygon(SketchPolygon polygon)
		{
			// Contains is checked before Remove, and the notification is sent even when the
			// polygon was not present.
			if (_polygons.Contains(polygon))
			{
				_polygons.Remove(polygon);
			}
			NotifyDataChanged(ChangedDataType.Polygons);
		}
		/// <summary>
		/// Adds polygon or updates polygon in sketch
		/// </summary>
		/// <param name="polygon">Polygon to be added or updated</param>
		public void AddUpdatePolygon(SketchPolygon polygon)
		{
			// Excavation polygons live only in the excavation, so they are kept out of the general
			// list to avoid being drawn or counted twice. A polygon already in the list is only
			// re-notified.
			if (!_polygons.Contains(polygon))
			{
				if (_excavation == null || !_excavation.Contains(polygon))
				{
					_polygons.Add(polygon);
				}
			}
			NotifyDataChanged(ChangedDataType.Polygons);
		}
		/// <summary>
		/// Removes label from sketch
		/// </summary>
		/// <param name="label">Label to be removed.</param>
		public void RemoveLabel(SketchLabel label)
		{
			if (_labels.Contains(label))
			{
				_labels.Remove(label);
			}
			NotifyDataChanged(ChangedDataType.Label);
		}
		/// <summary>
		/// Updates or adds label in sketch
		/// </summary>
		/// <param name="label">Label to be updated or added.</param>
		public void UpdateLabel(SketchLabel label)
		{
			// Adds the label only when it is missing; a label already present is just re-notified
			// as changed.
			if (!_labels.Contains(label))
			{
				_labels.Add(label);
			}
			NotifyDataChanged(ChangedDataType.Label);
		}

		/// <summary>
		/// Updates or adds marker in sketch
		/// </summary>
		/// <param name="marker">Id to be updated or added.</param>
		public void AddUpdateMarker(SketchMarker marker)
		{
			// Reference-equal markers are not added twice.
			if (!_markers.Contains(marker))
			{
				_markers.Add(marker);
			}
			NotifyDataChanged(ChangedDataType.Marker);
		}
		/// <summary>
		/// Removes point from sketch
		/// </summary>
		/// <param name="point">Poit to be removed</param>
		public void RemovePoint(SketchPoint point)
		{
			if (_points.Contains(point))
			{
				_points.Remove(point);
			}
			// Free points report a whole-sketch change, not a point-specific type.
			NotifyDataChanged(ChangedDataType.Sketch);
		}
		/// <summary>
		/// Adds point to sketch
		/// </summary>
		/// <param name="point">Point to be added.</param>
		public void AddPoint(SketchPoint point)
		{
			if (!_points.Contains(point))
			{
				_points.Add(point);
			}
			NotifyDataChanged(ChangedDataType.Sketch);
		}

		/// <summary>
		/// Removes sensorlocation from sketch
		/// </summary>
		/// <param name="sensorLocation">SensorLocation to be removed</param>
		public void RemoveSensorLocation(SensorLocation sensorLocation)
		{
			if (_sensorLocations.Contains(sensorLocation))
			{
				_sensorLocations.Remove(sensorLocation);
			}
			NotifyDataChanged(ChangedDataType.SensorLocation);
		}

		/// <summary>
		/// Adds sensorLocation to sketch
		/// </summary>
		/// <param name="sensorLocation">SensorLocation to be added.</param>
		public void AddSensorLocation(SensorLocation sensorLocation)
		{
			if (!_sensorLocations.Contains(sensorLocation))
			{
				_sensorLocations.Add(sensorLocation);
			}
			NotifyDataChanged(ChangedDataType.SensorLocation);
		}


		/// <summary>
		/// Removes securepoint from sketch
		/// </summary>
		/// <param name="securePoint">Securepoint to be removed</param>
		public void RemoveSecurePoint(SketchPoint securePoint)
		{
			if (_securePoints.Contains(securePoint))
			{
				_securePoints.Remove(securePoint);
			}
			NotifyDataChanged(ChangedDataType.SecurePoint);
		}

		/// <summary>
		/// Adds secure point to sketch
		/// </summary>
		/// <param name="securePoint">Securepoint to be added.</param>
		public void AddSecurePoint(SketchPoint securePoint)
		{
			if (!_securePoints.Contains(securePoint))
			{
				_securePoints.Add(securePoint);
			}
			NotifyDataChanged(ChangedDataType.SecurePoint);
		}
		/// <summary>
		/// Removes Marker from sketch
		/// </summary>
		/// <param name="marker">Marker to be removed.</param>
		public void RemoveMarker(SketchMarker marker)
		{
			if (_markers.Contains(marker))
			{
				_markers.Remove(marker);
			}
			NotifyDataChanged(ChangedDataType.Marker);
		}
		#region Events

		public event EventHandler<DataChangeEventArgs> DataChanged;

		private void NotifyDataChanged(ChangedDataType dataType)
		{
			DataChanged?.Invoke(this, new DataChangeEventArgs(EFileItemType.SketchAndDocument, dataType));
		}
		#endregion
	}
}
