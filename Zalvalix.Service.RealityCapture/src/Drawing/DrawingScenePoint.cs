/*
 * DrawingScenePoint links a 2D drawing position to its snapping type, picture index, stereo
 * viewpoint, matching points and the 3D ScenePoint it may resolve to. Measurability is not stored
 * here but read from the state of the attached IScenePointCalculator. Because of that, both
 * measurability flags stay false until a calculator is assigned. StartCalculation hands this
 * object to that calculator, so Calculator must be set before it is called.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using System.Collections.Generic;

namespace Zalvalix.Service.RealityCapture.Drawing
{
   /// <summary>
   /// Represents a point in the real world. This class acts like a tool between the views.
   /// </summary>
   public class DrawingScenePoint : DrawingElement
   {
      private World2DPoint _position;
      private SnappingType _snappingType;
      private int _pictureIndex;
      private StereoViewPoint _viewPoint;
      private IList<MatchingPoint> _matchingPoints;
      private IScenePointCalculator _calculator;
      private ScenePoint _scenePoint;
      private IList<PicturePoint> _ambiguousSolutions;
      private IList<PicturePoint> _pointInUnmeasurableAreaSolution;

      #region Constructors

      /// <summary>
      /// Only the position and the matching list are created here, so Id, ScenePoint, Calculator
      /// and both solution lists start as null.
      /// </summary>
      public DrawingScenePoint()
      {
         _position = new World2DPoint();
         _matchingPoints = new List<MatchingPoint>();
      }

      /// <summary>
      /// SnappingType is set through its property. ScenePoint stays null until assigned later or
      /// given through the four-argument constructor.
      /// </summary>
      public DrawingScenePoint(string id, World2DPoint position, SnappingType snappingType)
      {
         Id = id;
         _position = position;
         SnappingType = snappingType;
         _matchingPoints = new List<MatchingPoint>();
      }
      public DrawingScenePoint(string id, World2DPoint position, ScenePoint scenePoint, SnappingType snappingType)
      {
         Id = id;
         _position = position;
         _scenePoint = scenePoint;
         SnappingType = snappingType;
         _matchingPoints = new List<MatchingPoint>();
      }

      #endregion

      #region Properties

      public World2DPoint Position
      {
         get
         {
            return _position;
         }

         set
         {
            _position = value;
         }
      }

      public SnappingType SnappingType
      {
         get
         {
            return _snappingType;
         }

         set
         {
            _snappingType = value;
         }
      }

      /// <summary>
      /// This is false both when no calculator is attached and when the calculator reports any
      /// state other than Successful, such as PointInUnmeasurableArea.
      /// </summary>
      public bool IsMeasureable { get { return _calculator != null && _calculator.State == EPointCalculation.Successful; } }

      public bool IsPointInUnmeasurableArea { get { return _calculator != null && _calculator.State == EPointCalculation.PointInUnmeasurableArea; } }

      public int PictureIndex
      {
         get
         {
            return _pictureIndex;
         }

         set
         {
            _pictureIndex = value;
         }
      }

      public StereoViewPoint ViewPoint
      {
         get
         {
            return _viewPoint;
         }

         set
         {
            _viewPoint = value;
         }
      }

      /// <summary>
      /// The setter replaces the whole list rather than copying into it, so callers share the
      /// instance they pass, including null.
      /// </summary>
      public IList<MatchingPoint> MatchingPoints
      {
         get
         {
            return _matchingPoints;
         }

         set
         {
            _matchingPoints = value;
         }
      }

      public IScenePointCalculator Calculator
      {
         get
         {
            return _calculator;
         }

         set
         {
            _calculator = value;
         }
      }

      public ScenePoint ScenePoint
      {
         get
         {
            return _scenePoint;
         }

         set
         {
            _scenePoint = value;
         }
      }

      /// <summary>
      /// No constructor creates this list or the unmeasurable-area list, so both read as null until
      /// something assigns them.
      /// </summary>
      public IList<PicturePoint> AmbiguousSolutions
      {
         get
         {
            return _ambiguousSolutions;
         }

         set
         {
            _ambiguousSolutions = value;
         }
      }

      public IList<PicturePoint> PointInUnmeasurableAreaSolution
      {
         get
         {
            return _pointInUnmeasurableAreaSolution;
         }

         set
         {
            _pointInUnmeasurableAreaSolution = value;
         }
      }

      #endregion

      #region public methods

      /// <summary>
      /// This passes the point itself to the calculator and returns its result unchanged. With
      /// Calculator still null, the call fails on the null reference.
      /// </summary>
      public PicturePoint StartCalculation()
      {
         return _calculator.Calculate(this);
      }

      public override string ToString()
      {
         // Only the 2D coordinates are shown. Id, snapping type and scene point are left out.
         return string.Format("x={0}, y={1}", _position.X, _position.Y);
      }

      #endregion
   }
}
