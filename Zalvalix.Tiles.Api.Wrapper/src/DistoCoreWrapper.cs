/*
 * Declares native DistoFusion entry points for core setup and status lookup, and translates
 * statuses through DistoStatusAccessor. A status becomes a code string, a description, or an error
 * category chosen by numeric range. Descriptions come back through an unmanaged buffer that is
 * marshalled as a fixed-size byte struct and trimmed to the bytes the call reports.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System.Runtime.InteropServices;

namespace Zalvalix.Tiles.Api.Wrapper
{
    /// <summary>
    /// DistoFusion.h helper.
    /// Android library: libDistoFusion.so
    /// </summary>
    internal class DistoCoreWrapper
    {
        /// <summary>
        /// DistoTilesCore casts EDistoCoreLogLevel to this type by number, so the member order 0 to
        /// 4 must match.
        /// </summary>
        public enum DistoCoreLogLevel : int
        {
            LogNothing,
            LogError,
            LogWarning,
            LogInfo,
            LogDebug
        }

        public const string DllName = "libDistoFusion.so";

        [DllImport(DllName, EntryPoint = "DistoCoreInit")]
        public static extern int DistoCoreInit(string configDir, DistoCoreLogLevel logLevel);

        [DllImport(DllName, EntryPoint = "DistoStatusCode")]
        public static extern string DistoStatusCode(int distoStatus);

        [DllImport(DllName, EntryPoint = "DistoStatusDescription")]
        public static extern int DistoStatusDescription(int distoStatus, int bufferSize, IntPtr buffer);
    }

    public class DistoStatusAccessor : IDistoStatus
    {
        /// <summary>
        /// This also sets the array length in DescriptionStruct, so the native call never gets more
        /// room than the struct holds.
        /// </summary>
        private const int BufferSize = 2048;

        public string GetDistoStatusCode(int distoStatus)
        {
            return DistoCoreWrapper.DistoStatusCode(distoStatus);
        }

        public string GetDistoStatusDescription(int distoStatus)
        {
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf<DescriptionStruct>());
            try
            {
                // The return value is used as the count of bytes written.
                var bytesWritten = DistoCoreWrapper.DistoStatusDescription(distoStatus, BufferSize, buffer);
                var result = Marshal.PtrToStructure<DescriptionStruct>(buffer);
                // Only the written bytes are decoded, so the unused end of the buffer is dropped.
                return System.Text.Encoding.Default.GetString(result.Description, 0, bytesWritten);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public ErrorSource GetErrorSource(int status)
        {
            // For example, 150000 gives RUNTIME and 250000 gives INTERNAL, while negative statuses
            // fall under USER_INPUT.
            return status switch
            {
                0 => ErrorSource.NoError,
                < 100000 => ErrorSource.USER_INPUT,
                < 200000 => ErrorSource.RUNTIME,
                _ => ErrorSource.INTERNAL
            };
        }


        [StructLayout(LayoutKind.Sequential)]
        internal struct DescriptionStruct
        {
            /// <summary>
            /// ByValArray makes PtrToStructure copy the inline 2048-byte block into a managed
            /// array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DistoStatusAccessor.BufferSize)]
            public byte[] Description;
        }
    }
}
