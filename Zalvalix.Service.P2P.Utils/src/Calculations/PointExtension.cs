using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.P2P.Utils.Calculations
{
    /// <summary>
    /// Extension methods that move sketch points and turn them back into polar readings measured
    /// from the origin.
    /// </summary>
    public static class PointExtension
    {
        /// <summary>
        /// Shifts <see cref="SketchPoint"/> by the given value
        /// </summary>
        /// <returns>Translated <see cref="SketchPoint"/></returns>
        public static SketchPoint ShiftPoint(this SketchPoint point, double shiftX, double shiftY, double shiftZ) =>
            new SketchPoint(point.X + shiftX, point.Y + shiftY, point.Z + shiftZ);

        /// <summary>
        /// This method converts Cartesian data to
        /// spherical coordinates.
        /// </summary>
        public static MeasurePolarResult ToPolar(this SketchPoint sketchPoint) => new MeasurePolarResult
        {
            Dist = GetDist(sketchPoint),
            Hz = GetHorizontalAngle(sketchPoint),
            V = GetVerticalAngle(sketchPoint),
            NiHz = GetNiHz(sketchPoint),
            NiV = GetNiV(sketchPoint)
        };


        /// <summary>
        /// Returns horizontal angle
        /// </summary>
        /// <param name="sketchPoint"><see cref="SketchPoint"/> with Cartesian values</param>
        /// <returns>Horizontal angle in radians</returns>
        private static double GetHorizontalAngle(SketchPoint sketchPoint) => Math.Atan2(sketchPoint.X, sketchPoint.Y);

        /// <summary>
        /// Calculates distance from Point (0,0,0)
        /// </summary>
        /// <param name="sketchPoint"><see cref="SketchPoint"/> for which to calculate distance</param>
        /// <returns>Distance between (0,0,0) and given point</returns>
        private static double GetDist(SketchPoint sketchPoint) => Math.Sqrt(sketchPoint.X * sketchPoint.X +
                                                                            sketchPoint.Y * sketchPoint.Y +
                                                                            sketchPoint.Z * sketchPoint.Z);
        
        /// <summary>
        /// Returns vertical angle measured from the Z axis
        /// </summary>
        /// <param name="sketchPoint"><see cref="SketchPoint"/> with Cartesian values</param>
        /// <returns>Vertical angle in radians</returns>
        private static double GetVerticalAngle(SketchPoint sketchPoint)
        {
            // At the origin the ratio Z / dist is undefined, so a zero distance returns a vertical
            // angle of 0 instead of NaN.
            double dist = GetDist(sketchPoint);
            if (dist == 0.0)
                return 0.0;
            // Acos gives 0 for a point straight up the Z axis, PI/2 on the XY plane and PI
            // straight down.
            return Math.Acos(sketchPoint.Z / dist);
        }

        /// <summary>
        /// Calculates <see cref="MeasurePolarResult.NiHz"/> from given coordinates
        /// </summary>
        /// <param name="sketchPoint"><see cref="SketchPoint"/> with Cartesian values</param>
        /// <returns>NiHz value for <see cref="SketchPoint"/></returns>
        private static double GetNiHz(SketchPoint sketchPoint) => (GetHorizontalAngle(sketchPoint) + MathConstants.Pi) / MathConstants.Pi2;

        /// <summary>
        /// Calculates <see cref="MeasurePolarResult.NiV"/> from given coordinates
        /// </summary>
        /// <param name="sketchPoint"><see cref="SketchPoint"/> with Cartesian values</param>
        /// <returns>NiV value for <see cref="SketchPoint"/></returns>
        private static double GetNiV(SketchPoint sketchPoint) => GetVerticalAngle(sketchPoint) / MathConstants.Pi;
    }
}
