using Telrenex.Api.Service;
using System;
using System.Runtime.InteropServices;

#pragma warning disable IDE1006

namespace Telrenex.Api.ViewUtilities
{
    /// <summary>
    /// Static P/Invoke surface over the native map engine: enums, callback tables and data-request
    /// layouts shared with the native side, plus the exported entry points. Every layout here is
    /// read by native code, so field order and types must not change without matching the native
    /// side.
    /// </summary>
    public class TelrenexWrapper
    {
        #region Interface

        #region enums

        /// <summary>
        /// Values are sent as int through BelnodexCallbackListening, so the order fixes the numbers:
        /// AddCallback is 0 and each later member is one higher, up to Cancel at 9.
        /// </summary>
        public enum CallbackType : int
        {
            AddCallback = 0,
            ExecuteCallbacks,
            Render,
            RequestData,
            RequestDataDone,
            GetStyleId,
            GetStyle,
            LoadData,
            ReleaseData,
            Cancel
        };

        /// <summary>
        /// Numbering starts at 1, so a zeroed request type matches no member.
        /// </summary>
        public enum LayerDataType : int
        {
            Bitmap = 1,
            VectorTile = 2,
            VectorBlob = 3
        };

        /// <summary>
        /// Diffuse is 1 and Mask follows as 2; the value is written into BelnodexBitmap.Flag.
        /// </summary>
        public enum Which : int
        {
            Diffuse = 1,
            Mask
        };

        #endregion enums

        #region structs

        //! Native function callbacks
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexICallbackExecutor
        {
            /// <summary>
            /// Each delegate stored here is marshalled to a native function pointer; the delegate
            /// object must stay referenced on the managed side for as long as native code may call
            /// it, or the garbage collector can collect it.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BelnodexAddCallback AddCallback;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BelnodexExecuteCallback ExecuteCallback;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BelnodexRenderCallback RenderCallback;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BelnodexRequestDataCallback RequestDataCallback;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BelnodexRequestDataDoneCallback RequestDataDoneCallback;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public GetStyleId GetStyleId;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public GetStyle GetStyle;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexIDataSource
        {
            /// <summary>
            /// Same lifetime rule as the executor: keep these delegates referenced while the data
            /// source is registered.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public LoadData LoadData;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public ReleaseData ReleaseData;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public Cancel Cancel;
        };

        //! Note: This struct layout must match the native C++ struct (cs_belnodex::MapApi::Input).
        [StructLayout(LayoutKind.Sequential)]
        public struct BelnodexInput
        {
            /// <summary>
            /// Sequential layout of an int-sized enum followed by five floats; reordering fields
            /// changes the offsets native code reads.
            /// </summary>
            public EInputType InputType;
            public float ScreenX;
            public float ScreenY;
            public float X;
            public float Y;
            public float Value;
        };

        //! Bitmap data.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexBitmap
        {
            //! Start x coordinate.
            public int StartX;

            //!Start y coordinate.
            public int StartY;

            //! End x coordinate.
            public int EndX;

            //! End y coordinate.
            public int EndY;

            //! Which bitmap to fill with the data.
            public Which Flag;

            //! Width of the output.
            public int OutputWidth;

            //! Height of the output.
            public int OutputHeight;
        };

        //! Vector tile data.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexVectorTile
        {
            //! Start x coordinate of the vector tile.
            public double StartX;

            //! Start y coordinate of the vector tile.
            public double StartY;

            //! End x coordinate of the vector tile.
            public double EndX;

            //! End y coordinate of the vector tile.
            public double EndY;

            //! LoD index.
            public int Lod;
        };

        //! VectorBlob.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexVectorBlob
        {
            /// Identifier of the vector blob.
            public int Id;
        };

        //! Data Request
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexDataRequest
        {
            //! Name of the data.
            public string Name;

            //! Composite id that is requesting the data.
            public int compositeId;

            //! Layer id that is requesting the data.
            public int layerId;

            //! Type of data request.
            public LayerDataType type;

            //!Bitmap IntPtr. Caller shall use Marshal.PtrToStructure() to read the struct.
            public IntPtr bitmapPtr;

            //!Vectortile IntPtr. Caller shall use Marshal.PtrToStructure() to read the struct.
            public IntPtr vectorTilePtr;

            //!VectorBlob IntPtr. Caller shall use Marshal.PtrToStructure() to read the struct.
            public IntPtr vectorBlobPtr;

            //! Additional data, may be null.
            public IntPtr data;

            //! Size of additional data.
            public int dataSize;

            //! Id of the virtual source.
            public int virtualSourceId;
        };

        #endregion structs

        #region Unity callback delegates

        //! Function pointer  void BelnodexAddCallback(int compositeId, std::string json);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BelnodexAddCallback(
            int compositeId,
            [MarshalAs(UnmanagedType.LPStr)] string json
            );

        //! Function pointer void BelnodexExecuteCallback();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BelnodexExecuteCallback();

        //! Function pointer void BelnodexRenderCallback(int compositeId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BelnodexRenderCallback(int compositeId);

        //! Function pointer bool BelnodexRequestDataCallback(BelnodexDataRequest* request);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate bool BelnodexRequestDataCallback(IntPtr request);

        //! Function pointer void BelnodexRequestDataDoneCallback(BelnodexDataRequest* request);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BelnodexRequestDataDoneCallback(IntPtr request);

        // Data source delegates

        //! Function pointer. The BelnodexLoadData() function.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate bool LoadData(
                String url,
                int compositeId,
                IntPtr data,
                IntPtr size
                 );

        //!Function pointer.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ReleaseData(
                String request,
                int compositeId,
                IntPtr data
                );

        //!The handler pass an request string to the client to identify which source or compositeId it is.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void Cancel(
                String request,
                int compositeId
                );

        /// <summary>
        /// Invoked with nMetaData entries in the key and value arrays; the result is written
        /// through the id pointer, not returned.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void GetStyleId(
            int compositeId,
            int sdkLayerId,
            String featureIdentifier,
            String metaString,
            int nMetaData,
            IntPtr nMetaDataKeys,
            IntPtr metaDataValues,
            IntPtr id
            );

        /// <summary>
        /// Output is written through jsonStyleOutput; the caller owns that buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void GetStyle(
            uint id,
            IntPtr jsonStyleOutput
            );

        #endregion Unity callback delegates

        #endregion Interface

        #region PInvoke

        /// <summary>
        /// Fixed capacity of BelnodexString.Data; changing it changes the struct size native code
        /// expects.
        /// </summary>
        public const int BelnoDexStringLength = 2048;

        /// <summary>
        /// Parameter blocks mirror the callback argument lists so they can be read from the data
        /// pointer returned by BelnodexCallbackListening; field order follows the matching delegate.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterAddCallback
        {
            public int CompositeId;
            public String Json;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterLoadData
        {
            public String Request;
            public int CompositeId;
            public IntPtr Data;
            public IntPtr Size;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterReleaseData
        {
            public String Request;
            public int CompositeId;
            public IntPtr Data;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterCancel
        {
            public String Request;
            public int CompositeId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterGetStyleID
        {
            public int CompositeId;
            public int SdkLayerId;
            public String FeatureIdentifier;
            public String MetaString;
            public int NMetaData;
            public IntPtr MetaDataKeys;
            public IntPtr MetaDataValues;
            public IntPtr Id;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct BelnodexParameterGetStyle
        {
            public uint Id;
            public IntPtr JsonStyleOutput;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct BelnodexString
        {
            /// <summary>
            /// Marshalled inline as exactly BelnoDexStringLength elements; Length gives how many of
            /// them are valid.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BelnoDexStringLength)]
            public char[] Data;
            public Int32                     Length;
        };


        //The actual entry points inside the dll

        private const string DllName = "libmyVR.so";

        #region DLL Administrative

        /// <summary>
        /// CharSet.None because the call takes no strings.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.None)]
        public static extern int BelnodexGetVersion();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexSetLogLevel(ETelrenexLogLevel level);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexRegisterDataSource(String name, String protocol, bool saveToCache, IntPtr customSource);

        #endregion DLL Administrative

        #region Application lifecycle

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexInitialize(string json);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexDestroy();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int BelnodexCreateComposite();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexDestroyComposite(int compositeId);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexSetCompositeWindow(int compositeId, int x, int y, int width, int height);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexSetCompositeClipWindow(int compositeId, int x, int y, int width, int height);

        /// <summary>
        /// jsonOut is written by native code, so it must point to memory that stays valid for the
        /// whole call.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexExecute(int compositeId, string json, IntPtr jsonOut, bool stopAtFirstSuccess);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexRender(int compositeId);

        /// <summary>
        /// BelnodexInput is passed by value, so the native side gets a copy of the struct.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexInputEvent(int compositeId, BelnodexInput input);

        /// <summary>
        /// Width and height are UInt16, so each texture dimension is limited to 65535.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern IntPtr BelnodexTexCreate(IntPtr data, ColorChannel channel, UInt16 width, UInt16 height);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int BelnodexTexGetPixelSizeInBytes(ColorChannel channel);

        /// <summary>
        /// Use this size to allocate the buffer passed to BelnodexTexCreate instead of computing width
        /// * height * pixel size by hand.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int BelnodexTexGetBufferSize(ColorChannel channel, UInt16 width, UInt16 height);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern IntPtr BelnodexTexData(IntPtr tex);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern IntPtr BelnodexTexEnd(IntPtr tex);

        /// <summary>
        /// Both arguments are ref: native code fills in the pending callback type and a pointer to
        /// its parameter block. A matching BelnodexCallbackProcessed call reports the result.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern bool BelnodexCallbackListening(ref CallbackType callbackType, ref IntPtr data);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexCallbackProcessed(bool retval);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern void BelnodexCallbackAbort();

        /// <summary>
        /// The returned context is meant to be passed to onRenderThreadChanged once rendering has
        /// moved to the new thread, so call these two as a pair.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint prepareRenderThreadChange();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void onRenderThreadChanged(uint context);

        #endregion Application lifecycle

        #endregion PInvoke
    };
}
