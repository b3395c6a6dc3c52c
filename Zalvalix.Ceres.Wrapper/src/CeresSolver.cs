/*
 * Passes a polygon's line vectors to a native solver and reads back one angle correction per line,
 * along with a last-line scale and a final cost. ClosePolygonByFittingAngles uses GetLinePtr to
 * marshal the vectors into unmanaged memory, then calls the native entry point with an output
 * buffer holding one double per line. GetThetas then copies that buffer back into a managed array.
 * The unmanaged buffers are released in a finally block, so they are freed even if the native call
 * or the copy throws.
 */
using System;
using Zalvalix.Core.DistoMath;
using System.Runtime.InteropServices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Ceres.Wrapper
{
    public class CeresSolver : ICeresSolver
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(CeresSolver));

        public SolverResult ClosePolygonByFittingAngles(Vector[] lineVectors, bool lastLineMeasured)
        {
            IntPtr lines = GetLinePtr(lineVectors);
            IntPtr lastLineScale = Marshal.AllocHGlobal(Marshal.SizeOf<double>());
            // Output buffer for the native call, sized at one double per line; for example, 4
            // lines give 32 bytes.
            IntPtr angles = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * lineVectors.Length);

            try
            {
                double outLastLineScale = 0, finalCost = 0;
                CeresSolverWrapper.ClosePolygonAnglesOpt(lines, (uint)lineVectors.Length, lastLineMeasured, ref outLastLineScale, ref finalCost, angles);

                // The angles are copied into a managed array here because the finally block frees
                // the unmanaged buffer right after.
                double[] outAngles = GetThetas(angles, lineVectors.Length);

                return new SolverResult
                {
                    AngleCorrections = outAngles,
                    LastLineScale = outLastLineScale,
                    Cost = finalCost
                };
            }
            finally
            {
                Marshal.FreeHGlobal(lines);
                Marshal.FreeHGlobal(lastLineScale);
                Marshal.FreeHGlobal(angles);
            }
        }

        private IntPtr GetLinePtr(Vector[] lineVectors)
        {
            // The caller owns this buffer and must release it with FreeHGlobal.
            IntPtr lines = Marshal.AllocHGlobal(Marshal.SizeOf<CeresSolverWrapper.Vector2>() * lineVectors.Length);
            IntPtr point = lines;

            for (int i = 0; i < lineVectors.Length; i++)
            {
                // create a casted copy.  Don't want to cast the original vector
                CeresSolverWrapper.Vector2 castedVector = Convert(lineVectors[i]);
                Logger.Info($"Line vector {i}: x={castedVector.X:F3} y={castedVector.Y:F3}");
                // Passing false is correct because this freshly allocated memory holds no earlier
                // structure to release.
                Marshal.StructureToPtr(castedVector, point, false);
                // Advancing by the struct size keeps the entries contiguous, one Vector2 (two
                // floats) per line.
                point += Marshal.SizeOf<CeresSolverWrapper.Vector2>();
            }

            return lines;
        }
            
        private double[] GetThetas(IntPtr ptr, int count) 
        {
            double[] angles = new double[count];
            int size = Marshal.SizeOf<double>();
            for (int i = 0; i < count; i++)
            {
                // Reads the buffer one double at a time, in the same order the lines were passed.
                angles[i] = Marshal.PtrToStructure<double>(ptr);
                ptr += size;
            }

            return angles;
        }
            
        private CeresSolverWrapper.Vector2 Convert(Vector vector)
        {
            return new CeresSolverWrapper.Vector2
            {
                X = (float)vector.X,
                Y = (float)vector.Y
            };
        }
    }
}
