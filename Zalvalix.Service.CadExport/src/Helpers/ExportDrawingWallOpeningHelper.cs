using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.CadExport.Helpers
{
    /// <summary>
    /// Helper for drawing wall openings and generate inferred data for the export process
    /// </summary>
    public static class ExportDrawingWallOpeningHelper
    {
        /// <summary>
        /// Get the direction of the opening depending on the given type.
        /// Every wall is defined by a start and end point. The direction is interpreted like a line that goes from start to the end
        /// </summary>
        /// <param name="wallopening"></param>
        /// <returns></returns>
        public static double WallOpeningCaseToAngle(SketchWallOpening wallopening)
        {
            // Angles are in radians and are added to the wall's outwards angle by the caller,
            // which uses the result as the start of a quarter-circle door arc.
            switch (wallopening.DoorDirectionType)
            {
                case DoorOpeningDirectionType.InsideRight:
                    return Math.PI / 2;
                case DoorOpeningDirectionType.InsideLeft:
                    return 0;
                case DoorOpeningDirectionType.OutsideRight:
                    return -Math.PI / 2;
                case DoorOpeningDirectionType.OutsideLeft:
                    return -Math.PI;
                // Types not listed here, including any non-inverse inward ones, get no extra
                // rotation.
                default:
                    return 0;
            }
        }
    }
}
