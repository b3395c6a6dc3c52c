using Android.Opengl;
using Zalvatia.Framework.Logging;
using Javax.Microedition.Khronos.Egl;
using Java.Lang;

namespace Telrenex.Api.AndroidWrapper.Controls
{
    /// <summary>
    /// Keeps a single static EGL context across surface recreations, so GL resources can outlive a
    /// lost surface.
    /// </summary>
    public class EglContextFactory : Object, GLSurfaceView.IEGLContextFactory
    {
        /// <summary>
        /// EGL attribute key for the client version requested, passed with 2 for OpenGL ES 2.0.
        /// </summary>
        private const int EglContexVersionAddress = 0x3098;
        private const int EglContextClientVersion = 2;
        private static EGLContext _context;
        private static IEGL10 _egl;
        private static EGLDisplay _display;
        private static bool _contextSet;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (EglContextFactory));
        
        public EglContextFactory()
        {
            Logger.Info("Creating egl context factory");
        }
        
        public static bool EglContexDestroyed
        {
            // True only after a context was handed out and the static DestroyContext has since
            // cleared it.
            get { return _contextSet && (null == _egl); }
        }


        public EGLContext CreateContext(IEGL10 egl, EGLDisplay display, EGLConfig eglConfig)
        {
            try
            {
                _contextSet = true;
                // If the check throws, the previous or null context is still returned.
                CheckContext(egl, display, eglConfig);
            }
            catch (System.Exception ex)
            {
                Logger.Error("Failed to check context", ex);
            }
            _egl = egl;
            _display = display;
            return _context;
        }

        /// <summary>
        /// Intentionally does nothing, so GLSurfaceView can reuse the same context when it creates
        /// a surface again.
        /// </summary>
        public void DestroyContext(IEGL10 egl, EGLDisplay display, EGLContext context)
        {
            //this may only be done by the host application because it has the control
            //so we keep the egl context to restore in re-rendering
            Logger.Info("Destroy context called, but we keep the context");
        }

        /// <summary>
        /// Destroy context and reset all variables.
        /// This may only be done by the host application because it has the control
        /// </summary>
        public static void DestroyContext()
        {
            // Only the static DestroyContext ends the context; after it runs, the next
            // CreateContext makes a new one.
            if (null != _egl && null != _display && null != _context)
            {
                var result = _egl.EglDestroyContext(_display, _context);
                Logger.Info(string.Format("egl destroy context result={0}", result));
                _egl = null;
                _display = null;
                _context = null;
            }   
        }

        private static void CheckContext(IEGL10 egl, EGLDisplay display, EGLConfig eglConfig)
        {
            //if the context preservation is active & the egl_context was created before
            //if we have to resttore we do the restore
            if (null == _context)//first time
            {
                Logger.Info("egl context is null");
                CreateNewContext(egl, display, eglConfig);
                return;
            }
            // An existing context is reused even if the display or config given now is different.
            if (_context.Equals(EGL10.EglNoContext))//somehow lost
            {
                Logger.Info("egl context is invalid");
                CreateNewContext(egl, display, eglConfig);
                return;
            }
            Logger.Info("Using preserved egl context");
        }

        private static void CreateNewContext(IEGL10 egl, EGLDisplay display, EGLConfig eglConfig)
        {
            Logger.Info("Creating new egl context");
            var ctxAttrib = new []{ EglContexVersionAddress, EglContextClientVersion, EGL10.EglNone };
            _context = egl.EglCreateContext(display, eglConfig, EGL10.EglNoContext, ctxAttrib);
        }
    }
}
