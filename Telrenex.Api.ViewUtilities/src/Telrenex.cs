/*
 * Bridges a native rendering engine to managed code. Public instance methods forward calls through
 * TelrenexWrapper and rethrow any failure as TelrenexException. Static state carries engine
 * callbacks back to registered managed receivers. The static constructor builds the shared
 * TelrenexCallbackListener and two unmanaged structs of delegates. After Initialize starts the
 * listener thread, each engine callback is unmarshalled there and dispatched to a static handler,
 * which loops over a snapshot of the registered ICallbackExecutor or ICustomDataCallback lists.
 * Native memory handed to the engine for textures and custom data is allocated with AllocHGlobal
 * here and freed in the matching done or release callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;

namespace Telrenex.Api.ViewUtilities
{
    /// <summary>
    /// All callback state is static, so every instance shares one listener and one set of
    /// receivers. Only the initialized flag and the saved render thread id belong to an instance,
    /// so Destroy on one initialized instance stops the listener every other instance relies on.
    /// </summary>
    public class Telrenex : ITelrenex
    {
        /// <summary>
        /// Replaced as a whole and never changed after it is published. Volatile makes readers on
        /// the listener thread see the newest list reference without taking CallbackListsLock.
        /// </summary>
        private static volatile IList<ICallbackExecutor> CallbackExecutors;
        /// <summary>
        /// Serialises the copy-and-swap in the four register methods, so two concurrent
        /// registrations cannot each copy the same old list and lose one of the additions.
        /// </summary>
        private static readonly object CallbackListsLock = new object();
        /// <summary>
        /// Uses the same copy-on-write scheme as CallbackExecutors and is read by LoadDataCallback
        /// and ReleaseDataCallback.
        /// </summary>
        private static volatile IList<ICustomDataCallback> CustomSourceCallbacks;
        /// <summary>
        /// Unmanaged block holding the BelnodexIDataSource delegates. This one pointer is passed
        /// for every RegisterCustomSource call, so each registered name and protocol dispatches
        /// into the same static handlers.
        /// </summary>
        private static nint _customSourceCallbackPtr;
        private static nint _callbackExecutorPtr;
        /// <summary>
        /// Created once per process. Initialize starts it and Destroy stops it.
        /// </summary>
        private static readonly TelrenexCallbackListener CallbackListener;
        private bool _isInitialized = false;
        /// <summary>
        /// Holds the id from PrepareRenderThreadChange until HandleRenderTreadChanged returns it to
        /// the engine. It starts at 0.
        /// </summary>
        private uint _renderThreadId = 0;

        static Telrenex()
        {
            // The lists must exist before any handler can run, because every handler iterates them
            // without a null check.
            CallbackExecutors = new List<ICallbackExecutor>();
            CustomSourceCallbacks = new List<ICustomDataCallback>();
            // The listener and both structs reference the same static handler methods, so every
            // route reaches identical code.
            CallbackListener = CreateCallbackListener();

            CreateExecutor();
            CreateCustomSource();
        }

        public bool IsInitialized
        {
            get
            {
                return this._isInitialized;
            }
        }

        private static void CreateExecutor()
        {
            // Method groups become delegates, which StructureToPtr marshals as unmanaged function
            // pointers in the struct's fields.
            var callbackExecutor = new TelrenexWrapper.BelnodexICallbackExecutor()
            {
                AddCallback = AddCallback,
                RenderCallback = RenderCallback,
                ExecuteCallback = ExecuteCallbacks,
                RequestDataCallback = RequestDataCallback,
                RequestDataDoneCallback = RequestDataDoneCallback,
                GetStyleId = GetStyleIdCallback,
                GetStyle = GetStyleCallback,
            };

            // The block is sized from the struct's marshalled layout. Passing false to
            // StructureToPtr fits freshly allocated memory, which holds no earlier structure to
            // release.
            _callbackExecutorPtr = Marshal.AllocHGlobal(Marshal.SizeOf<TelrenexWrapper.BelnodexICallbackExecutor>());
            Marshal.StructureToPtr(callbackExecutor, _callbackExecutorPtr, false);
        }

        private static TelrenexCallbackListener CreateCallbackListener()
        {
            // The listener receives every handler, including the data-source ones, because Listen
            // dispatches every callback type, LoadData and ReleaseData among them.
            return new TelrenexCallbackListener(
                AddCallback,
                ExecuteCallbacks, 
                RenderCallback, 
                RequestDataCallback, 
                RequestDataDoneCallback, 
                GetStyleIdCallback, 
                GetStyleCallback, 
                LoadDataCallback, 
                ReleaseDataCallback, 
                CancelCallback);
        }

        private static void CreateCustomSource()
        {
            var callbackExecutor = new TelrenexWrapper.BelnodexIDataSource()
            {
                LoadData = LoadDataCallback,
                ReleaseData = ReleaseDataCallback,
                Cancel = CancelCallback
            };

            // Same allocation pattern as CreateExecutor; this pointer is what RegisterCustomSource
            // hands to the engine.
            _customSourceCallbackPtr = Marshal.AllocHGlobal(Marshal.SizeOf<TelrenexWrapper.BelnodexIDataSource>());
            Marshal.StructureToPtr(callbackExecutor, _customSourceCallbackPtr, false);
        }

        private static void CancelCallback(string request, int compositeid)
        {
        }

        public void RegisterCustomSource(string name, string protocol)
        {
            try
            {
                // The true argument and the shared pointer go out unchanged for every source. Any
                // native failure surfaces as TelrenexException.
                TelrenexWrapper.BelnodexRegisterDataSource(name, protocol, true, _customSourceCallbackPtr);
            }
            catch (Exception e)
            {
                throw new TelrenexException("Failed to register custom source", e);
            }
        }
        public void SetLogLevel(ETelrenexLogLevel level)
        {
            // Not wrapped, so a failure here propagates as the original exception type rather than
            // TelrenexException.
            TelrenexWrapper.BelnodexSetLogLevel(level);
        }

        public void Initialize(string json)
        {
            try
            {
                // Native initialization runs before the listener thread starts. If it throws,
                // Start is never reached and IsInitialized stays false.
                TelrenexWrapper.BelnodexInitialize(json);
                CallbackListener.Start();
                // Set last, so the flag is true only when both the engine and the listener started
                // without throwing.
                this._isInitialized = true;

            }
            catch (Exception e)
            {
                throw new TelrenexException("Failed to initialize telrenex", e);
            }
        }

        public int GetVersion()
        {
            return this.CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexGetVersion();
            }, "Failed to get telrenex version");
        }

        public bool Destroy()
        {
            // On an instance that never initialized, this returns false without touching the
            // shared listener or the engine.
            if (!_isInitialized)
            {
                return false;
            }

            // The listener is stopped before the native destroy. The flag is cleared before the
            // native call, so IsInitialized is false even if BelnodexDestroy throws.
            CallbackListener.Stop();
            _isInitialized = false;
            return CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexDestroy();
            }, "Failed to destroy telrenex");
        }

        public void PrepareRenderThreadChange()
        {
            try
            {
                // Must be called before HandleRenderTreadChanged. The returned id is kept in this
                // instance only.
                _renderThreadId = TelrenexWrapper.prepareRenderThreadChange();
            }
            catch (Exception e)
            {
                throw new TelrenexException("Failed to prepare render thread", e);
            }
        }

        public void HandleRenderTreadChanged()
        {
            try
            {
                // Passes the id saved by PrepareRenderThreadChange, or 0 if that was never called
                // on this instance.
                TelrenexWrapper.onRenderThreadChanged(_renderThreadId);
            }
            catch (Exception e)
            {
                throw new TelrenexException("Failed to handle render thread changed", e);
            }
        }

        public bool Render(int compositeId)
        {
            return this.CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexRender(compositeId);
            }, $"Failed to render composite with id={compositeId}");
        }

        public void InputEvent(int id, EInputType type, float screenX, float screenY, float x, float y, float value)
        {
            // The input id is not part of the struct; it travels as a separate argument to
            // BelnodexInputEvent.
            var input = new TelrenexWrapper.BelnodexInput()
            {
                InputType = type,
                ScreenX = screenX,
                ScreenY = screenY,
                X = x,
                Y = y,
                Value = value
            };

            this.CallWrapper(() =>
            {
                TelrenexWrapper.BelnodexInputEvent(id, input);
            }, $"Failed pass inputevent={type}");
        }

        public bool SetCompositeWindow(int compositeId, int x, int y, int width, int height)
        {
            return this.CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexSetCompositeWindow(compositeId, x, y, width, height);
            }, "Failed to set composite window");
        }

        public bool SetCompositeClipWindow(int compositeId, int x, int y, int width, int height)
        {
            return this.CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexSetCompositeClipWindow(compositeId, x, y, width, height);
            }, "Failed to set clip composite window");
        }

        public int CreateComposite()
        {
            return this.CallWrapper(() =>
            {
                return TelrenexWrapper.BelnodexCreateComposite();
            }, "Failed to create composite");
        }

        public bool DestroyComposite(int compositeId)
        {
            return this.CallWrapper(() => 
                {
                    return TelrenexWrapper.BelnodexDestroyComposite(compositeId);
                }, "Failed to destroy composite");
        }

        public bool Execute(int compositeId, string json, bool stopAtFirstSuccess, out string jsonOut)
        {
            // Assigned first because an out parameter must be set on every path, including the one
            // that throws.
            jsonOut = string.Empty;

            // The out buffer is sized for one BelnodexString. The engine fills it, and the finally
            // block releases it on both success and failure.
            var outPtr = Marshal.AllocHGlobal(Marshal.SizeOf<TelrenexWrapper.BelnodexString>());
            try
            {
                var successful = TelrenexWrapper.BelnodexExecute(compositeId, json, outPtr, stopAtFirstSuccess);
                // Reads the struct back and copies its Data char array into a new managed string,
                // so jsonOut stays valid after the buffer is freed.
                var json_String = Marshal.PtrToStructure<TelrenexWrapper.BelnodexString>(outPtr);
                jsonOut = new string(json_String.Data);
                return successful;
            }
            catch (Exception e)
            {
                throw new TelrenexException($"Failed to execute command={json}", e);
            }
            finally
            {
                Marshal.FreeHGlobal(outPtr);
            }
        }

        public void RegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            // Copy, add, then publish. Handler loops keep iterating their old list reference and
            // never see a list change under them. Adding the same receiver twice makes it run
            // twice per callback.
            lock (CallbackListsLock)
            {
                var executors = new List<ICallbackExecutor>(CallbackExecutors);
                executors.Add(callbackExecutor);
                CallbackExecutors = executors;
            }
        }

        public void UnRegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            lock (CallbackListsLock)
            {
                var executors = new List<ICallbackExecutor>(CallbackExecutors);
                // List.Remove drops only the first equal entry and does nothing when the receiver
                // is absent. The new list is published either way.
                executors.Remove(callbackExecutor);
                CallbackExecutors = executors;
            }
        }

        public void RegisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            lock (CallbackListsLock)
            {
                // Same copy, add and publish sequence as RegisterCallbackReceiver, applied to the
                // custom source list.
                var callbacks = new List<ICustomDataCallback>(CustomSourceCallbacks);
                callbacks.Add(customDataCallback);
                CustomSourceCallbacks = callbacks;
            }
        }

        public void UnRegisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            lock (CallbackListsLock)
            {
                var callbacks = new List<ICustomDataCallback>(CustomSourceCallbacks);
                // Removes only the first equal entry; a callback that is not registered leaves the
                // list contents unchanged.
                callbacks.Remove(customDataCallback);
                CustomSourceCallbacks = callbacks;
            }
        }

        private static void GetStyleCallback(uint id, IntPtr jsonStyleOutputPtr)
        {
            // Asks executors in registration order. The first one whose output string is non-empty
            // wins, and later executors are not asked. If none answers, nothing is written to
            // jsonStyleOutputPtr.
            foreach (var executor in CallbackExecutors)
            {
                string styleAsJson = string.Empty;
                // Exceptions from an executor are swallowed, and styleAsJson keeps its empty start
                // value, so a throwing executor counts as having no style.
                ExecuteExeptionAware($"Failed to get style for style id: {id}", false, () => executor.GetStyleCallback(id, out styleAsJson));

                if (!string.IsNullOrEmpty(styleAsJson))
                {
                    // For example, the style {} gives a two-char Data array and Length 2; Length
                    // counts chars, not bytes.
                    var str = new TelrenexWrapper.BelnodexString()
                    {
                        Data = styleAsJson.ToCharArray(0, styleAsJson.Length),
                        Length = styleAsJson.Length
                    };
                    // Writes the struct into the location the engine passed. False means any
                    // structure already there is not released first.
                    Marshal.StructureToPtr(str, jsonStyleOutputPtr, false);
                    return;
                }
            }
        }

        private static void GetStyleIdCallback(int compositeid, int sdklayerid, string featureidentifier, string metastring, int nmetadata, nint nmetadatakeys, nint metadatavalues, nint id)
        {
            // The first executor that reports success supplies the id. Only the composite id,
            // layer id and feature identifier are forwarded to executors.
            foreach (var executor in CallbackExecutors)
			{
				var successful = false;
				var styleId = 0;
                // A throw leaves successful false, so a throwing executor is passed over like one
                // that declined.
                ExecuteExeptionAware($"Failed to get style for element id: {id}", false, () => successful = executor.GetStyleIdCallback(compositeid, sdklayerid, featureidentifier, out styleId));

				if (successful)
				{
					// Writes a 4-byte int at the address passed as id. If no executor succeeds,
					// that address is left untouched.
					Marshal.WriteInt32(id, styleId);
					return;
				}
			}
        }

        private static void RequestDataDoneCallback(nint request)
        {
            // data holds whatever buffer CreateTexture stored into this request. A zero pointer
            // means no texture was made, so nothing is freed.
            var dataStructure = Marshal.PtrToStructure<TelrenexWrapper.BelnodexDataRequest>(request);
            if (dataStructure.data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(dataStructure.data);
            }

            // Every executor is notified, not only the one that filled the request.
            foreach(var executor in CallbackExecutors)
            {
                ExecuteExeptionAware("Failed to call data done callback", false, () => executor.RequestDataDone());
            }
        }

        private static bool RequestDataCallback(nint request)
        {
            TelrenexWrapper.BelnodexDataRequest dataStructure = Marshal.PtrToStructure<TelrenexWrapper.BelnodexDataRequest>(request);
            // Converted once; the same DataRequest object is offered to each executor in turn.
            var dataRequest = CreateDataRequest(dataStructure);

            foreach (var executor in CallbackExecutors)
            {
                try
                {
                    // The first executor to return true has its filled DataRequest copied into a
                    // new texture, and later executors are not asked.
                    if (executor.RequestData(dataRequest))
                    {
                        CreateTexture(request, dataStructure, dataRequest);
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    System.Diagnostics.Trace.WriteLine("GetType",$"Failed to request data from {executor}: {exception}");
                }
            }
            // Returned to Listen, which passes it on to BelnodexCallbackProcessed.
            return false;
        }

        private static void CreateTexture(nint request, TelrenexWrapper.BelnodexDataRequest dataStructure, DataRequest dataRequest)
        {
            // The buffer size comes from the engine for the channel layout and dimensions. Width
            // and height are narrowed to ushort, so outside a checked context a width of 70000
            // becomes 4464.
            dataStructure.dataSize = TelrenexWrapper.BelnodexTexGetBufferSize(dataRequest.ColorChannel, (ushort)dataRequest.Width, (ushort)dataRequest.Height);
            // This allocation stays with the request struct until RequestDataDoneCallback frees
            // it.
            dataStructure.data = Marshal.AllocHGlobal(dataStructure.dataSize);

            var belnodexTexture = TelrenexWrapper.BelnodexTexCreate(dataStructure.data, dataRequest.ColorChannel, (ushort)dataRequest.Width, (ushort)dataRequest.Height);
            // Pixel data is written through the pointer from BelnodexTexData after the texture has
            // been created over the buffer.
            SetData(TelrenexWrapper.BelnodexTexData(belnodexTexture), dataRequest);

            // Writing the struct back gives the engine the new data pointer and dataSize. This
            // happens before BelnodexTexEnd.
            Marshal.StructureToPtr(dataStructure, request, false);
            TelrenexWrapper.BelnodexTexEnd(belnodexTexture);
        }

        private unsafe static void SetData(IntPtr startDiffuse, DataRequest dataRequest)
        {
            // Treats the texture memory as 32-bit ints: element i of Data lands at byte offset 4 *
            // i, so three elements fill bytes 0 to 11.
            var pointer = (int*)startDiffuse;

            for (int i = 0; i < dataRequest.Data.Length; i++)
            {
                // A null start pointer skips every write, leaving the buffer as allocated.
                if ((IntPtr) pointer != IntPtr.Zero)
                {
                    pointer[i] = dataRequest.Data[i];
                }
            }
        }

        private static DataRequest CreateDataRequest(TelrenexWrapper.BelnodexDataRequest dataStructure)
        {
            // Composite id and name are copied for every request type.
            var dataRequest = new DataRequest
            {
                CompositeId = dataStructure.compositeId,
                Name = dataStructure.Name
            };

            // Bitmap requests also read a BelnodexBitmap from bitmapPtr. For other types this
            // method sets no region or size, and CreateTexture then uses whatever Width and Height
            // hold.
            if (dataStructure.type == TelrenexWrapper.LayerDataType.Bitmap)
            {
                var bitmap = Marshal.PtrToStructure<TelrenexWrapper.BelnodexBitmap>(dataStructure.bitmapPtr);
                dataRequest.StartX = bitmap.StartX;
                dataRequest.StartY = bitmap.StartY;
                dataRequest.EndX = bitmap.EndX;
                dataRequest.EndY = bitmap.EndY;
                dataRequest.Height = bitmap.OutputHeight;
                dataRequest.Width = bitmap.OutputWidth;
            }

            return dataRequest;
        }

        private static void ExecuteCallbacks()
        {
            // Every executor runs regardless of earlier ones; failures are swallowed so one
            // executor cannot stop the rest.
            foreach (var executor in CallbackExecutors)
            {
                ExecuteExeptionAware("Failed to call execute callback", false, () => executor.ExecuteCallback());
            }
        }

        private static void RenderCallback(int compositeId)
        {
            // Same all-executors fan-out as ExecuteCallbacks, passing the composite id to each.
            foreach (var executor in CallbackExecutors)
            {
                ExecuteExeptionAware("Failed to call render callback", false, () => executor.Render(compositeId));
            }
        }

        private static void AddCallback(int compositeId, string json)
        {
            // Each executor receives the same composite id and json string; none can stop the
            // others.
            foreach (var executor in CallbackExecutors)
            {
                ExecuteExeptionAware("Failed to call add callback", false, () => executor.AddCallback(compositeId, json));
            }
        }

        private static bool LoadDataCallback(string url, int compositeId, nint dataPtr, nint sizePtr)
        {
            // One CustomSource object is shared across the loop, so anything a callback writes
            // into it is still there when the next callback is asked.
            var customSource = new CustomSource();
            foreach (var cbCustomSource in CustomSourceCallbacks)
            {
                try
                {
                    // A source must both return true and set Data. A true result with null Data
                    // moves on to the next source.
                    if (cbCustomSource.Load(url, customSource) && customSource.Data != null)
                    {
                        SetCustomData(customSource, dataPtr, sizePtr);
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    System.Diagnostics.Trace.WriteLine("GetType", $"Failed to request data from {cbCustomSource} for {url}, {exception}");
                }
            }

            return false;
        }

        private static void SetCustomData(CustomSource cs, IntPtr dataPtrPtr, IntPtr sizePtr)
        {
            // Copies byte by byte into unmanaged memory sized exactly to Data. A 3-byte array
            // allocates 3 bytes, writes 3 to sizePtr and writes the block address to dataPtrPtr.
            var dataPtr = Marshal.AllocHGlobal(cs.Data.Length);
            for (int i = 0; i < cs.Data.Length; i++)
            {
                Marshal.WriteByte(dataPtr, i, cs.Data[i]);
            }

            Marshal.WriteInt32(sizePtr, cs.Data.Length);
            // This pointer-sized write hands the block to the engine. It is freed later in
            // ReleaseDataCallback.
            Marshal.WriteIntPtr(dataPtrPtr, dataPtr);
        }

        private static void ReleaseDataCallback(string url, int compositeId, nint dataPtrPtr)
        {
            // FreeHGlobal requires a block from AllocHGlobal, like the one SetCustomData produces.
            // A zero pointer skips the free, but LoadDone still runs for every source.
            if (dataPtrPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(dataPtrPtr);
            }

            foreach (var cbCustomSource in CustomSourceCallbacks)
            {
                ExecuteExeptionAware("Failed to call load done callback", false, () => cbCustomSource.LoadDone(url));
            }
        }

        /// <summary>
        /// Every call site in this class passes false, so exceptions from receivers are discarded
        /// without logging.
        /// </summary>
        private static void ExecuteExeptionAware(string errorMessage, bool throwExecption, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (throwExecption)
                {
                    throw new Exception(errorMessage, e);
                }
            }
        }

        /// <summary>
        /// Wraps any exception in a TelrenexException with the given message; the generic overload
        /// does the same and passes the result through.
        /// </summary>
        private void CallWrapper(Action action, string errorMessage)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                throw new TelrenexException(errorMessage, e);
            }
        }

        private TObject CallWrapper<TObject>(Func<TObject> action, string errorMessage)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                throw new TelrenexException(errorMessage, e);
            }
        }
    }

    /// <summary>
    /// Owns the one background thread that waits on the engine for callbacks. It turns each raw
    /// parameter pointer into arguments for the delegate supplied at construction.
    /// </summary>
    public class TelrenexCallbackListener
    {
        /// <summary>
        /// Delegates held for the listener's lifetime. Each Handle method reads a parameter struct
        /// from the engine pointer and calls one of them.
        /// </summary>
        private readonly TelrenexWrapper.BelnodexAddCallback _addCallback;
        private readonly TelrenexWrapper.BelnodexExecuteCallback _executeCallback;
        private readonly TelrenexWrapper.BelnodexRenderCallback _renderCallback;
        private readonly TelrenexWrapper.BelnodexRequestDataCallback _requestDataCallback;
        private readonly TelrenexWrapper.BelnodexRequestDataDoneCallback _requestDataDoneCallback;
        private readonly TelrenexWrapper.GetStyleId _getStyleIdCallback;
        private readonly TelrenexWrapper.GetStyle _getStyleCallback;
        private readonly TelrenexWrapper.LoadData _loadDataCallback;
        private readonly TelrenexWrapper.ReleaseData _releaseDataCallback;
        private readonly TelrenexWrapper.Cancel _cancelCallback;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TelrenexCallbackListener));
        /// <summary>
        /// Null means not listening. It is read and written only under lock(this) in Start and
        /// Stop.
        /// </summary>
        private System.Threading.Thread _thread = null;

        public TelrenexCallbackListener(
            TelrenexWrapper.BelnodexAddCallback addCallback,
            TelrenexWrapper.BelnodexExecuteCallback executeCallback,
            TelrenexWrapper.BelnodexRenderCallback renderCallback,
            TelrenexWrapper.BelnodexRequestDataCallback requestDataCallback,
            TelrenexWrapper.BelnodexRequestDataDoneCallback requestDataDoneCallback,
            TelrenexWrapper.GetStyleId getStyleIdCallback, 
            TelrenexWrapper.GetStyle getStyleCallback, 
            TelrenexWrapper.LoadData loadDataCallback,
            TelrenexWrapper.ReleaseData releaseDataCallback,
            TelrenexWrapper.Cancel cancelCallback)
        {
            this._addCallback = addCallback;
            this._executeCallback = executeCallback;
            this._renderCallback = renderCallback;
            this._requestDataCallback = requestDataCallback;
            this._requestDataDoneCallback = requestDataDoneCallback;
            this._getStyleIdCallback = getStyleIdCallback;
            this._getStyleCallback = getStyleCallback;
            this._loadDataCallback = loadDataCallback;
            this._releaseDataCallback = releaseDataCallback;
            this._cancelCallback = cancelCallback;
        }

        public void Start()
        {
            lock (this)
            {
                // A second Start while the thread is running is ignored.
                if (_thread == null)
                {
                    Logger.Info("Start listening for BelnoDex callbacks");
                    _thread = new System.Threading.Thread(Listen);
                    _thread.Start();
                }
            }
        }

        public void Stop()
        {
            lock (this)
            {
                // wait for listening thread to end
                if (_thread != null)
                {
                    try
                    {
                        Logger.Info("Stop listening for BelnoDex callbacks");
                        // Abort is needed first, because the listener thread is blocked inside
                        // BelnodexCallbackListening and Join would otherwise never return.
                        TelrenexWrapper.BelnodexCallbackAbort();
                        // Join returns once BelnodexCallbackListening returns false and Listen
                        // leaves its loop.
                        _thread.Join();
                        Logger.Info("Stopped listening for BelnoDex callbacks");
                        // Cleared only after a successful Join. If anything throws, _thread stays
                        // set and a later Start will not launch a new thread.
                        _thread = null;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Failed to stop listening for BelnoDex callbacks", e);
                    }
                }
            }
        }

        /// <summary>
        /// Every callback is handled on this thread one at a time, and the engine waits for
        /// BelnodexCallbackProcessed before it goes on.
        /// </summary>
        public void Listen()
        {
            // Loops until BelnodexCallbackListening returns false, handling one callback per pass.
            var shouldStop = false;
            while (!shouldStop)
            {
                try
                {
                    // These are only start values; the engine overwrites both through the ref
                    // arguments.
                    var callbackType = TelrenexWrapper.CallbackType.AddCallback;
                    IntPtr data = IntPtr.Zero;
                    var shouldContinue = TelrenexWrapper.BelnodexCallbackListening(ref callbackType, ref data);
                    // Only the RequestData and LoadData handlers set this, and their boolean
                    // result is passed on. Every other type reports false.
                    var cancelRequest = false;
                    if (shouldContinue)
                    {

                        switch (callbackType)
                        {
                            case TelrenexWrapper.CallbackType.AddCallback:
                                this.HandleAddCallback(data);
                                break;
                            case TelrenexWrapper.CallbackType.ExecuteCallbacks:
                                this.HandleExecuteCallback(data);
                                break;
                            case TelrenexWrapper.CallbackType.Render:
                                this.HandleRenderCallback(data);
                                break;
                            case TelrenexWrapper.CallbackType.RequestData:
                                cancelRequest = this.HandleRequestData(data);
                                break;
                            case TelrenexWrapper.CallbackType.RequestDataDone:
                                this.HandleRequestDataDone(data);
                                break;
                            case TelrenexWrapper.CallbackType.GetStyleId:
                                this.HandleGetStyleIdCallback(data);
                                break;
                            case TelrenexWrapper.CallbackType.GetStyle:
                                this.HandleGetStyleCallback(data);
                                break;
                            case TelrenexWrapper.CallbackType.LoadData:
                                cancelRequest = this.HandleLoadData(data);
                                break;
                            case TelrenexWrapper.CallbackType.ReleaseData:
                                this.HandleReleaseData(data);
                                break;
                            // Cancel is acknowledged without calling any handler.
                            case TelrenexWrapper.CallbackType.Cancel:
                                break;
                            default:
                                // An unknown type throws before BelnodexCallbackProcessed is called;
                                // the exception is logged and the loop goes on listening.
                                throw new ArgumentOutOfRangeException(nameof(callbackType));
                        }

                        // Reached only when the handler returned normally.
                        TelrenexWrapper.BelnodexCallbackProcessed(cancelRequest);
                    }
                    else
                    {
                        // A false return ends the loop, which lets the Join in Stop complete.
                        shouldStop = true;
                    }
                }
                catch(Exception e)
                {
                    // Logged, and the loop continues. BelnodexCallbackProcessed is not called for
                    // a callback whose handler threw.
                    Logger.Warn("BelnodexCallbackListening failed!", e);
                }
            }
        }

        private void HandleCancel(IntPtr dataPtr)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterCancel>(dataPtr);
            _cancelCallback(param.Request, param.CompositeId);
        }

        private void HandleReleaseData(IntPtr dataPtr)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterReleaseData>(dataPtr);
            // The Data pointer is forwarded as is; the static handler frees it.
            _releaseDataCallback(param.Request, param.CompositeId, param.Data);
        }

        private bool HandleLoadData(IntPtr dataPtr)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterLoadData>(dataPtr);
            // The Data and Size fields are addresses where the managed side writes the block
            // pointer and its length.
            return _loadDataCallback(param.Request, param.CompositeId, param.Data, param.Size);
        }

        private void HandleGetStyleCallback(IntPtr dataPtr)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterGetStyle>(dataPtr);
            // JsonStyleOutput is the destination the style string struct is written to.
            _getStyleCallback(param.Id, param.JsonStyleOutput);
        }

        private void HandleGetStyleIdCallback(IntPtr dataPtr)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterGetStyleID>(dataPtr);
            // All metadata arguments are forwarded, and Id is the address the chosen style id is
            // written to.
            _getStyleIdCallback(param.CompositeId, param.SdkLayerId, param.FeatureIdentifier, param.MetaString, param.NMetaData, param.MetaDataKeys, param.MetaDataValues, param.Id);
        }

        private void HandleRequestDataDone(IntPtr dataPtr)
        {
            // Passes the raw request pointer through; the static handler reads the struct and
            // frees its buffer.
            _requestDataDoneCallback(dataPtr);
        }

        private bool HandleRequestData(IntPtr dataPtr)
        {
            // The raw pointer is needed here because CreateTexture writes the updated struct back
            // to the same address.
            return _requestDataCallback(dataPtr);
        }

        private void HandleRenderCallback(IntPtr dataPtr)
        {
            // Render parameters are a single int, read through the private BelnodexCompositeId
            // struct.
            var param = Marshal.PtrToStructure<BelnodexCompositeId>(dataPtr);
            _renderCallback(param.CompositeId);
        }

        private void HandleExecuteCallback(IntPtr dataPtr)
        {
            // The data pointer is not read for execute callbacks.
            _executeCallback();
        }

        private void HandleAddCallback(IntPtr data)
        {
            var param = Marshal.PtrToStructure<TelrenexWrapper.BelnodexParameterAddCallback>(data);
            // The composite id and the json string come from one parameter struct read at the data
            // address.
            _addCallback(param.CompositeId, param.Json);
        }

        /// <summary>
        /// Sequential layout, so the int is read from offset 0 of the engine's block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct BelnodexCompositeId
        {
            public int CompositeId;
        }
    }
}
