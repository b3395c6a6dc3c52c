/*
 * Models a plan or document: an id, metadata holding its name, tags, a sketch and a list of places
 * that each reference scenes. Place changes raise DataChanged, tagged as a sketch-and-document
 * change, even when the call changed nothing; tag changes raise no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class Document
	{
		public event EventHandler<DataChangeEventArgs> DataChanged;
		/// <summary>
		/// Default names embed the local creation time, so two documents made in the same second
		/// share a name.
		/// </summary>
		private const string DefaultNameFormat = "Plan {0:yyyy-MM-dd HHmmss}";

		private IdType _id;
		private XmlSerializableList<DocumentPlace> _places;
		private XmlSerializableList<string> _tags;
		private MetaDataCollection _metaData;
		private Sketch _sketch;

		public Document() : this(string.Format(DefaultNameFormat, DateTime.Now))
		{

		}

		public Document(string name)
		{
			// Every new document gets a fresh Guid id, and DocumentDirectory is that id's text
			// form.
			_id = new IdType();
			_metaData = MetaDataCollection.Create(name);
			_places = new XmlSerializableList<DocumentPlace>();
			_tags = new XmlSerializableList<string>();
		}

		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Name
		{
			get { return MetaData.GetValue("Name"); }
			set { MetaData.SetValue("Name", value); }
		}

		/// <summary>
		/// Document directory corresponds to the Id of this document
		/// </summary>
		public string DocumentDirectory
		{
			get { return Id.ToString(); }
		}

		public XmlSerializableList<DocumentPlace> Places
		{
			get { return _places; }
			set { _places = value; }
		}

		/// <summary>
		///  The amount of the scenes that can be found in this document.
		/// </summary>
		public int NumberOfScenes
		{
			get
			{
				// Counts references across all places, so a scene referenced from two places
				// counts twice; places with 3 and 1 references give 4.
				return _places.ToList().Sum(p => p.SceneReferences.Count);
			}
		}

		public MetaDataCollection MetaData
		{
			get { return _metaData; }
			set { _metaData = value; }
		}

		public Sketch Sketch {
			get
			{ 
				//already set in the file deserialization, no need to create one.
				return _sketch;
			}
			set
			{
				_sketch = value;
			}
		}

		/// <summary>
		/// Returns the type of the sketch:
		/// Floor 2d
		/// Sketch 3d
		/// </summary>
		public SketchType Type
		{
			get
			{
				// The constructors leave Sketch unset, so a sketch must be assigned before Type is
				// read.
				return this.Sketch.SketchType;
			}
		}

		public XmlSerializableList<string> Tags
		{
			get { return _tags; }
			set { _tags = value; }
		}

		public void AddUpdatePlace(DocumentPlace documentPlace)
		{
			// Adds only when the place is not already contained, but notifies in either case so
			// listeners refresh.
			if (!_places.Contains(documentPlace))
			{
				_places.Add(documentPlace);
			}
			NotifyDataChanged(ChangedDataType.Place);
		}

		public void AddUpdatePlaces(IList<DocumentPlace> places)
		{
			foreach (var place in places)
			{
				if (!_places.Contains(place))
				{
					_places.Add(place);
				}
			}
			NotifyDataChanged(ChangedDataType.Place);
		}

		public void RemovePlace(DocumentPlace documentPlace)
		{
			if (_places.Contains(documentPlace))
			{
				_places.Remove(documentPlace);
			}
			NotifyDataChanged(ChangedDataType.Place);
		}

		public void RemovePlaces(List<DocumentPlace> documentPlaces)
		{
			foreach (var documentPlace in documentPlaces)
			{
				if (_places.Contains(documentPlace))
				{
					_places.Remove(documentPlace);
				}
			}
			NotifyDataChanged(ChangedDataType.Place);
		}

		public void AddTag(string tag)
		{
			_tags.Add(tag);
		}

		public void RemoveTag(string tag)
		{
			_tags.Remove(tag);
		}

		private void NotifyDataChanged(ChangedDataType dataType)
		{
			// The null check skips the invocation when no handler is subscribed.
			if (DataChanged != null)
			{
				DataChanged.Invoke(this, new DataChangeEventArgs(EFileItemType.SketchAndDocument, dataType));
			}
		}

	}

}
