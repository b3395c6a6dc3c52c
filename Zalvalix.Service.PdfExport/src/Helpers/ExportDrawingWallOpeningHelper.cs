/*
 * Turns a wall opening's door opening direction into a rotation angle in radians.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.PdfExport.Helpers
{
    /// <summary>
    /// ExportDrawingWallOpeningHelper
    /// </summary>
    public static class ExportDrawingWallOpeningHelper
    {
        /// <summary>
        /// Convert Door Direction Type into Angle 
        /// </summary>
        /// <param name="wallopening"></param>
        public static double WallOpeningCaseToAngle(SketchWallOpening wallopening)
        {
           // In listed order the four directions step down a quarter turn each, from π/2 to −π.
           // Any other value, including an undefined enum value, returns 0 like InsideLeft and
           // does not throw.
           return wallopening.DoorDirectionType switch
           {
               DoorOpeningDirectionType.InsideRight => Math.PI / 2.0,
               DoorOpeningDirectionType.InsideLeft => 0.0,
               DoorOpeningDirectionType.OutsideRight => -(Math.PI / 2.0),
               DoorOpeningDirectionType.OutsideLeft => -Math.PI,
               _ => 0.0,
           };
        }
    }  
}
