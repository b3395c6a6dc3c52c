/*
 * Declares the native entry point and the two-float struct used to pass line vectors to it; the
 * call is resolved against libClosePolygon.so at runtime.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalvalix.Ceres.Wrapper
{
    public class CeresSolverWrapper
    {
        public struct Vector2
        {
            public float X;
            public float Y;
        }

        private const string DllName = "libClosePolygon.so";

        [DllImport(DllName, EntryPoint = "ClosePolygonAnglesOpt")]
        public static extern void ClosePolygonAnglesOpt(
            IntPtr lines,
            uint lineCount,
            bool lastLineMeasured,
            ref double lastLineScale,
            ref double finalCost,
            IntPtr thetas
        );
    }   
}
