/*
 * Turns sketch line endpoints into angles, quadrant buckets and text or icon alignments for
 * drawing labels. Angles come from Atan2 of the end-minus-start delta and are sorted into buckets
 * by GetQuadrant, and the rotation and alignment methods then switch on those buckets.
 * GetTextRotation reports through angleFlipped whether it turned the text by half a turn, and the
 * alignment overloads take such a flag to swap left and right. Document placement rotation and
 * icon alignment both use the same buckets shifted by -0.5, so a line's rotation and its icon side
 * change at the same angles.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public static class DrawingCalculationHelper
    {
        #region Constants

        /// <summary>
        /// Shift passed to GetQuadrant, measured in quarter turns, so each text-flip bucket starts
        /// slightly counterclockwise of its axis instead of exactly on it.
        /// </summary>
        public const double AngleTolerance = 0.06283185307179587d;
        public const double PiHalf = System.Math.PI / 2;
        public const double Pi = System.Math.PI;
        
        #endregion

        #region Public Static Methods


        public static World2DPoint GetLineCenterPoint(World2DPoint p1, World2DPoint p2)
        {
            // Truncates to whole units: (0,0) and (3,5) give a midpoint of (1.5, 2.5), which is
            // stored as (1, 2), and negative coordinates truncate toward zero.
            var x = (int)((p2.X - p1.X) / 2 + p1.X);
            var y = (int)((p2.Y - p1.Y) / 2 + p1.Y);

            return new World2DPoint(x, y);
        }

        public static World3DPoint GetPolygonCenter(List<World3DPoint> points)
        {
            double x = 0;
            double y = 0;
            double z = 0;
            foreach (var point in points)
            {
                x += point.X;
                y += point.Y;
                z += point.Z;
            }

            // Plain vertex average: an empty list divides 0 by 0 and gives NaN coordinates, and a
            // vertex that appears twice counts twice.
            return new World3DPoint(x / points.Count, y / points.Count, z / points.Count);
        }

        /// <summary>
        /// Get Textrotation between two points in CartCoordinateSystem 
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double GetTextRotation(World2DPoint p1, World2DPoint p2)
        {
            bool angleFlipped;
            return GetTextRotation(p1, p2, out angleFlipped);
        }

        /// <summary>
        /// Get Textrotation between two points in CartCoordinateSystem 
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="angleFlipped"></param>
        /// <returns></returns>
        public static double GetTextRotation(World2DPoint p1, World2DPoint p2, out bool angleFlipped)
        {
            angleFlipped = false;

            // Delta of point1 and point2
            var xDelta = p2.X - p1.X;
            var yDelta = p2.Y - p1.Y;

            // Atan2 gives radians from -π to π, and a zero-length delta gives 0.
            var angle = System.Math.Atan2(yDelta, xDelta);

            var quadrant = GetQuadrant(angle, AngleTolerance);

            // The Quad2 and Quad3 cases turn the angle by π and set angleFlipped, so the caller
            // can swap alignment. For example, 3π/4 handled as Quad2 returns -π/4. The default
            // case returns the angle unchanged for any other enum value.
            switch (quadrant)
            {
                case AngleQuadrants.Quad1:
                    return angle;
                case AngleQuadrants.Quad2:
                    angleFlipped = true;
                    return angle - Pi;
                case AngleQuadrants.Quad3:
                    angleFlipped = true;
                    return Pi + angle;
                case AngleQuadrants.Quad4:
                    return angle;
                default:
                    return angle;

            }
        }
        
        /// <summary>
        /// Gets the Alignment of the measurementLabel （e.g. TopRight/BottomRight)
        /// </summary>
        /// <param name="polygonDirection"></param>
        /// <param name="textFlipped"></param>
        /// <returns></returns>
        public static ETextAlignment GetMeasurementLabelAlignment(EPolygonDirection polygonDirection, bool textFlipped)
        {
            // Clockwise and counterclockwise polygons put the label on opposite sides, and flipped
            // text swaps that side again. Any other direction value falls back to TopLeft.
            if (polygonDirection == EPolygonDirection.Clockwise)
            {
                return textFlipped ? ETextAlignment.TopLeft : ETextAlignment.TopRight;
            }

            if (polygonDirection == EPolygonDirection.CounterClockwise)
            {
                return textFlipped ? ETextAlignment.TopRight : ETextAlignment.TopLeft;
            }

            return ETextAlignment.TopLeft;
        }

        public static ETextAlignment GetTextAlignment(World2DPoint startPosition, World2DPoint endPosition, DoorOpeningDirectionType type)
        {
            ETextAlignment alignment;
            var deltaX = endPosition.X - startPosition.X;
            var deltaY = endPosition.Y - startPosition.Y;
            // Angle in degrees, in (-180, 180]. The tests below pick lines pointing into the left
            // half-plane, and exactly 90 and -90 count as right. For example, (0,0) to (-1,1)
            // gives 135 and takes the first branch of either block.
            double angle = System.Math.Atan2(deltaY, deltaX) * 180 / System.Math.PI;
            // Clockwise and counterclockwise door types get the opposite sides from every other
            // door type.
            if ((type == DoorOpeningDirectionType.Clockwise) || type == DoorOpeningDirectionType.CounterClockwise)
            {
                if ((angle <= 180 && angle > 90) || ((angle < -90) && (angle >= -180)))
                { 
                    alignment = ETextAlignment.TopLeft;
                }
                else
                {
                    alignment = ETextAlignment.TopRight;
                }

            }
            else
            {
                if ((angle <= 180 && angle > 90) || ((angle < -90) && (angle >= -180)))
                {
                    alignment = ETextAlignment.TopRight;
                }
                else
                {
                    alignment = ETextAlignment.TopLeft;
                }
            }
            return alignment;
        }



        public static ETextAlignment GetTextAlignment(bool angleFlipped, int sign)
        {
            // Only a negative sign selects the first pair, and zero is treated like a positive
            // sign.
            if (sign < 0)
            {
                return angleFlipped ? ETextAlignment.TopLeft : ETextAlignment.TopRight;
            }

            return angleFlipped ? ETextAlignment.TopRight : ETextAlignment.TopLeft;
        }

        public static double GetLineAngle(World2DPoint p1, World2DPoint p2)
        {
            // Delta of point1 and point2
            var xDelta = p2.X - p1.X;
            var yDelta = p2.Y - p1.Y;

            return System.Math.Atan2(yDelta, xDelta);
        }


        public static double GetDocumentPlaceRotation(DrawingSketchLine line)
        {
            var angle = GetLineAngle(line.StartPoint.Position, line.EndPoint.Position);
            return CorrectRotationForPlaceWithScene(angle);
        }

        public static double CorrectRotationForPlaceWithScene(double rotation)
        {
            // A shift of -0.5 centres each bucket on an axis. For example, π/2 becomes 3π/4, which
            // is 1.5 quarter turns, so directions within 45° of the same axis share a bucket. Each
            // bucket subtracts its own multiple of PiHalf (none, one, two or three), and the
            // result is then passed to Angle.NormalRelative.
            var quadrant = GetQuadrant(rotation, -0.5);
            switch (quadrant)
            {
                case AngleQuadrants.Quad1:
                    break;
                case AngleQuadrants.Quad2:
                    rotation -= PiHalf;
                    break;
                case AngleQuadrants.Quad3:
                    rotation -= Pi;
                    break;
                case AngleQuadrants.Quad4:
                    rotation -= Pi + PiHalf;
                    break;
            }

            return Angle.NormalRelative(rotation);
        }

        public static AngleQuadrants GetQuadrant(double angle)
        {
            return GetQuadrant(angle, 0.0);
        }

        public static AngleQuadrants GetQuadrant(double angle, double shiftInPiHalf)
        {
            // The angle is moved back by shiftInPiHalf quarter turns, normalized, converted to
            // quarter turns and wrapped modulo 4. The floored index is cast straight to
            // AngleQuadrants, so the enum's underlying values decide which quadrant each index
            // names.
            angle -= shiftInPiHalf * PiHalf;
            angle = Angle.NormalAbsolute(angle);
            var normAngle = angle / PiHalf;

            normAngle = normAngle % 4;

            return (AngleQuadrants)((int)System.Math.Floor(normAngle));
        }

        public static EIconAlignment GetDocumentPlaceAlignment(DrawingSketchLine line, int sign)
        {
            var angle = GetLineAngle(line.StartPoint.Position, line.EndPoint.Position);

            return GetDocumentPlaceAlignment(angle, sign);
        }

        public static EIconAlignment GetDocumentPlaceAlignment(double rotation, int sign)
        {
            // Uses the same -0.5 shifted buckets as CorrectRotationForPlaceWithScene, so the icon
            // side follows 90° sectors centred on the axes.
            var quadrant = GetQuadrant(rotation, -0.5);

            var alignment = GetAlignmentForPositiveSign(quadrant);

            return SwitchAlignment(alignment, sign);
        }

        private static EIconAlignment GetAlignmentForPositiveSign(AngleQuadrants quadrant)
        {
            switch (quadrant)
            {
                case AngleQuadrants.Quad1:
                    return EIconAlignment.BottomCenter;
                case AngleQuadrants.Quad2:
                    return EIconAlignment.RightCenter;
                case AngleQuadrants.Quad3:
                    return EIconAlignment.TopCenter;
                case AngleQuadrants.Quad4:
                    return EIconAlignment.LeftCenter;
                default:
                    return EIconAlignment.Center;
            }
        }

        private static EIconAlignment SwitchAlignment(EIconAlignment alignment, int sign)
        {
            // Only a sign of exactly -1 mirrors the alignment, and any other value, including -2
            // or 0, keeps it. When mirroring, anything other than the four edge centres becomes
            // Center.
            if (sign == -1)
            {
                switch (alignment)
                {
                    case EIconAlignment.TopCenter:
                        return EIconAlignment.BottomCenter;
                    case EIconAlignment.BottomCenter:
                        return EIconAlignment.TopCenter;
                    case EIconAlignment.RightCenter:
                        return EIconAlignment.LeftCenter;
                    case EIconAlignment.LeftCenter:
                        return EIconAlignment.RightCenter;
                    default:
                        return EIconAlignment.Center;
                }
            }

            return alignment;
        }

        #endregion

        /// <summary>
        /// Half-open range: InRange(0, 0, 1) is true while InRange(1, 0, 1) is false.
        /// </summary>
        public static bool InRange(double numberToCheck, double bottom, double top)
        {
            return (numberToCheck >= bottom && numberToCheck < top);
        }
    }
}
