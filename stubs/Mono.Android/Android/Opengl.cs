// Stand-in for Android.Opengl.GLSurfaceView and Javax.Microedition.Khronos (EGL10/GL10) of Mono.Android: the GL
// thread is real (renderer callbacks OnSurfaceCreated/OnSurfaceChanged/OnDrawFrame and QueueEvent run on it, on request
// or continuously), the EGL and GL objects are plain tokens and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

namespace Android.Opengl
{
	public enum Rendermode
	{
		WhenDirty = 0,
		Continuously = 1,
	}

	[Flags]
	public enum DebugFlags
	{
		CheckGlError = 1,
		LogGlCalls = 2,
	}

	[Register ("android/opengl/GLSurfaceView", DoNotGenerateAcw = true)]
	public class GLSurfaceView : SurfaceView, ISurfaceHolderCallback
	{
		public interface IRenderer : IJavaObject
		{
			void OnDrawFrame (IGL10 gl);
			void OnSurfaceChanged (IGL10 gl, int width, int height);
			void OnSurfaceCreated (IGL10 gl, EGLConfig config);
		}

		public interface IEGLContextFactory : IJavaObject
		{
			EGLContext CreateContext (IEGL10 egl, EGLDisplay display, EGLConfig eglConfig);
			void DestroyContext (IEGL10 egl, EGLDisplay display, EGLContext context);
		}

		public interface IEGLConfigChooser : IJavaObject
		{
			EGLConfig ChooseConfig (IEGL10 egl, EGLDisplay display);
		}

		public interface IEGLWindowSurfaceFactory : IJavaObject
		{
			EGLSurface CreateWindowSurface (IEGL10 egl, EGLDisplay display, EGLConfig config, Java.Lang.Object nativeWindow);
			void DestroySurface (IEGL10 egl, EGLDisplay display, EGLSurface surface);
		}

		IRenderer renderer;
		IEGLContextFactory contextFactory;
		Rendermode renderMode = Rendermode.Continuously;
		readonly Queue<Action> events = new Queue<Action> ();
		readonly object gate = new object ();
		Thread glThread;
		bool running, paused, hasSurface, renderRequested, sizeChanged;
		int width, height;

		public GLSurfaceView (Context context) : base (context) { HolderCallback (); }
		public GLSurfaceView (Context context, IAttributeSet attrs) : base (context, attrs) { HolderCallback (); }
		protected GLSurfaceView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { HolderCallback (); }

		void HolderCallback () => Holder.AddCallback (this);

		public bool PreserveEGLContextOnPause { get; set; }
		public DebugFlags DebugFlags { get; set; }
		public Rendermode RenderMode {
			get => renderMode;
			// Any value is stored here, whereas Android throws IllegalArgumentException for a mode
			// other than WhenDirty or Continuously.
			set { lock (gate) { renderMode = value; Monitor.PulseAll (gate); } }
		}

		/// <summary>
		/// Ignored in this stub. On Android this sets the OpenGL ES version that the default
		/// context factory asks for, and, like the other SetEGL setters, it throws
		/// IllegalStateException once SetRenderer has been called.
		/// </summary>
		public void SetEGLContextClientVersion (int version) { }
		/// <summary>
		/// These config-chooser overloads and SetEGLWindowSurfaceFactory store nothing. GuardedRun
		/// always passes a fresh EGLConfig token, where Android chooses a real config from these
		/// settings.
		/// </summary>
		public void SetEGLConfigChooser (bool needDepth) { }
		public void SetEGLConfigChooser (int redSize, int greenSize, int blueSize, int alphaSize, int depthSize, int stencilSize) { }
		public void SetEGLConfigChooser (IEGLConfigChooser configChooser) { }
		/// <summary>
		/// The factory is kept and used by GuardedRun, but, unlike Android, no
		/// IllegalStateException is raised when this is called after SetRenderer.
		/// </summary>
		public void SetEGLContextFactory (IEGLContextFactory factory) => contextFactory = factory;
		public void SetEGLWindowSurfaceFactory (IEGLWindowSurfaceFactory factory) { }

		/// <summary>
		/// Android starts the GL thread here. This stub waits for OnResume or SurfaceCreated, so no
		/// renderer callback runs before one of those is called.
		/// </summary>
		public void SetRenderer (IRenderer renderer)
		{
			if (this.renderer != null)
				throw new Java.Lang.IllegalStateException ("setRenderer has already been called for this instance.");
			this.renderer = renderer;
		}

		public void RequestRender ()
		{
			lock (gate) {
				renderRequested = true;
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>
		/// A null action is queued and then dropped by the GL thread, whereas Android throws
		/// IllegalArgumentException for null.
		/// </summary>
		public void QueueEvent (Action r)
		{
			lock (gate) {
				events.Enqueue (r);
				Monitor.PulseAll (gate);
			}
		}

		public void QueueEvent (Java.Lang.IRunnable r) => QueueEvent (r.Run);

		/// <summary>
		/// This only stops drawing. The context is kept whatever PreserveEGLContextOnPause says,
		/// whereas Android releases it on pause unless that property is true, so here
		/// OnSurfaceCreated does not run again after resume.
		/// </summary>
		public virtual void OnPause ()
		{
			lock (gate) {
				paused = true;
				Monitor.PulseAll (gate);
			}
		}

		public virtual void OnResume ()
		{
			lock (gate) {
				paused = false;
				renderRequested = true;
				Monitor.PulseAll (gate);
			}
			StartThread ();
		}

		public virtual void SurfaceCreated (ISurfaceHolder holder)
		{
			lock (gate) {
				hasSurface = true;
				Monitor.PulseAll (gate);
			}
			StartThread ();
		}

		public virtual void SurfaceChanged (ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
		{
			lock (gate) {
				width = w;
				height = h;
				sizeChanged = true;
				renderRequested = true;
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>
		/// This returns at once. Android blocks until the GL thread has let go of the surface, so
		/// here a frame may still be inside OnDrawFrame.
		/// </summary>
		public virtual void SurfaceDestroyed (ISurfaceHolder holder)
		{
			lock (gate) {
				hasSurface = false;
				Monitor.PulseAll (gate);
			}
		}

		void StartThread ()
		{
			lock (gate) {
				if (renderer == null || glThread != null)
					return;
				running = true;
				glThread = new Thread (GuardedRun) { IsBackground = true, Name = "GLThread" };
				glThread.Start ();
			}
		}

		/// <summary>
		/// This signals the GL thread to stop without waiting for it to exit, unlike Android.
		/// </summary>
		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();
			lock (gate) {
				running = false;
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>The GL thread: makes the context, then runs queued events and draws frames while there is a surface.</summary>
		void GuardedRun ()
		{
			var egl = (IEGL10) EGLContext.EGL;
			var display = egl.EglGetDisplay (EGL10.EglDefaultDisplay);
			var config = new EGLConfig ();
			EGLContext context = null;
			bool created = false;
			try {
				while (true) {
					Action ev = null;
					bool draw = false, changed = false;
					int w, h;
					lock (gate) {
						while (running && events.Count == 0 && (paused || !hasSurface || (renderMode == Rendermode.WhenDirty && !renderRequested && !sizeChanged)))
							Monitor.Wait (gate, renderMode == Rendermode.Continuously ? 66 : 1000);
						if (!running)
							break;
						if (events.Count > 0)
							ev = events.Dequeue ();
						else if (!paused && hasSurface) {
							draw = renderMode == Rendermode.Continuously || renderRequested || sizeChanged;
							changed = sizeChanged;
							renderRequested = false;
							sizeChanged = false;
						}
						w = width;
						h = height;
					}
					if (ev != null) {
						ev ();
						continue;
					}
					if (!draw) {
						if (renderMode == Rendermode.Continuously)
							Thread.Sleep (66);
						continue;
					}
					if (!created) {
						context = contextFactory != null ? contextFactory.CreateContext (egl, display, config) : egl.EglCreateContext (display, config, EGL10.EglNoContext, null);
						renderer.OnSurfaceCreated ((IGL10) EGLContext.GL10, config);
						created = true;
						changed = true;
					}
					if (changed)
						renderer.OnSurfaceChanged ((IGL10) EGLContext.GL10, w, h);
					renderer.OnDrawFrame ((IGL10) EGLContext.GL10);
					// Continuous mode is paced by a 66 ms sleep (about 15 frames a second) instead
					// of by buffer swaps at the display rate.
					if (renderMode == Rendermode.Continuously)
						Thread.Sleep (66);
				}
			} catch (Exception e) {
				Log.Error ("GLThread", e.ToString ());
			} finally {
				if (created) {
					if (contextFactory != null)
						contextFactory.DestroyContext (egl, display, context);
					else
						egl.EglDestroyContext (display, context);
				}
				lock (gate)
					glThread = null;
			}
		}
	}

	public static class GLES20
	{
		public const int GlColorBufferBit = 16384;
		public const int GlDepthBufferBit = 256;
		public static void GlClearColor (float red, float green, float blue, float alpha) { }
		public static void GlClear (int mask) { }
		public static void GlViewport (int x, int y, int width, int height) { }
		/// <summary>
		/// This always gives 0 (no error), and these calls draw nothing.
		/// </summary>
		public static int GlGetError () => 0;
	}
}

namespace Javax.Microedition.Khronos.Egl
{
	public interface IEGL : IJavaObject { }

	public interface IEGL10 : IEGL
	{
		EGLContext EglCreateContext (EGLDisplay display, EGLConfig config, EGLContext shareContext, int [] attribList);
		bool EglDestroyContext (EGLDisplay display, EGLContext context);
		EGLDisplay EglGetDisplay (Java.Lang.Object nativeDisplay);
		bool EglInitialize (EGLDisplay display, int [] majorMinor);
		bool EglMakeCurrent (EGLDisplay display, EGLSurface draw, EGLSurface read, EGLContext context);
		EGLContext EglGetCurrentContext ();
		EGLDisplay EglGetCurrentDisplay ();
		int EglGetError ();
		bool EglSwapBuffers (EGLDisplay display, EGLSurface surface);
		bool EglTerminate (EGLDisplay display);
		bool EglChooseConfig (EGLDisplay display, int [] attribList, EGLConfig [] configs, int configSize, int [] numConfig);
		bool EglGetConfigAttrib (EGLDisplay display, EGLConfig config, int attribute, int [] value);
	}

	[Register ("javax/microedition/khronos/egl/EGL10", DoNotGenerateAcw = true)]
	public abstract class EGL10 : Java.Lang.Object
	{
		public const int EglSuccess = 12288;
		public const int EglNone = 12344;
		public const int EglRedSize = 12324;
		public const int EglGreenSize = 12323;
		public const int EglBlueSize = 12322;
		public const int EglAlphaSize = 12321;
		public const int EglDepthSize = 12325;
		public const int EglStencilSize = 12326;
		public const int EglRenderableType = 12352;
		public static Java.Lang.Object EglDefaultDisplay { get; } = new Java.Lang.Object ();
		public static EGLContext EglNoContext { get; } = new EGLContext ();
		public static EGLDisplay EglNoDisplay { get; } = new EGLDisplay ();
		public static EGLSurface EglNoSurface { get; } = new EGLSurface ();
	}

	/// <summary>The EGL entry points: contexts and displays are plain tokens.</summary>
	sealed class EGL10Impl : Java.Lang.Object, IEGL10
	{
		readonly EGLDisplay display = new EGLDisplay ();
		[ThreadStatic] static EGLContext current;
		/// <summary>
		/// Unlike EGL, creating a context also makes it current on the calling thread. EglGetError
		/// always reports success, EglInitialize reports version 1.4, and EglChooseConfig returns
		/// one config whatever the attributes.
		/// </summary>
		public EGLContext EglCreateContext (EGLDisplay display, EGLConfig config, EGLContext shareContext, int [] attribList) => current = new EGLContext ();
		public bool EglDestroyContext (EGLDisplay display, EGLContext context) { if (current == context) current = null; return context != null && context != EGL10.EglNoContext; }
		public EGLDisplay EglGetDisplay (Java.Lang.Object nativeDisplay) => display;
		public bool EglInitialize (EGLDisplay display, int [] majorMinor) { if (majorMinor != null && majorMinor.Length >= 2) { majorMinor [0] = 1; majorMinor [1] = 4; } return true; }
		public bool EglMakeCurrent (EGLDisplay display, EGLSurface draw, EGLSurface read, EGLContext context) { current = context; return true; }
		public EGLContext EglGetCurrentContext () => current ?? EGL10.EglNoContext;
		public EGLDisplay EglGetCurrentDisplay () => display;
		public int EglGetError () => EGL10.EglSuccess;
		public bool EglSwapBuffers (EGLDisplay display, EGLSurface surface) => true;
		public bool EglTerminate (EGLDisplay display) => true;
		public bool EglChooseConfig (EGLDisplay display, int [] attribList, EGLConfig [] configs, int configSize, int [] numConfig)
		{
			if (configs != null && configs.Length > 0)
				configs [0] = new EGLConfig ();
			if (numConfig != null && numConfig.Length > 0)
				numConfig [0] = 1;
			return true;
		}
		/// <summary>
		/// Every attribute reads as 8.
		/// </summary>
		public bool EglGetConfigAttrib (EGLDisplay display, EGLConfig config, int attribute, int [] value) { if (value?.Length > 0) value [0] = 8; return true; }
	}

	[Register ("javax/microedition/khronos/egl/EGLContext", DoNotGenerateAcw = true)]
	public class EGLContext : Java.Lang.Object
	{
		static readonly EGL10Impl egl = new EGL10Impl ();
		static readonly Javax.Microedition.Khronos.Opengles.GL10Impl gl = new Javax.Microedition.Khronos.Opengles.GL10Impl ();
		public EGLContext () { }
		public static IEGL EGL => egl;
		/// <summary>
		/// Every context hands out the same single GL object.
		/// </summary>
		public Javax.Microedition.Khronos.Opengles.IGL GL => gl;
		internal static Javax.Microedition.Khronos.Opengles.IGL GL10 => gl;
	}

	[Register ("javax/microedition/khronos/egl/EGLDisplay", DoNotGenerateAcw = true)]
	public class EGLDisplay : Java.Lang.Object { }

	[Register ("javax/microedition/khronos/egl/EGLConfig", DoNotGenerateAcw = true)]
	public class EGLConfig : Java.Lang.Object { }

	[Register ("javax/microedition/khronos/egl/EGLSurface", DoNotGenerateAcw = true)]
	public class EGLSurface : Java.Lang.Object { }
}

namespace Javax.Microedition.Khronos.Opengles
{
	public interface IGL : IJavaObject { }

	public interface IGL10 : IGL
	{
		void GlClearColor (float red, float green, float blue, float alpha);
		void GlClear (int mask);
		void GlViewport (int x, int y, int width, int height);
	}

	sealed class GL10Impl : Java.Lang.Object, IGL10
	{
		public void GlClearColor (float red, float green, float blue, float alpha) { }
		public void GlClear (int mask) { }
		public void GlViewport (int x, int y, int width, int height) { }
	}
}
