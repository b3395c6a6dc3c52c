namespace Zalvalix.Service.SketchAndDoc.Helper
{
    /// <summary>
    /// Outcome of ScalingCalculationHelper.ScaleClosedPolygon. For every value but Success the
    /// caller re-fits the angles of the polygon (ScalingCalculationHelper.AdjustAngles).
    /// </summary>
    public enum ESketchTransformResult
    {
        Success,
        /// <summary>The measured length cannot be reached by the neighbouring walls.</summary>
        ExceedCapacity,
        /// <summary>The scaled outline crosses itself.</summary>
        FormingIntersections,
        /// <summary>The points the new vertex is worked out from coincide.</summary>
        SamePointProblem
    }
}
