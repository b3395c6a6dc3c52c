using Zalvalix.Core.DistoMath;
using System;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// Measured or drawn point. The parameterless constructor leaves the timestamp at its default
	/// and the coordinates at 0.
	/// </summary>
	public class SketchPoint : IPoint3D
	{
		#region Members
		private double _x;
		private double _y;
		private double _z;
		private SketchPointStyle _sketchPointStyle;
		private bool _isMeasured;
		private IdType _sensorLocation;
		private DateTime _timeStamp;

		#endregion
		#region Properties
        
		[XmlAttribute]
		public double X
		{
			get { return _x; }
			set { _x = value; }
		}
		[XmlAttribute]
		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}
		[XmlAttribute]
		public double Z
		{
			get { return _z; }
			set { _z = value; }
		}
        #region Implementation of IPoint3D
		/// <summary>
		/// Straight 3D distance. From (0,0,0) to (3,4,12) it gives 13.
		/// </summary>
		public double GetSlopeDist(IPoint3D secondPoint)
		{
			double dx = secondPoint.X - _x;
			double dy = secondPoint.Y - _y;
			double dz = secondPoint.Z - _z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

	    /// <summary>
	    /// Ignores Z. From (0,0,0) to (3,4,12) it gives 5.
	    /// </summary>
	    public double GetHorDist(IPoint3D secondPoint)
		{
			double dx = secondPoint.X - _x;
			double dy = secondPoint.Y - _y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
		#endregion

		public SketchPointStyle PointStyle
		{
			get { return _sketchPointStyle; }
			set { _sketchPointStyle = value; }
		}
		/// <summary>
		/// Point was measured distogram
		/// </summary>
		[XmlAttribute]
		public bool IsMeasured
		{
			get { return _isMeasured; }
			set { _isMeasured = value; }
		}

		/// <summary>
		/// Measured with this sensorlocation
		/// </summary>
		public IdType SensorLocation
		{
			get { return _sensorLocation; }
			set { _sensorLocation = value; }
		}
		public DateTime TimeStamp
		{
			get => _timeStamp;
			set => _timeStamp = value;
		}
		#endregion

		/// <summary>
		/// Creates new SketchPoint
		/// </summary>
		public SketchPoint()
		{
			_sketchPointStyle = new SketchPointStyle();
			_isMeasured = false;
		}
		/// <summary>
		/// Creates new SketchPoint in given coordinates
		/// </summary>
		/// <param name="x">X coordinates of the point</param>
		/// <param name="y">Y coordinates of the point</param>
		/// <param name="z">Z coordinates of the point</param>
		public SketchPoint(double x, double y, double z) : this()
		{
			_x = x;
			_y = y;
			_z = z;
			// Only points built from coordinates get a creation time.
			_timeStamp = DateTime.Now;
		}

		/// <summary>
		/// Checks if the points are at the same position
		/// </summary>
		public static bool IsSamePosition(SketchPoint p1, SketchPoint p2)
		{
			// Each axis must differ by less than 1e-08 on its own. Both arguments must not be
			// null.
			return (Math.Abs(p1.X - p2.X) < 1e-08) && (Math.Abs(p1.Y - p2.Y) < 1e-08)
					&& (Math.Abs(p1.Z - p2.Z) < 1e-08);
		}
	}
}
