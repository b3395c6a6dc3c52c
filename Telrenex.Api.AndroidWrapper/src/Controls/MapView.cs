/*
 * Hosts a map engine behind a GLSurfaceView renderer that draws only on request. The engine is set
 * up lazily on the GL thread, on the first draw after each resume: custom sources are registered,
 * the engine is initialized, Configure runs, pending commands are flushed and Initialize runs.
 * Composite ids are kept in one static list, shared by all instances and guarded by a lock. Each
 * frame renders those ids, each resize sets their window, and engine callbacks request a redraw
 * only for ids in the list. OnPause tears the engine down and empties the list, so nothing draws
 * again until OnResume.
 */
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Javax.Microedition.Khronos.Opengles;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Query;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Camera = Telrenex.Api.Service.DataModel.Camera;
using Path = System.IO.Path;

namespace Telrenex.Api.AndroidWrapper.Controls
{
    public abstract class MapView : BaseView, GLSurfaceView.IRenderer, ICallbackExecutor, ICustomDataCallback,
        ICommandExecutor, ICameraHandler, ITouchHandler
    {
        private readonly string _belnoDexPath;
        /// <summary>
        /// Static, so every MapView instance in the process shares these ids; drawing, resizing,
        /// adding and teardown iterate or change it while holding a lock on the list itself.
        /// </summary>
        private static readonly IList<int> _compositeIds = new List<int>();

        protected FeatureFinder FeatureFinder;
        private PointF _screenPosition = new PointF();
        /// <summary>
        /// False until the first OnResume, so no frame is drawn before callbacks are registered.
        /// </summary>
        private bool _resumed;
        private bool _contextWasDestroyed;
        /// <summary>
        /// Prefix passed with each custom source registered with the engine.
        /// </summary>
        private const string ArgosProtocol = "argos://";
        
        protected MapView(Context context, IAttributeSet attrs, string belnoDexPath, ILogger logger)
            : base(context, attrs, logger)
        {
            _belnoDexPath = belnoDexPath;
            // Init failures are logged and swallowed, so construction still completes and the
            // gesture receiver below is created.
            TryInitMapView();
            Receiver = new GestureReceiver(this, this, this);
        }

        private void TryInitMapView()
        {
            try
            {
                InitMapView();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to init map view", e);
            }
        }

        private void InitMapView()
        {
            _contextWasDestroyed = EglContextFactory.EglContexDestroyed;
            SetRenderer(this);
            // With WhenDirty, a frame is drawn only after RequestRender, which Render(int) calls
            // for known composite ids.
            RenderMode = Rendermode.WhenDirty;
            PreserveEGLContextOnPause = true;
            FocusableInTouchMode = true;
        }

        /// <summary>
        /// The list allows duplicates, so an id added twice is rendered twice per frame until the
        /// next pause clears it.
        /// </summary>
        protected void AddCompositeId(int id)
        {
            lock (_compositeIds)
            {
                _compositeIds.Add(id);
            }
        }

        protected virtual void SelectionUpdateAction(World2DPoint position)
        {
        }

        protected virtual void SingleTapAction(string[] elements, World2DPoint position, World2DPoint screenPos)
        {
        }

        public virtual void OnDraw(IGL10 gl)
        {
            // Frames requested while paused are dropped so the engine is not touched after
            // DestroyTelrenex.
            if (!_resumed) return;

            // ContextValid is reset by both OnResume and OnPause, so the first frame after a
            // resume takes the setup branch instead of rendering.
            if (ContextValid)
            {
                try
                {
                    lock (_compositeIds)
                    {
                        // Checked again under the lock because OnPause clears the flag before
                        // DestroyTelrenex takes this lock; a frame that passed the first check
                        // while the pause was starting stops here rather than rendering into a
                        // destroyed engine.
                        if (!_resumed) return;
                        foreach (var composite in _compositeIds)
                            ExecuteExceptionAware(() => TelrenexService.Instance.Render(composite),
                                string.Format("Failed to rendercmd composite id={0}", composite));
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // The setup branch draws no composites; ContextValid is set before pending
                // commands run, so the next requested frame renders.
                RegisterCustomResources();
                InitMapEngine();
                Configure();
                ContextValid = true;
                ExecutePendingCommands();
                Initialize();
            }
        }

        private void DestroyAllComposites()
        {
            ExecuteExceptionAware(() => TelrenexService.Instance.DestroyAllComposites(), "Failed to destroy all composits");
            _compositeIds.Clear();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Configure()
        {
        }
        
        private void RegisterCustomResources()
        {
            // The default GetCustomSources returns an empty list, so nothing is registered unless
            // a subclass overrides it.
            foreach (var iconFile in GetCustomSources())
                TelrenexService.Instance.RegisterCustomSource(iconFile, ArgosProtocol);
        }

        public override void OnResume()
        {
            base.OnResume();
            Logger.Info("OnResume");
        
            // The engine was destroyed on pause, so this forces the next draw to rebuild it.
            ContextValid = false;
        
            ExecuteExceptionAware(() => TelrenexService.Instance.RegisterCallbackReceiver(this),
                "Failed to register callback receiver");
        
            ExecuteExceptionAware(() => TelrenexService.Instance.RegisterCustomSourceCallback(this),
                "Failed to register custom source callback");
            // Set last, after both registrations, so drawing starts only once callbacks are in
            // place.
            _resumed = true;
        }

        protected virtual IList<string> GetCustomSources()
        {
            return new List<string>();
        }

        public override void OnPause()
        {
            Logger.Info("OnPause");
            // Cleared before any teardown so frames arriving during the pause return early.
            _resumed = false;
            ExecuteExceptionAware(() => TelrenexService.Instance.UnRegisterCallbackReceiver(this),
                "Failed to unregister callback");
            ExecuteExceptionAware(() => TelrenexService.Instance.UnregisterCustomSourceCallback(this),
                "Failed to unregister custom resource callback");
            // Runs under the composite lock, so it waits for any frame currently rendering to
            // finish.
            DestroyTelrenex();
            ContextValid = false;
            base.OnPause();
        }

        private void DestroyTelrenex()
        {
            lock (_compositeIds)
            {
                try
                {
                    ExecuteExceptionAware(() => TelrenexService.Instance.DestroyAllComposites(),
                        "Failed to destroy all composites");
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to destroy composites", e);
                }

                // Cleared even if the engine destroy failed; after a resume, composites render
                // again only once ids are added anew.
                _compositeIds.Clear();
                ExecuteExceptionAware(() => TelrenexService.Instance.Destroy(), "Failed to destroy telrenex");
            }
        }

        public void OnDrawFrame(IGL10 gl)
        {
            OnDraw(gl);
        }

        public virtual void OnSurfaceChanged(IGL10 gl, int width, int height)
        {
            Logger.Info("OnSurfaceChanged");
            // Resizes that arrive before the engine is set up are ignored.
            if (!ContextValid) return;
            try
            {
                lock (_compositeIds)
                {
                    foreach (var composite in _compositeIds)
                        ExecuteExceptionAware(() => TelrenexService.Instance.SetCompositeWindow(composite, 0, 0, width, height),
                            string.Format("Failed to set composite window id={0}, width={1}, height={2}", composite, width, height));
                }
            }
            catch (Exception)
            {
            }
        }

        public void OnSurfaceCreated(IGL10 gl, Javax.Microedition.Khronos.Egl.EGLConfig config)
        {
            Logger.Info("OnSurfaceCreated");
        }

        public override void SurfaceDestroyed(ISurfaceHolder holder)
        {
            base.SurfaceDestroyed(holder);
            Logger.Info("OnSurfaceDestroyed");
        }

        protected void InitMapEngine()
        {
            Logger.Info("InitMapEngine");
            // Both cache folders live under the path given to the constructor.
            var config = new Configuration
            {
                CacheMaxFile = 10000,
                CacheSizeMega = 800,
                CachePath = Path.Combine(_belnoDexPath, "cache"),
                CacheForceClean = true,
                ContinuousRendering = false,
                EcwpSourceNumberOfThreads = 4,
                MinGlVersion = 2,
                PermanentCachePath = Path.Combine(_belnoDexPath, "permanentCache"),
                MaxActivationPerFrame = 20,
                MaxNumberOfShaders = 128,
                VirtualSources = new[]
                {
                    new VirtualSource
                    {
                        Id = 0,
                        Name = "virtualSource:0",
                        SaveToCache = false,
                        ThreadCount = 1
                    }
                }
            };
            ExecuteExceptionAware(() => TelrenexService.Instance.Initialize(config),
                string.Format("Failed to initialize and set composite window config={0}", config));
        }

        private string[] GetIconFileNames
        {
            get
            {
                var _iconFileNames = new List<string>();
                var list = new List<string>(Android.App.Application.Context.Assets.List("Icons"));

                var hasFolder = new List<string>();

                foreach (string item in list)
                {
                    if (item.Contains(".png"))
                    {
                        _iconFileNames.Add(ArgosProtocol + "Icons/" + item);
                    }
                    else
                    {
                        hasFolder.Add(item);
                    }
                }

                foreach (var folder in hasFolder)
                {
                    foreach (var item in
                        new List<string>(Android.App.Application.Context.Assets.List("Icons/" + folder)))
                    {
                        if (item.Contains(".png"))
                        {
                            _iconFileNames.Add(ArgosProtocol + "Icons/" + folder + "/" + item);
                        }
                    }
                }

                return _iconFileNames.ToArray();
            }
        }

        public virtual void AddCallback(int compositeId, string json)
        {
        }

        public void ExecuteCallback()
        {
        }

        /// <summary>
        /// Engine callback: ids not in the shared list are ignored, and any exception is swallowed,
        /// so a stray callback cannot crash the caller.
        /// </summary>
        public virtual void Render(int compositeId)
        {
            try
            {
                if (_compositeIds.Contains(compositeId))
                    RequestRender();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Default declines every data request by returning false.
        /// </summary>
        public virtual bool RequestData(DataRequest request)
        {
            return false;
        }

        public void RequestDataDone()
        {
        }

        /// <summary>
        /// Default reports that no custom source was loaded.
        /// </summary>
        public virtual bool Load(string url, CustomSource customSource)
        {
            return false;
        }

        public virtual void LoadDone(string url)
        {
        }

        /// <summary>
        /// Default supplies an empty style string.
        /// </summary>
        public virtual void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            styleAsJson = string.Empty;
        }

        /// <summary>
        /// Default reports that no style exists for the feature, with styleId set to 0.
        /// </summary>
        public virtual bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            styleId = 0;
            return false;
        }

        /// <summary>
        /// The query is serialized to JSON and sent down the same path as ExecuteJsonCommand.
        /// </summary>
        public void ExecuteCompositeCommand(QueryBase query, int compositeId, bool configuration)
        {
            var json = SerializerHelper.Serialize(query);
            ExecuteJsonCommand(compositeId, json, configuration);
        }

        public void ExecuteLayerCommand(LayerCommand cmd, int compositeId, bool configuration)
        {
            // Forwards to the overload that takes the composite id first.
            ExecuteLayerCommand(compositeId, cmd, configuration);
        }

        public void ExecuteCreateLayerCommand(Layer layer, int compositeId, bool configuration)
        {
            // Forwards to the overload that takes the composite id first.
            ExecuteCreateLayerCommand(compositeId, layer, configuration);
        }

        public void ExecuteJsonCommand(string json, int compositeId, bool configuration)
        {
            // Forwards to the overload that takes the composite id first.
            ExecuteJsonCommand(compositeId, json, configuration);
        }

        public PointF ScreenPosition { get { return _screenPosition; } set { _screenPosition = value; } }

        public virtual void OnZoomEvent(World2DPoint screenPos, float delta)
        {
        }

        public virtual void OnScroll(World2DPoint screenPos, World2DPoint toPosition)
        {
        }

        /// <summary>
        /// Default returns a new, default-constructed point, whatever screen position is passed.
        /// </summary>
        public virtual World2DPoint GetCenterPosition(World2DPoint screenPos)
        {
            return new World2DPoint();
        }

        public virtual void OnSingleTapConfirmed(World2DPoint screenPos)
        {
        }

        public virtual void OnSingleMove(World2DPoint screenPos)
        {
        }

        public virtual void OnContact(World2DPoint screenPos)
        {
        }

        public virtual void OnNoContact(World2DPoint screenPos)
        {
        }

        public virtual void OnRotate(World2DPoint pos, double delta)
        {
        }

        public virtual void OnTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
        {
        }

        public virtual void OnDoubleTap(World2DPoint screenPos)
        {
        }

        public virtual void OnLongPress(World2DPoint screenPos)
        {
        }

        public virtual void OnSingleTapUp(World2DPoint screenPos)
        {
        }
    }
}
