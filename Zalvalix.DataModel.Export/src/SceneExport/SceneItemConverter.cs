using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

namespace Zalvalix.DataModel.Export.SceneExport
{
  /// <summary>
  /// Provides a method to convert ZalvalixFileModel types into data usable for export and bitmap drawing
  /// </summary>
  public class SceneItemConverter
  {

    private readonly bool _invertY;

    /// <summary>
    /// Creates a new instance of this SceneItemConverter with the specified ScaleFactor and ImageSize height
    /// </summary>
    /// <param name="scaleFactor">Scale factor for scaling points into export scale</param>
    /// <param name="imageHeight">Height of the image used for inverting y axis</param>
    /// <param name="invertY">If true, invert y axis</param>
    public SceneItemConverter(double scaleFactor, double imageHeight, bool invertY)
    {
      ScaleFactor = scaleFactor;
      ImageHeight = imageHeight;
      _invertY = invertY;
    }


    /// <summary>
    /// Creates a new instance of this SceneItemConverter with the specified ScaleFactor and ImageSize height
    /// </summary>
    /// <param name="scaleFactor">Scale factor for scaling points into export scale</param>
    /// <param name="imageHeight">Height of the image used for inverting y axis</param>
    public SceneItemConverter(double scaleFactor, double imageHeight)
    {
      ScaleFactor = scaleFactor;
      ImageHeight = imageHeight;
      _invertY = true;
    }

    public double ScaleFactor { get; }
    public double ImageHeight { get; }

    public SceneLine GetSceneLine(SceneArea area, int startPosition, int endPosition)
    {
      var pointA = area.Vertices[startPosition];
      var pointB = area.Vertices[endPosition];
      LineComputationResult computation = null;
      // Computation results are indexed by start vertex; missing entries leave ComputationResult
      // null. Vertex indices are not checked and throw when out of range.
      if (area.LinesComputationResult.Count > startPosition)
      {
        computation = area.LinesComputationResult[startPosition];
      }
      return new SceneLine
      {
        StartPoint = pointA,
        EndPoint = pointB,
        MeasuredLength = 0d,
        ComputationResult = computation
      };
    }

    public Point2D Convert(PicturePoint point)
    {
      var scaledX = (point.X * ScaleFactor);
      var scaledY = (point.Y * ScaleFactor);

      if (_invertY)
      {
        // The flip uses the scaled y, so ImageHeight must be in export units: y' = ImageHeight - y
        // * ScaleFactor.
        scaledY = Invert(scaledY);
      }

      return new Point2D(scaledX, scaledY);
    }

    private double Invert(double y)
    {
      return ImageHeight - y;
    }

    public Point2D GetAreaCenterPoint(SceneArea area)
    {
      // Center is the plain average of vertices, not the area centroid. An area without vertices
      // throws in Average.
      var points = ConvertToList(area.Vertices);
      var x = points.Average(v => v.X);
      var y = points.Average(v => v.Y);
      return new Point2D(x, y);
    }

    public List<Point2D> ConvertToList(List<PicturePoint> pointList)
    {
      var result = new List<Point2D>();
      foreach (var point in pointList)
      {
        result.Add(Convert(point));
      }
      return result;
    }
  }
}
