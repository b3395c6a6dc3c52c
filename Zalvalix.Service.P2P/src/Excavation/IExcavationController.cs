/*
 * Declares the excavation controller contract. It extends the point-to-point controller with depth
 * and slope input, switching between excavation states and sketch cleanup. It reports measurement
 * progress through parameterless events.
 */
using Zalvalix.Utilities.Geometry;
using System;

namespace Zalvalix.Service.P2P.Excavation
{
    public interface IExcavationController : IP2PController
    {
        event EventHandler PointForDepthMeasured;

        event EventHandler DepthNotDefined;

        event EventHandler FirstPointForSlopeMeasured;

        event EventHandler SlopeSuccessfullyMesured;

        event EventHandler GroundLevelNotAchieved;

        /// <summary>
        /// The state type is nested in the ExcavationController class, so this interface refers to
        /// that class.
        /// </summary>
        ExcavationController.ExcavationState CurrentExcavationState { get; }

        void ChangeExcavationState(ExcavationController.ExcavationState excavationState);

        void CleanSketches();

        void FinishExcavation();

        void ResetDepth();

        void ResetSlope();

        /// <summary>
        /// Pairs a point in 2D world coordinates with a height value.
        /// </summary>
        void SetDepthForPoint(World2DPoint selectedPoint, double height);

        void SetSlopeDegrees(double slope);

        void UpdateExcavationBuilderWithSketchData();
    }
}
