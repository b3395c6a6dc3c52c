/*
 * Reshapes closed sketch outlines in world coordinates. Every read goes through the converter's
 * Convert and every write through its ReplacePosition, so the converter holds the shared point
 * state. Each vertex is stored twice, as one line's end and the next line's start, so every move
 * writes both copies. ScaleClosedPolygon makes one line match a measured length by moving its end
 * vertex, its start vertex or both. It picks one of five strategies from the right angles found by
 * CalculatateAngleAtPoint and IsRight and from which neighbouring lines are measured, then checks
 * the result with IsSelfIntersecting. AdjustAngles takes target turn angles, such as a list
 * CalculateExternalAngles returned before an edit, fits new turns with a weighted Newton-Raphson
 * step so the outline closes again, and rebuilds every vertex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;
using MathNet.Numerics.LinearAlgebra;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    /// <summary>
    /// All members are static and the only static state is the logger; points are changed only
    /// through the converter passed to each call.
    /// </summary>
    public class ScalingCalculationHelper
    {
        //Static variables
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ScalingCalculationHelper));
        
        //Static constants
        private const double WeightRight = 20;
        /// <summary>
        /// Right-angle weights are squared before use, so a right-angle turn costs 400 times as
        /// much as another turn when it deviates (20 squared against 1 squared).
        /// </summary>
        private const double Power = 2;
        /// <summary>
        /// Exactly two Newton corrections are applied; there is no convergence test.
        /// </summary>
        private const int NewtonIterations = 2;

        /// <summary>
        /// In radians; about 0.057 degrees either side of plus or minus pi/2.
        /// </summary>
        public const double RightAngleTolerance = 0.001;

        /// <summary>
        /// Distance below which the two circle centres in strategy 5 count as one point.
        /// </summary>
        private const double Tolerance = 0.00001;

        /// <summary>
        /// Only values near +pi/2 and -pi/2 match, so 3*pi/2 is not taken as right; for example
        /// 1.5705 is right (0.0003 from pi/2) but 1.568 is not (0.0028 away).
        /// </summary>
        public static bool IsRight(double angle)
        {
            // Check if the angle is 90 degrees
            if (Math.Abs(angle - Math.PI / 2) < RightAngleTolerance)
            {
                return true;
            }
            // Check if the angle is -90 degrees
            else if (Math.Abs(angle - -Math.PI / 2) < RightAngleTolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the angle at vertex pointIndex, the shared point of line pointIndex-1 and line
        /// pointIndex, computed by Point2D.GetAngle at that vertex from the previous line's start
        /// to the current line's end.
        /// </summary>
        public static double CalculatateAngleAtPoint(SketchPolygon polygon, int pointIndex, ICoordinateConverter coordinateConverter)
        {
            if (!polygon.IsClosed)
            {
                Logger.Warn("Invalid polygon. The polygon must be closed.");
                throw new ArgumentException("Invalid polygon. The polygon must be closed.");
            }

            int lineCount = polygon.PolyLines.Count();

            if (pointIndex < 0 || pointIndex >= lineCount)
            {
                Logger.Warn("Invalid pointIndex parameter in CalculateAngleAtPoint. (pointIndex=" + pointIndex + ")");
                throw new ArgumentException("Invalid pointIndex parameter in CalculateAngleAtPoint. (pointIndex=" + pointIndex + ")");
            }

            // Wraps to the last line for pointIndex 0; with 4 lines, (0 + 4 - 1) % 4 = 3.
            int previousIndex = (pointIndex + lineCount - 1) % lineCount;
            SketchLine previousLine = polygon.PolyLines[previousIndex];
            SketchLine currentLine = polygon.PolyLines[pointIndex];

            World2DPoint previousStart = coordinateConverter.Convert(previousLine.StartPoint);
            // The vertex is read from the previous line's end, relying on it coinciding with the
            // current line's start.
            World2DPoint currenStart = coordinateConverter.Convert(previousLine.EndPoint);
            World2DPoint currentEnd = coordinateConverter.Convert(currentLine.EndPoint);

            Point2D currentStartPoint2D = new Point2D(previousStart.X, previousStart.Y);
            Point2D currentStartPoint2DNext = new Point2D(currenStart.X, currenStart.Y);
            Point2D currentEndPoint2D = new Point2D(currentEnd.X, currentEnd.Y);

            return currentStartPoint2DNext.GetAngle(currentStartPoint2D, currentEndPoint2D);
        }

        /// <summary>
        /// Moves the vertices around line lineIndex so its projected length equals measurement,
        /// preferring to move vertices whose neighbouring lines are not measured (strategies 1 to
        /// 5). Returns Success, or why the outline could not be kept in shape.
        /// </summary>
        public static ESketchTransformResult ScaleClosedPolygon(SketchPolygon polygon, int lineIndex, double measurement, ICoordinateConverter coordinateConverter)
        {
            if (!polygon.IsClosed)
            {
                Logger.Warn("Invalid polygon. The polygon must be closed.");
                throw new ArgumentException("Invalid polygon. The polygon must be closed.");
            }

            int lineCount = polygon.PolyLines.Count();

            if (lineIndex < 0 || lineIndex >= lineCount)
            {
                Logger.Warn("Invalid lineIndex parameter in ScaleClosedPolygon. (lineIndex=" + lineIndex + ")");
                throw new ArgumentException("Invalid lineIndex parameter in ScaleClosedPolygon. (lineIndex=" + lineIndex + ")");
            }

            SketchLine currentLine = polygon.PolyLines[lineIndex];
            // Ratio of target to current projected length; measuring 5 on a line now 4 long gives
            // 1.25. A zero-length line makes this infinite or NaN.
            double factor = measurement / currentLine.GetProjectedLength(coordinateConverter);

            int currentPlus1Index = (lineIndex + 1) % lineCount;
            int currentPlus2Index = (lineIndex + 1) % lineCount;
            // currentPlus2Line is the line directly after lineIndex and currentPlus3Line the one
            // after that.
            SketchLine currentPlus2Line = polygon.PolyLines[currentPlus2Index];
            int currentPlus3Index = (lineIndex + 2) % lineCount;
            SketchLine currentPlus3Line = polygon.PolyLines[currentPlus3Index];
            // Angle at the end vertex of the current line, where it meets the following line.
            double currentPlus1Angle = CalculatateAngleAtPoint(polygon, currentPlus1Index, coordinateConverter);

            bool currentPlus1IsRight = IsRight(currentPlus1Angle);

            // Vertex lineIndex is the current line's start; currentMinus2Line is line lineIndex-1
            // and currentMinus3Line is line lineIndex-2.
            int currentMinus1Index = lineIndex;
            int currentMinus2Index = (lineIndex - 1 + lineCount) % lineCount;
            SketchLine currentMinus2Line = polygon.PolyLines[currentMinus2Index];
            int currentMinus3Index = (lineIndex - 2 + lineCount) % lineCount;
            SketchLine currentMinus3Line = polygon.PolyLines[currentMinus3Index];

            double currentMinus1Angle = CalculatateAngleAtPoint(polygon, currentMinus1Index, coordinateConverter);

            bool currentMinus1IsRight = IsRight(currentMinus1Angle);

            // Positions are captured before any move: both ends of the current line, the far end
            // of the following line and the far start of the previous line.
            World2DPoint currentPlus1Start = coordinateConverter.Convert(currentLine.StartPoint);
            World2DPoint currentPlus1End = coordinateConverter.Convert(currentLine.EndPoint);
            World2DPoint currentPlus1Plus1End = coordinateConverter.Convert(currentPlus2Line.EndPoint);
            World2DPoint currentMinus1Minus1End = coordinateConverter.Convert(currentMinus2Line.StartPoint);

            int selectedScaling = 0;
            ESketchTransformResult result = ESketchTransformResult.Success;
            // Strategies 1 and 2 move the end vertex. At a right angle the following line is
            // shifted parallel, which changes the length of the line after it, so that line must
            // be unmeasured. Otherwise only the following line changes length, so it must be
            // unmeasured.
            if ((currentPlus1IsRight && !currentPlus3Line.IsMeasured) || (!currentPlus1IsRight && !currentPlus2Line.IsMeasured))
            {
                selectedScaling = 1;
                //Scale the polygon on the start of the currentPlus2.
                double diffX = (currentPlus1End.X - currentPlus1Start.X) * (factor - 1);
                double diffY = (currentPlus1End.Y - currentPlus1Start.Y) * (factor - 1);
                currentPlus1End.X += diffX;
                currentPlus1End.Y += diffY;

                coordinateConverter.ReplacePosition(currentLine.EndPoint, currentPlus1End);
                coordinateConverter.ReplacePosition(currentPlus2Line.StartPoint, currentPlus1End);

                // Moving the following line's far end by the same offset keeps that line's
                // direction, so the right angle at the end vertex survives.
                if (currentPlus1IsRight)
                {
                    selectedScaling = 2;
                    //Scale the polygon on the end of the currentPlus1
                    currentPlus1Plus1End.X += diffX;
                    currentPlus1Plus1End.Y += diffY;
                    coordinateConverter.ReplacePosition(currentPlus2Line.EndPoint, currentPlus1Plus1End);
                    coordinateConverter.ReplacePosition(currentPlus3Line.StartPoint, currentPlus1Plus1End);
                }
            }
            else if ((currentMinus1IsRight && !currentMinus3Line.IsMeasured) || (!currentMinus1IsRight && !currentMinus2Line.IsMeasured))
            {
                selectedScaling = 3;
                //Scale the polygon on the start of the currentPlus1Index
                double diffX = (currentPlus1Start.X - currentPlus1End.X) * (factor - 1);
                double diffY = (currentPlus1Start.Y - currentPlus1End.Y) * (factor - 1);
                currentPlus1Start.X += diffX;
                currentPlus1Start.Y += diffY;

                coordinateConverter.ReplacePosition(currentLine.StartPoint, currentPlus1Start);
                coordinateConverter.ReplacePosition(currentMinus2Line.EndPoint, currentPlus1Start);

                // Shifting the previous line parallel keeps the right angle at the start vertex.
                if (currentMinus1IsRight)
                {
                    selectedScaling = 4;
                    //Scale the polygon on the end of the Index
                    currentMinus1Minus1End.X = currentMinus1Minus1End.X + diffX;
                    currentMinus1Minus1End.Y = currentMinus1Minus1End.Y + diffY;
                    coordinateConverter.ReplacePosition(currentMinus2Line.StartPoint, currentMinus1Minus1End);
                    coordinateConverter.ReplacePosition(currentMinus3Line.EndPoint, currentMinus1Minus1End);
                }
            }
            else
            {
                // Strategy 5 keeps the current line's direction and translates it as a segment of
                // length measurement. It looks for a place where the previous and following lines
                // keep their projected lengths.
                selectedScaling = 5;

                // Calculate the unit direction vector of the current line.
                Vector2D normalVector = new Vector2D(currentPlus1End.X - currentPlus1Start.X, currentPlus1End.Y - currentPlus1Start.Y);
                normalVector = normalVector.GetNorm();


                // Shift the start point of the line before the current line
                // by the measurement along the direction of the current line.
                World2DPoint circleCenterFirstPoint = currentMinus1Minus1End;
                circleCenterFirstPoint.X += measurement * normalVector.X;
                circleCenterFirstPoint.Y += measurement * normalVector.Y;

                double projectedLengthPreviousLine = currentMinus2Line.GetProjectedLength(coordinateConverter);
                double projectedLengthFollowingLine = currentPlus2Line.GetProjectedLength(coordinateConverter);

                // Calculate the intersection points of the circle around the shifted point
                // and the circle around the end point of the following line.

                double dx = 2.0 * (circleCenterFirstPoint.X - currentPlus1Plus1End.X) * projectedLengthPreviousLine;
                double dy = 2.0 * (circleCenterFirstPoint.Y - currentPlus1Plus1End.Y) * projectedLengthPreviousLine;
                double d = new Vector2D(circleCenterFirstPoint.X - currentPlus1Plus1End.X, circleCenterFirstPoint.Y - currentPlus1Plus1End.Y).Length;
                double r = (projectedLengthFollowingLine * projectedLengthFollowingLine) - (projectedLengthPreviousLine * projectedLengthPreviousLine) - (d * d);

                World2DPoint selectedTargetPoint;

                // Coincident centres give dx = dy = 0 and no direction, so the target goes on the
                // following line, offset from the current end by that line's length minus the mean
                // of both lengths.
                if (d < Tolerance)
                {
                    result = ESketchTransformResult.SamePointProblem;
                    //The circle centers are the same => move the point along the following line.
                    Vector2D lineVector = new Vector2D(currentPlus1Plus1End.X - currentPlus1End.X, currentPlus1Plus1End.Y - currentPlus1End.Y);
                    double lineVectorLength = lineVector.Length;
                    double offset = lineVectorLength - ((projectedLengthFollowingLine + projectedLengthPreviousLine) / 2);
                    selectedTargetPoint = new World2DPoint(currentPlus1End.X + offset * lineVector.X / lineVectorLength, currentPlus1End.Y + offset * lineVector.Y / lineVectorLength);
                }
                else
                {
                    // No unit u satisfies the dot condition when |(dx,dy)| < |r|, meaning the
                    // circles are disjoint or nested; a compromise point on the line between the
                    // centres is used instead.
                    if (Math.Pow(dx, 2) + Math.Pow(dy, 2) < Math.Pow(r, 2))
                    {
                        result = ESketchTransformResult.ExceedCapacity;
                        double usedOffset;
                        //The circles do not touch. They are placed side by side.
                        if (d <= projectedLengthFollowingLine - projectedLengthPreviousLine)
                        {
                            usedOffset = (d + projectedLengthPreviousLine + projectedLengthFollowingLine) / 2.0;
                        }
                        else if (d <= projectedLengthPreviousLine - projectedLengthFollowingLine)
                        {
                            usedOffset = (d - projectedLengthPreviousLine - projectedLengthFollowingLine) / 2.0;
                        }
                        else
                        {
                            usedOffset = (d - projectedLengthPreviousLine + projectedLengthFollowingLine) / 2.0;
                        }
                        selectedTargetPoint = new World2DPoint(currentPlus1Plus1End.X + usedOffset * (circleCenterFirstPoint.X - currentPlus1Plus1End.X) / d, currentPlus1Plus1End.Y + usedOffset * (circleCenterFirstPoint.Y - currentPlus1Plus1End.Y) / d);
                    }
                    else
                    {
                        //They touch each other.
                        //First calculate the 2 possible points.
                        double t1 = (dx * r + dy * Math.Sqrt(dx * dx + dy * dy - r * r)) / (dx * dx + dy * dy);
                        double t2 = (dy * r - dx * Math.Sqrt(dx * dx + dy * dy - r * r)) / (dx * dx + dy * dy);
                        World2DPoint targetPointOption1 = new World2DPoint(circleCenterFirstPoint.X + projectedLengthPreviousLine * t1, circleCenterFirstPoint.Y + projectedLengthPreviousLine * t2);
                        double lengthPreviousLine = new Vector2D(targetPointOption1.X - currentPlus1End.X, targetPointOption1.Y - currentPlus1End.Y).Length;

                        double t3 = (dx * r - dy * Math.Sqrt(dx * dx + dy * dy - r * r)) / (dx * dx + dy * dy);
                        double t4 = (dy * r + dx * Math.Sqrt(dx * dx + dy * dy - r * r)) / (dx * dx + dy * dy);
                        World2DPoint targetPointOption2 = new World2DPoint(circleCenterFirstPoint.X + projectedLengthPreviousLine * t3, circleCenterFirstPoint.Y + projectedLengthPreviousLine * t4);
                        double lengthPreviousLine2 = new Vector2D(targetPointOption2.X - currentPlus1End.X, targetPointOption2.Y - currentPlus1End.Y).Length;

                        // Picks the candidate nearer the current end vertex so that corner moves
                        // least; on a tie option 1 is kept.
                        selectedTargetPoint = lengthPreviousLine2 < lengthPreviousLine ? targetPointOption2 : targetPointOption1;
                    }
                }

                coordinateConverter.ReplacePosition(currentLine.EndPoint, selectedTargetPoint);
                coordinateConverter.ReplacePosition(currentPlus2Line.StartPoint, selectedTargetPoint);

                // The start is placed measurement back along the unchanged direction, so the
                // start-to-end distance equals measurement.
                World2DPoint adjacentMove = new World2DPoint(selectedTargetPoint.X - measurement * normalVector.X, selectedTargetPoint.Y - measurement * normalVector.Y);
                coordinateConverter.ReplacePosition(currentLine.StartPoint, adjacentMove);
                coordinateConverter.ReplacePosition(currentMinus2Line.EndPoint, adjacentMove);
            }
            // Only a Success outcome is tested for crossings, so SamePointProblem and
            // ExceedCapacity are returned as they are.
            if (result == ESketchTransformResult.Success && IsSelfIntersecting(polygon, coordinateConverter))
            {
                result = ESketchTransformResult.FormingIntersections;
            }
            Logger.Debug("ScaleClosedPolygon: scaling " + selectedScaling + ", result " + result);
            return result;
        }

        /// <summary>
        /// True when two lines of the closed outline that are not neighbours cross or touch.
        /// </summary>
        private static bool IsSelfIntersecting(SketchPolygon polygon, ICoordinateConverter coordinateConverter)
        {
            // Neighbouring lines share a vertex, so j starts two after i and the last line is
            // skipped for i 0; with 5 lines the pairs are (0,2), (0,3), (1,3), (1,4) and (2,4).
            int lineCount = polygon.PolyLines.Count;
            for (int i = 0; i < lineCount; i++)
            {
                // j stops before the line that closes onto line i when i is 0.
                for (int j = i + 2; j < lineCount - (i == 0 ? 1 : 0); j++)
                {
                    if (LineCalculationHelper.TryFindIntersectionOnLine(
                        coordinateConverter.Convert(polygon.PolyLines[i].StartPoint), coordinateConverter.Convert(polygon.PolyLines[i].EndPoint),
                        coordinateConverter.Convert(polygon.PolyLines[j].StartPoint), coordinateConverter.Convert(polygon.PolyLines[j].EndPoint),
                        out World2DPoint intersection))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns one turn per vertex in radians within [-pi, pi]: betas[i] is the direction of
        /// line i minus the direction of line i-1, wrapping for i 0. A counter-clockwise square
        /// gives four turns of pi/2.
        /// </summary>
        public static List<double> CalculateExternalAngles(SketchPolygon polygon, ICoordinateConverter coordinateConverter)
        {
            if (!polygon.IsClosed)
            {
                Logger.Warn("Invalid polygon. The polygon must be closed.");
                throw new ArgumentException("Invalid polygon. The polygon must be closed.");
            }

            int lineCount = polygon.PolyLines.Count();

            List<double> alphas = new List<double>();
            //Alphas are the direction of each line. Alphas[i] is the direction of the line before polygon.PolyLines[i]
            for (int i = 0; i < lineCount; i++)
            {
                int lastIndex = (i + lineCount - 1) % lineCount;
                SketchLine lastLine = polygon.PolyLines[lastIndex];
                World2DPoint lastStart = coordinateConverter.Convert(lastLine.StartPoint);
                World2DPoint lastEnd = coordinateConverter.Convert(lastLine.EndPoint);

                // Calculate the angle between the last and the last-1 point
                double alpha = Math.Atan2(lastEnd.Y - lastStart.Y, lastEnd.X - lastStart.X);

                alphas.Add(alpha);
            }

            // Calculate exterior angles
            List<double> betas = new List<double>();
            for (int i = 0; i < lineCount; i++)
            {
                int nextIndex = (i + 1) % lineCount;
                double beta = alphas[nextIndex] - alphas[i];
                // Wraps the difference into range; going from direction pi to -pi/2 gives -3pi/2,
                // raised to pi/2.
                if (beta < -Math.PI) beta += 2 * Math.PI;
                else if (beta > Math.PI) beta -= 2 * Math.PI;
                betas.Add(beta);
            }
            return betas;
        }

        /// <summary>
        /// Finds turns close to initialBetas, weighted by whether each target is a right angle,
        /// such that the outline closes with every line keeping its projected length. Line
        /// lineIndex keeps its current direction, vertex 0 stays fixed, and all other vertices are
        /// rewritten.
        /// </summary>
        public static void AdjustAngles(SketchPolygon polygon, List<double> initialBetas, ICoordinateConverter coordinateConverter, int lineIndex)
        {
            if (!polygon.IsClosed)
            {
                Logger.Warn("Invalid polygon. The polygon must be closed.");
                throw new ArgumentException("Invalid polygon. The polygon must be closed.");
            }

            int lineCount = polygon.PolyLines.Count();
            int initialBetasCount = initialBetas.Count;

            if (lineCount != initialBetasCount)
            {
                Logger.Warn("Invalid initialBetas parameter in AdjustAngles. (lineCount=" + lineCount + ", initialBetasCount=" + initialBetasCount + ")");
                throw new ArgumentException("Invalid initialBetas parameter in AdjustAngles. (lineCount=" + lineCount + ", initialBetasCount=" + initialBetasCount + ")");
            }

            List<double> calculatedBetas = CalculateExternalAngles(polygon, coordinateConverter);

            // Convert calculated betas to a vector
            Vector<double> b = Vector<double>.Build.DenseOfEnumerable(calculatedBetas);

            // Initialize variables for calculations
            Vector<double> c = Vector<double>.Build.DenseOfEnumerable(initialBetas);
            // Weights come from the target turns c, not from the current shape.
            Vector<double> Wright = Vector<double>.Build.Dense(lineCount, 1.0);
            Vector<double> WBeta2 = Vector<double>.Build.Dense(lineCount, 1.0);
            for (int i = 0; i < lineCount; i++)
            {
                if (IsRight(c[i]))
                    Wright[i] = WeightRight;
                else
                    Wright[i] = 1.0;
            }

            WBeta2 = Wright.PointwisePower(Power);

            // Only the first lineCount-1 turns are unknowns; the last is set at the end so the
            // turns sum to the same total as the targets.
            b = b.SubVector(0, b.Count - 1);

            // Newton-Raphson algorithm to iteratively adjust angles
            for (int iteration = 0; iteration < NewtonIterations; iteration++)
            {
                // Calculate the sum of externalAngles (cumulative sum)
                Vector<double> omega = Vector<double>.Build.Dense(b.Count);
                for (int i = 0; i < b.Count; i++)
                {
                    omega[i] = b.SubVector(0, i + 1).Sum();
                }

                // Calculate the sum of cos and sin values multiplied by line length
                Vector<double> sum_cos_sin = Vector<double>.Build.Dense(2, 0);
                // With the last line added along angle 0, this is the closure error: the sum of
                // all line vectors, which is zero exactly when the outline closes with these
                // turns.
                for (int j = 0; j < omega.Count; j++)
                {
                    double cos_Beta = Math.Cos(omega[j]);
                    double sin_Beta = Math.Sin(omega[j]);
                    sum_cos_sin += polygon.PolyLines[j].GetProjectedLength(coordinateConverter) * Vector<double>.Build.DenseOfArray(new double[] { cos_Beta, sin_Beta });
                }

                // Add the length of the last line to sum_cos_sin (since it does not get used)
                sum_cos_sin[0] += polygon.PolyLines.Last().GetProjectedLength(coordinateConverter);

                // Calculate the difference between calculated angles and initial betas
                Vector<double> diff_initial_b = b.SubVector(0, lineCount - 1) - c.SubVector(0, lineCount - 1);
                // The implied closing turn is the target total minus the fitted turns, so this is
                // that turn's deviation from its target.
                double sum_diff_initial_b = -diff_initial_b.Sum();

                // Calculate the terms needed for Newton-Raphson algorithm
                Vector<double> dxi = 2 * WBeta2.SubVector(0, lineCount - 1).PointwiseMultiply(diff_initial_b) - 2 * WBeta2.Last() * sum_diff_initial_b;
                // Hessian of those deviations: diagonal 2·W² plus the scalar 2·W_last², which
                // MathNet adds to every entry, coupling all turns through the closing turn.
                Matrix<double> d2xi = (2 * Matrix<double>.Build.DenseOfDiagonalVector(WBeta2.SubVector(0, lineCount - 1)) + 2 * WBeta2.Last());

                // Derivatives of y-coordinate and x-coordinate with respect to angles
                Matrix<double> dy_dx_dbeta = Matrix<double>.Build.Dense(2, lineCount - 1, 0);
                // Column i is the derivative of the closure vector with respect to turn i. Turn i
                // rotates every line j ≥ i, so the column sums L_j·(−sin ω_j, cos ω_j) over those
                // lines.
                for (int i = lineCount - 2; i >= 0; i--)
                {
                    for (int j = i; j < lineCount - 1; j++)
                    {
                        double cos_Beta = Math.Cos(omega[j]);
                        double sin_Beta = Math.Sin(omega[j]);
                        dy_dx_dbeta.SetColumn(i, dy_dx_dbeta.Column(i) + polygon.PolyLines[j].GetProjectedLength(coordinateConverter) * Vector<double>.Build.DenseOfArray(new double[] { -sin_Beta, cos_Beta }));
                    }
                }

                // Build the Newton-Raphson matrix
                Matrix<double> newtonMatrix = -Matrix<double>.Build.DenseOfMatrixArray(new Matrix<double>[,]
                {
                    { d2xi, -(dy_dx_dbeta.Transpose()) },
                    { dy_dx_dbeta, Matrix<double>.Build.Dense(2, 2, 0) }
                });

                Vector<double> dxiy = Vector<double>.Build.DenseOfEnumerable(dxi.ToList().Concat(sum_cos_sin.ToList()));
                Vector<double> dkai = newtonMatrix.QR().Solve(dxiy);

                // Extract the first component (k_a_i) from the solution vector
                Vector<double> dk = dkai.SubVector(0, lineCount - 1);

                // Add corrections to externalAngles
                b += dk;
            }

            // Add the closing angle to externalAngles
            Vector<double> adjustedBetas = Vector<double>.Build.DenseOfEnumerable(b.ToList().Concat(new double[] { c.Sum() - b.Sum() }));

            //***Define Points
            // Initialize the matrix
            var wallPoints = Matrix<double>.Build.Dense(2, lineCount, 0);
            // The chosen line keeps its present absolute direction, and every other line's
            // direction follows from it through the fitted turns.
            var currentLine = polygon.PolyLines[lineIndex];

            // Convert initial and target points of the current line
            World2DPoint selectedLineInititalPoint = coordinateConverter.Convert(currentLine.StartPoint);
            World2DPoint selectedLineTargetPoint = coordinateConverter.Convert(currentLine.EndPoint);

            // Set the initial angle for the current line
            Vector<double> angles = Vector<double>.Build.Dense(lineCount, 0);
            angles[lineIndex] = Math.Atan2(selectedLineTargetPoint.Y - selectedLineInititalPoint.Y, selectedLineTargetPoint.X - selectedLineInititalPoint.X);

            // Loop through the rest of the lines and calculate the angles
            for (int i = lineIndex + 1; i < lineIndex + lineCount; i++)
            {
                angles[i % lineCount] = adjustedBetas[i % lineCount];
            }

            // Calculate the sum of angles for each line
            Vector<double> angleSums = Vector<double>.Build.Dense(angles.Count);
            double sum = 0;
            for (int i = lineIndex; i < lineIndex + lineCount; i++)
            {
                sum += angles[i % lineCount];
                angleSums[i % lineCount] = sum;
            }

            // Calculate x and y coordinates of each point
            for (int i = 0; i < lineCount - 1; i++)
            {
                double cos_Beta = Math.Cos(angleSums[i]);
                double sin_Beta = Math.Sin(angleSums[i]);
                wallPoints.SetColumn(i + 1, wallPoints.Column(i) + polygon.PolyLines[i].GetProjectedLength(coordinateConverter) * Vector<double>.Build.DenseOfArray(new double[] { cos_Beta, sin_Beta }));
            }

            var firstPoint = coordinateConverter.Convert(polygon.PolyLines[0].StartPoint);
            //Modify original polygon
            for (int i = 0; i < lineCount; i++)
            {
                // Vertex i is written as line i's start and as line i-1's end, wrapping to the
                // last line for i 0.
                coordinateConverter.ReplacePosition(polygon.PolyLines[i].StartPoint, new World2DPoint(wallPoints[0, i] + firstPoint.X, wallPoints[1, i] + firstPoint.Y));
                coordinateConverter.ReplacePosition(polygon.PolyLines[(i + lineCount - 1) % lineCount].EndPoint, new World2DPoint(wallPoints[0, i] + firstPoint.X, wallPoints[1, i] + firstPoint.Y));
            }
        }
    }
}
