/*
 * Picks a direction sign (+1 or -1) for each measured line so that the lines' 2D vectors, laid end
 * to end from the origin, form a closed, non-self-crossing outline. EstimateUnknownLineSigns
 * encodes each candidate as an integer whose bit i gives line i's sign through GetSign. For each
 * candidate it measures how far the chain misses closing, spreads that gap over the lines, and
 * rejects outlines whose walls cross (TestForValidWalls). It also checks that a point beside each
 * tilted line falls inside the outline (PointInsidePolygon). The five best candidates are kept,
 * ordered by AdjustSignResultComparer, and ApplySigns later writes a chosen candidate's signs into
 * the lines and vectors.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common;

using Zalvatia.Framework.Logging;

#endregion

namespace Zalvalix.Service.Imu
{
    public class LineDirectionAdjuster
    {
        #region Constants and Fields

        private const int StartLine = 0;

        /// <summary>
        /// Placeholder close distance for the five unfilled result slots; LogResults skips any slot
        /// still holding it.
        /// </summary>
        private const double HighValue = 1000000000;
        /// <summary>
        ///   The logger.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LineDirectionAdjuster));
        /// <summary>
        /// 30 grad converted to radians; only lines whose second ZXY Euler angle exceeds this in
        /// magnitude get the inside-outline display check.
        /// </summary>
        private static readonly double AngleThresholdForDisplayDirection = UnitConverter.GradToRad(30);
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null for fewer than three lines; otherwise returns five results, best first,
        /// where slots never replaced keep the placeholder values. The work grows as 2^n candidates
        /// for n lines.
        /// </summary>
        public IList<AdjustSignResult> EstimateUnknownLineSigns(IList<ImuSketchMeasurement> lines)
        {
            if (lines.Count >= 3)
            {
                Vector2D[] vectorsX = new Vector2D[lines.Count];
                // vectorsCalc holds the outline vertices: slot 0 is the origin, slot i+1 is the
                // end of line i, and the extra last slot stays at the origin so the polygon passed
                // to PointInsidePolygon is closed.
                Vector2D[] vectorsCalc = new Vector2D[lines.Count + 2];

                Vector[] displayPosVectors = new Vector[lines.Count];
                bool[] calcDisplayPos = new bool[lines.Count];

                var displayResult = new AdjustSignResult();

                // Number of sign combinations, e.g. 4 lines give 16.
                int max = (int)Math.Pow(2, lines.Count);

                var bestSigns = new List<AdjustSignResult>();

                // Five worst-possible placeholders, so the first accepted candidate always sorts
                // ahead of them and the list length stays fixed at five.
                for (int z = 0; z < 5; z++)
                {
                    AdjustSignResult es = new AdjustSignResult { Pos = 0, CloseDistance = HighValue, SingChangeCnt = int.MaxValue, DisplayTestResult = int.MaxValue };
                    bestSigns.Add(es);
                }

                vectorsCalc[0] = new Vector2D(0, 0);
                vectorsCalc[lines.Count + 1] = new Vector2D(0, 0);

                for (int i = 0; i < lines.Count; i++)
                {
                    ImuSketchMeasurement line = lines[i];
                    Quaternion q = line.ImuYawCorrected; 
                    // A short 0.1 offset along the line's local z axis, rotated into the sketch
                    // frame; its XY part later moves each line's midpoint to the side being
                    // tested.
                    displayPosVectors[i] = q.Rotate(new Vector(0, 0, 0.1));
                    double[] eulerTmp = q.ToEuler(Quaternion.RotSequence.ZXY);
                    calcDisplayPos[i] = Math.Abs(eulerTmp[1]) > AngleThresholdForDisplayDirection;
                  }

                // If any line is flagged, the search may stop as soon as the best result has
                // passed every display check.
                bool calcUp = calcDisplayPos.Any(dp => dp);

                vectorsX[0] = new Vector2D(lines[0].LineVector.X, lines[0].LineVector.Y);

                // Counts down, so the first candidate, sumPos = 2^n - 1, has every bit set (every
                // line positive). At j = 0, j - 1 wraps as uint to all bits set, so the
                // all-positive pattern is evaluated again.
                for (int j = max; j >= 0; j--)
                {
                    // Signs of lines
                    uint sumPos = (uint)(j - 1);

                    vectorsCalc[1] = vectorsX[0];

                    uint signChangeCnt = 0;

                    // Progress log every 256 candidates.
                    if (sumPos % 256 == 0)
                    {
                        Logger.Info($"Check lines {sumPos}/{max} {AdjustSignResult.GetSigns(sumPos, lines.Count)}");
                    }

                    for (int i = 0; i < lines.Count; i++)
                    {
                        vectorsX[i] = new Vector2D(lines[i].LineVector.X, lines[i].LineVector.Y);

                        // A cleared bit flips the line and counts as one sign change; vertices
                        // accumulate as the running sum of the signed vectors.
                        if (GetSign(sumPos, i) < 0)
                        {
                            signChangeCnt++;
                            vectorsX[i] = -1 * vectorsX[i];
                        }

                        vectorsCalc[i + 1] = vectorsCalc[i] + vectorsX[i];
                    }

                    // Consider the length of the loop of lines to find the closed loop
                    double closeDist = vectorsCalc[lines.Count].Length;

                    var tmp = bestSigns.Last();

                    // A candidate is examined when it closes better than the worst kept result, or
                    // while that worst result still fails a display check after flipping lines.
                    if (closeDist < tmp.CloseDistance || ((tmp.DisplayTestResult > 0) && ((tmp.SingChangeCnt != 0))))
                    {
                        // Adjust the line lengths according to the line length ratio when the loop is not closed
                        Vector2D errorVector = new Vector2D(-vectorsCalc[lines.Count].X, -vectorsCalc[lines.Count].Y);
                        Vector2D overallLength = GetOverallLengths(vectorsX);
                        for (int i = 0; i < lines.Count; i++)
                        {
                            Vector2D adjVect = new Vector2D(errorVector.X * Math.Abs(vectorsX[i].X) / overallLength.X, errorVector.Y * Math.Abs(vectorsX[i].Y) / overallLength.Y);
                            vectorsX[i] = vectorsX[i] + adjVect;
                            vectorsCalc[i + 1] = vectorsCalc[i] + vectorsX[i];
                        }

                        // Check collison of lines
                        if (TestForValidWalls(vectorsX, lines.Count) || (signChangeCnt == 0))
                        {
                            // Check calculated display orientation
                            displayResult.DisplayTestResult = 0;
                            displayResult.Pos = sumPos;
                            displayResult.CloseDistance = closeDist;
                            displayResult.SingChangeCnt = signChangeCnt;
                            displayResult.InvalidWalls.Clear();

                            for (int i = 0; i < lines.Count; i++)
                            {
                                if (calcDisplayPos[i])
                                {
                                    // Midpoint of line i, shifted by the rotated offset; if it
                                    // falls outside the outline, the line counts as a display
                                    // failure and its index is recorded.
                                    Vector2D vglCenter = vectorsCalc[i] + new Vector2D(vectorsX[i].X / 2.0, vectorsX[i].Y / 2.0);

                                    vglCenter += new Vector2D(displayPosVectors[i].X, displayPosVectors[i].Y);

                                    // n + 2 vertices: the origin, the n line ends, and the closing
                                    // origin.
                                    bool inside = PointInsidePolygon(vglCenter, vectorsCalc, (uint)lines.Count + 2);

                                    if (sumPos == 47)
                                    {
                                        Logger.Info(PolygonToString(vglCenter, vectorsCalc));
                                    }

                                    if (!inside)
                                    {
                                        displayResult.DisplayTestResult += 1;
                                        displayResult.InvalidWalls.Add(i);
                                    }
                                }
                            }

                            // Overwrites the worst slot and re-sorts, so the weakest result always
                            // sits last for the next comparison.
                            bestSigns[bestSigns.Count - 1] = displayResult.Clone();
                            bestSigns.Sort(new AdjustSignResultComparer());
                        }
                    }

                    // Early exit: further candidates cannot beat a result with zero display
                    // failures on the first sort key.
                    if (calcUp && (bestSigns[0].DisplayTestResult == 0))
                    {
                        break;
                    }
                }

                LogResults(calcDisplayPos, bestSigns, lines.Count);

                return bestSigns;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sums the absolute X and absolute Y components separately; these are the denominators for
        /// sharing out the closing gap.
        /// </summary>
        private Vector2D GetOverallLengths(Vector2D[] vectors)
        {
            double xLength = 0;
            double yLength = 0;
            foreach (Vector2D vector in vectors)
            {
                xLength += Math.Abs(vector.X);
                yLength += Math.Abs(vector.Y);
            }

            return new Vector2D(xLength, yLength);
        }

        private void LogResults(bool[] calcDisplayPos, List<AdjustSignResult> bestSigns, int lineCount)
        {
            Logger.Info($"Line direction computation results (display orientation: {GetOrientations(calcDisplayPos)})");

            for (int l = 0; l < bestSigns.Count; l++)
            {
                if (bestSigns[l].CloseDistance < HighValue)
                {
                    Logger.Info($"Close dist={bestSigns[l].CloseDistance}, pos={bestSigns[l].Pos}, signChange={bestSigns[l].SingChangeCnt}, displayTest={bestSigns[l].DisplayTestResult}, signs={bestSigns[l].GetSigns(lineCount)}, invalidDisplays={bestSigns[l].GetInvalidDisplays(lineCount)}");
                }
            }
        }

        /// <summary>
        /// One character per line: '+' if it gets the display check, '-' otherwise.
        /// </summary>
        private string GetOrientations(bool[] calcDisplayPos)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < calcDisplayPos.Length; i++)
            {
                if (calcDisplayPos[i])
                {
                    sb.Append("+");
                }
                else
                {
                    sb.Append("-");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Even-odd ray casting: for each edge from poly[j] to poly[i] that straddles q's Y and
        /// crosses the horizontal ray to q's right, the inside flag toggles. The straddle test
        /// guarantees the two Y values differ, so the division cannot be by zero.
        /// </summary>
        internal static bool PointInsidePolygon(Vector2D q, Vector2D[] poly, uint count)
        {
            uint i, j = 0;
            bool c = false;
            j = count - 1;
            for (i = 0; i < count; i++)
            {
                if ((((poly[i].Y > q.Y) != (poly[j].Y > q.Y))) && (q.X < (poly[j].X - poly[i].X) * (q.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X))
                {
                    c = !c;
                }

                j = i;
            }

            return c;
        }

        private static string PolygonToString(Vector2D point, Vector2D[] poly)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append($"Check point {VectorToString(point)} inside poly ");
            foreach(Vector2D vector in poly)
            {
                sb.Append(VectorToString(vector));
            }
            return sb.ToString();
        }

        private static string VectorToString(Vector2D vector)
        {
            return $"({vector.X:F3}, {vector.Y:F3})";
        }

        /// <summary>
        /// Compares every pair of lines k &lt;= l, with (C, D) the start of line k and (COx, COy)
        /// the start of line l, both built from running sums. cp is the 2D cross product of the
        /// directions. For non-parallel lines, diffMinus is the intersection parameter along line k
        /// and diffMinusB the one along line l. A crossing strictly inside (0.001, 0.999) on both
        /// lines makes the outline invalid. Adjacent lines meet at parameters 1 and 0, so they
        /// pass.
        /// </summary>
        private bool TestForValidWalls(IList<Vector2D> vectors, int count)
        {
            double LineX, LineY, OtherX, OtherY;
            double C = 0, D = 0, COx = 0, COy = 0;
            for (int k = 0; k < count - 1; k++)
            {
                LineX = vectors[k].X;
                LineY = vectors[k].Y;
                COx = C;
                COy = D;
                for (int l = k; l < count; l++)
                {
                    OtherX = vectors[l].X;
                    OtherY = vectors[l].Y;
                    double cp = LineX * OtherY - LineY * OtherX;
                    double diffX = COx - C;
                    double diffY = COy - D;
                    double cpX = diffX * LineY - diffY * LineX;
                    double cpY = diffX * OtherY - diffY * OtherX;
                    // Exactly collinear: the start and end of line l are projected onto line k in
                    // units of k's length. Overlap means an endpoint lies strictly inside k, or l
                    // spans across k. When a line is paired with itself, the projections are 0 and
                    // 1, so it passes.
                    if (0 == cp && 0 == cpX)
                    {
                        // Lines are on the same line
                        // Test if lines overlap

                        double posOnLineA = diffX * LineX + diffY * LineY;
                        posOnLineA /= (LineX * LineX + LineY * LineY);
                        diffX = COx + OtherX - C;
                        diffY = COy + OtherY - D;
                        double posOnLineB = diffX * LineX + diffY * LineY;
                        posOnLineB /= (LineX * LineX + LineY * LineY);
                        if ((0.999 > posOnLineA && 0.001 < posOnLineA)
                            || (0.999 > posOnLineB && 0.001 < posOnLineB)
                            || (1.001 < posOnLineB && -0.001 > posOnLineA)
                            || (1.001 < posOnLineA && -0.001 > posOnLineB))
                        {
                            // The first and last lines are exempt, since they meet at the closing
                            // vertex.
                            if (k != 0 || l != count - 1)
                            {
                                return false;
                            }
                        }
                    }
                    else if (0 != cp)
                    {
                        double diffMinus = cpY / cp,
                               diffMinusB = cpX / cp;
                        if (diffMinus < 0.999 && diffMinus > 0.001 && diffMinusB < 0.999 && diffMinusB > 0.001)
                        {
                            if (k != 0 || l != count - 1)
                            {
                                return false;
                            }
                        }
                    }

                    COx += OtherX;
                    COy += OtherY;
                }

                C += LineX;
                D += LineY;
            }

            return true;
        }

        internal static int GetSign(uint sumPos, int lineNr)
        {
            // Sum of bit shift by line sign
            return (((sumPos & (1 << lineNr)) > 0) ? 2 : 0) - 1;
        }

        /// <summary>
        /// Gets the vector inclination.
        /// </summary>
        private double GetVectorInclination(Vector v)
        {
            // Elevation angle of v above the XY plane, in radians.
            return Math.Atan2(v.Z, Math.Sqrt(v.X * v.X + v.Y * v.Y));
        }

        /// <summary>
        /// Writes each sign into the line's LineSign and negates the matching vector in place;
        /// loops over vectors.Length, so lines must have at least that many entries.
        /// </summary>
        public static void ApplySigns(AdjustSignResult signResult, Vector[] vectors, IList<ImuSketchMeasurement> lines, out bool firstLineInverted)
        {
            firstLineInverted = false;
            for (int i = 0; i < vectors.Length; i++)
            {
                int sign = GetSign(signResult.Pos, i);
                lines[i].LineSign = sign;
                if (0 == i && sign < 0)
                {
                    firstLineInverted = true;
                }

                if (sign < 0)
                {
                    vectors[i] *= -1;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Orders results by fewer display failures first. If two close distances are within 0.07 of
    /// each other, fewer sign changes wins; for example, 0.05 and 0.10 differ by only 0.05.
    /// Otherwise the smaller close distance wins.
    /// </summary>
    class AdjustSignResultComparer : IComparer<AdjustSignResult>
    {
        private const int OrderedAsc = -1;
        private const int OrderedDesc = 1;
        private const int OrderedSame = 0;
        public int Compare(AdjustSignResult signs1, AdjustSignResult signs2)
        {
            if (signs1.DisplayTestResult != signs2.DisplayTestResult)
            {
                if (signs1.DisplayTestResult < signs2.DisplayTestResult)
                    return OrderedAsc;
                else if (signs2.DisplayTestResult < signs1.DisplayTestResult)
                    return OrderedDesc;
            }

            if (Math.Abs(signs1.CloseDistance - signs2.CloseDistance) < 0.07)
            {
                if (signs1.SingChangeCnt < signs2.SingChangeCnt)
                    return OrderedAsc;
                else if (signs1.SingChangeCnt == signs2.SingChangeCnt)
                    return OrderedSame;
                else return OrderedDesc;
            }
            else
            {
                if (signs1.CloseDistance < signs2.CloseDistance)
                    return OrderedAsc;
                else if (signs1.CloseDistance == signs2.CloseDistance)
                    return OrderedSame;
                else return OrderedDesc;
            }
        }
    }

    /// <summary>
    /// Score of one sign candidate; Pos is the bit pattern read by GetSign.
    /// </summary>
    public class AdjustSignResult
    {
        public double CloseDistance;
        public uint SingChangeCnt;
        public uint Pos;
        /// <summary>
        /// 0 ok, 1..n wrong orientation
        /// </summary>
        public uint DisplayTestResult;

        public List<int> InvalidWalls = new List<int>();

        public AdjustSignResult Clone()
        {
            // The list is copied so the stored result stops sharing state with the reused working
            // instance.
            var clone = (AdjustSignResult)MemberwiseClone();
            clone.InvalidWalls = new List<int>(InvalidWalls);

            return clone;
        }

        public string GetSigns(int lineCount)
        {
            return GetSigns(Pos, lineCount);
        }

        public static string GetSigns(uint pos, int lineCount)
        {
            var sb = new StringBuilder();

            for (int lineNr = 0; lineNr < lineCount; lineNr++)
            {
                if (LineDirectionAdjuster.GetSign(pos, lineNr) > 0)
                {
                    sb.Append("+");
                }
                else
                {
                    sb.Append("-");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// One character per line: 'i' where the line failed the display check, '-' otherwise.
        /// </summary>
        public string GetInvalidDisplays(int lineCount)
        {
            var sb = new StringBuilder();

            for (int lineNr = 0; lineNr < lineCount; lineNr++)
            {
                if (InvalidWalls.Contains(lineNr))
                {
                    sb.Append("i");
                }
                else
                {
                    sb.Append("-");
                }
            }

            return sb.ToString();
        }
    }
}
