/*
 * Describes a group of images by a fresh Guid-based id, a metadata collection created from its
 * name, and an image count that starts at zero. The parameterless constructor names the group from
 * the local creation time, and Name reads and writes the "Name" metadata entry.
 */
using System;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class ImageGroup
	{
		private const string DefaultNameFormat = "ImageGroup {0:yyyy-MM-dd HHmmss}";
	
	    private IdType _id;
		private MetaDataCollection _metaData;
	    private int _imageCount;
	    public ImageGroup(string name)
	    {
	        Id = new IdType();
			MetaData = MetaDataCollection.Create(name);
	        ImageCount = 0;
	    }

	    public ImageGroup() : this(string.Format(DefaultNameFormat, DateTime.Now))
	    {

	    }

		public IdType Id
	    {
	        get { return _id; }
	        set { _id = value; }
	    }

		public MetaDataCollection MetaData
	    {
	        get { return _metaData; }
	        set { _metaData = value; }
	    }

	    public int ImageCount
	    {
	        get { return _imageCount; }
	        set { _imageCount = value; }
	    }

	    public string Name
		{
			get { return MetaData.GetValue("Name"); }
			set { MetaData.SetValue("Name", value); }
		}
	}
}
