using System;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// A placeholder on a plan that is either attached to a sketch line by id or floating at a free
	/// position.
	/// </summary>
	public class DocumentPlace
	{
		public event EventHandler<DataChangeEventArgs> DataChanged;
		private IdType _id;
		private IdType _lineId; 
		private Point2D _position;
		private double _positionOnLine;
		private PlacePositionType _type;
		private XmlSerializableList<SceneReference> _sceneReferences;

		public DocumentPlace()
		{
			_id = new IdType();
			_sceneReferences = new XmlSerializableList<SceneReference>();
			_position = new Point2D();
			_type = PlacePositionType.Floating;
		}

		/// <summary>
		/// The type of the placeholder. Depending on type of the attached line, we can distinguish Inside,
		/// Outside and Floating placeholders.
		/// In case of Inside/Outside there is a possibility that placeholder is positioned INSIDE or OUTSIDE any sketch room, but Inside/Outside
		/// strictly have to do with the SketchLine that Placeholder is directly attached to
		/// <para>
		/// If the placeholder Type is set to Floating,
		/// then that means that this placeholder has detached itself from the whatever line that it was attached to the moment on.
		/// </para>	
		/// </summary>
		public PlacePositionType Type
		{
			get { return _type; }
			set 
			{ 
				// Floating also clears LineId; any other type puts PositionOnLine back into range.
				if (value== PlacePositionType.Floating)
				{
					DetachPlaceholder();
					return;
				}

				_type = value;
				CheckAndSetDefaultAttachValues(); } 

			
		}

		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public Point2D Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Line with which this placeholder is in relation. Line is virtual, a placeholder has no spatial reference to it, it just keeps track of
		/// its id, so that a parent logic can establish a relation.
		/// </summary>
		public IdType LineId
		{
			get { return _lineId; }
			set { _lineId = value; }

		}

		/// <summary>
		/// Relative position along the line. Value range between 0 and 1. 0 being at the point LinePointStart and 1 at LinePointEnd
		/// </summary>
		public double PositionOnLine
		{
			get { return _positionOnLine; }
			set
			{
				// Clamps to [0,1]; for example 1.3 becomes 1 and -0.2 becomes 0.
				double position = Math.Min(1, value);
				position = Math.Max(0, position);
				_positionOnLine = position;
			}
		}

		public XmlSerializableList<SceneReference> SceneReferences
		{
			get { return _sceneReferences; }
			set { _sceneReferences = value; }
		}

		public bool IsAttachedToLine
		{
			get { return _type != PlacePositionType.Floating; }
		}

		/// <summary>
		/// For the DocumentPlace to detach itself from a SketchLine (where id is currently pointing to) - this means that 
		/// DocumentPlace is no longer a part of a virtual measurement process.
		/// </summary>
		public void DetachPlaceholder()
		{
			_lineId = null;
			_type = PlacePositionType.Floating;
		}

		/// <summary>
		/// Assigns positionOnLine directly with no clamping, so values outside [0,1] are kept here.
		/// </summary>
		public void SetLinePosition(SketchLine sketchLine, Point2D position, double positionOnLine,
			PlacePositionType type)
		{
			_lineId = sketchLine.Id;
			_position = position;
			_positionOnLine = positionOnLine;
			_type = type;
		}

		public void SetFloatingPosition(double x, double y)
		{
			this.Position = new Point2D(x, y);
			DetachPlaceholder();
		}

		public void AddScene(SceneReference reference)
		{
			if (!_sceneReferences.Contains(reference))
			{
				_sceneReferences.Add(reference);
			}
			// Raised even when the reference was already present.
			NotifyDataChanged(ChangedDataType.Scene);
		}

		public void RemoveScene(SceneReference reference)
		{
			if (_sceneReferences.Contains(reference))
			{
				_sceneReferences.Remove(reference);
			}
			NotifyDataChanged(ChangedDataType.Scene);
		}

		/// <summary>
		/// Floating places keep their type unchanged.
		/// </summary>
		public void SwitchSide()
		{
			if (_type == PlacePositionType.Inside)
			{
				_type = PlacePositionType.Outside;
				return;
			}

			if (_type == PlacePositionType.Outside)
			{
				_type = PlacePositionType.Inside;
				return;
			}
		}

		/// <summary>
		/// Invert the side and position of this placeholder relative to attached line.
		/// </summary>
		public void Invert()
		{
			//firstly, switch the from side to side
			this.SwitchSide();

			//then, invert the relative distance on the line
			_positionOnLine = 1 - _positionOnLine;
		}

		private void CheckAndSetDefaultAttachValues()
		{
			if (!IsAttachedToLine)
			{
				// A place that was floating becomes Inside by default.
				_type = PlacePositionType.Inside;
			}
			if (_positionOnLine < 0 || 1 < _positionOnLine)
			{
				// A value out of range is reset to the middle of the line.
				_positionOnLine = 0.5;
			}
		}

		private void NotifyDataChanged(ChangedDataType dataType)
		{
			if (DataChanged != null)
			{
				DataChanged.Invoke(this, new DataChangeEventArgs(EFileItemType.SketchAndDocument, dataType));
			}
		}
	}
}
