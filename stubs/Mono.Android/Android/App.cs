// Stand-in for Android.App of Mono.Android: Activity (lifecycle driven by AndroidStandIn.Platform, content view,
// results, permissions), Application, Service/IntentService, Dialog/AlertDialog/ProgressDialog (shown and dismissed
// through the Platform's dialog list; AlertDialog builds real buttons), notifications, alarms, system managers and the
// manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	[Register ("android/app/Application", DoNotGenerateAcw = true)]
	public class Application : ContextWrapper
	{
		readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks> ();

		public Application () : base (null) { }
		protected Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The application's context (Android.App.Application.Context).</summary>
		public static Context Context => (Context) Platform.Application;
		public static System.Threading.SynchronizationContext SynchronizationContext { get; } = new SyncContext ();

		public override Context ApplicationContext => this;
		public override Context BaseContext => this;

		internal void PerformCreate () => OnCreate ();
		public virtual void OnCreate () { }
		public virtual void OnTerminate () { }
		public virtual void OnLowMemory () { }
		public virtual void OnTrimMemory (TrimMemory level) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }

		public void RegisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Add (callback); }
		public void UnregisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Remove (callback); }

		internal void Dispatch (Action<IActivityLifecycleCallbacks> call)
		{
			IActivityLifecycleCallbacks [] cs;
			lock (callbacks)
				cs = callbacks.ToArray ();
			foreach (var c in cs)
				call (c);
		}

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated (Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed (Activity activity);
			void OnActivityPaused (Activity activity);
			void OnActivityResumed (Activity activity);
			void OnActivitySaveInstanceState (Activity activity, Bundle outState);
			void OnActivityStarted (Activity activity);
			void OnActivityStopped (Activity activity);
		}
	}

	/// <summary>The UI SynchronizationContext of Android: posts to the main looper.</summary>
	sealed class SyncContext : System.Threading.SynchronizationContext
	{
		public override void Post (System.Threading.SendOrPostCallback d, object state) => new Handler (Looper.MainLooper).Post (() => d (state));
		public override void Send (System.Threading.SendOrPostCallback d, object state)
		{
			if (Looper.MainLooper.IsCurrentThread)
				d (state);
			else {
				var done = new System.Threading.ManualResetEventSlim ();
				Post (_ => { try { d (state); } finally { done.Set (); } }, null);
				done.Wait ();
			}
		}
	}

	[Register ("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : Android.Views.ContextThemeWrapper, Window.ICallback, KeyEvent.ICallback, View.IOnCreateContextMenuListener
	{
		Window window;
		Intent intent;
		ActivityAttribute attribute;
		ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

		public Activity () { }
		protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal ActivityState State { get; private set; } = ActivityState.Initialized;
		internal Activity ResultTo { get; private set; }
		internal int RequestCode { get; private set; } = -1;
		internal Result ResultCodeValue { get; private set; } = Result.Canceled;
		internal Intent ResultData { get; private set; }
		internal bool NoHistory => attribute?.NoHistory == true || (intent != null && (intent.Flags & ActivityFlags.NoHistory) != 0);

		internal void Attach (Application app, Intent intent, Activity caller, int requestCode, ActivityAttribute attribute)
		{
			Attach ((Context) app ?? this);
			this.intent = intent;
			this.attribute = attribute;
			ResultTo = caller;
			RequestCode = requestCode;
			window = new Window (this);
			if (attribute != null && attribute.ScreenOrientation != ScreenOrientation.Unspecified)
				RequestedOrientation = attribute.ScreenOrientation;
			if (attribute != null)
				window.SetSoftInputMode (attribute.WindowSoftInputMode);
		}

		public virtual Application Application => Platform.Application;
		public override Context ApplicationContext => (Context) Platform.Application ?? this;
		public virtual Intent Intent { get => intent; set => intent = value; }
		public virtual Window Window => window ??= new Window (this);
		public virtual IWindowManager WindowManager => (IWindowManager) GetSystemService (WindowService);
		public virtual LayoutInflater LayoutInflater => LayoutInflater.From (this);
		public virtual MenuInflater MenuInflater => new MenuInflater (this);
		public virtual View CurrentFocus => Window.CurrentFocus;
		public virtual bool IsFinishing { get; private set; }
		public virtual bool IsDestroyed => State == ActivityState.Destroyed;
		/// <summary>
		/// Always false, since this stub never restarts an activity for a configuration change the
		/// way Android does.
		/// </summary>
		public virtual bool IsChangingConfigurations => false;
		public virtual bool HasWindowFocus => State == ActivityState.Resumed && !Platform.Dialogs.Any (d => d.OwnerActivity == this);
		public virtual ComponentName ComponentName => new ComponentName (this, GetType ());
		public virtual ComponentName CallingActivity => ResultTo?.ComponentName;
		/// <summary>
		/// A fixed 1 in this stub, where Android returns the id of the task the activity actually
		/// runs in.
		/// </summary>
		public virtual int TaskId => 1;
		public virtual bool IsTaskRoot => Platform.Activities.FirstOrDefault () == this;
		public virtual Java.Lang.ICharSequence TitleFormatted { get; set; }
		public string Title { get => TitleFormatted?.ToString (); set => TitleFormatted = value == null ? null : new Java.Lang.String (value); }
		/// <summary>
		/// Always null in this stub, while Android returns the action bar that the activity's
		/// window theme provides and gives null only when there is none.
		/// </summary>
		public virtual ActionBar ActionBar => null;
		/// <summary>
		/// Always null in this stub, unlike Android, where every activity returns a FragmentManager
		/// for its native fragments.
		/// </summary>
		public FragmentManager FragmentManager => null;
		public virtual bool IsInMultiWindowMode => false;

		public virtual ScreenOrientation RequestedOrientation {
			get => requestedOrientation;
			set {
				requestedOrientation = value;
				Platform.RequestedOrientationChanged (this, value);
			}
		}

		public void RunOnUiThread (Action action)
		{
			var main = Looper.MainLooper;
			if (main.IsCurrentThread || main.IsUnbound)
				action ();
			else
				new Handler (main).Post (action);
		}

		public void RunOnUiThread (Java.Lang.IRunnable action) => RunOnUiThread (action.Run);

		public virtual void SetContentView (int layoutResID) => Window.SetContentView (layoutResID);
		public virtual void SetContentView (View view) => Window.SetContentView (view);
		public virtual void SetContentView (View view, ViewGroup.LayoutParams @params) => Window.SetContentView (view, @params);
		public virtual void AddContentView (View view, ViewGroup.LayoutParams @params) => Window.AddContentView (view, @params);
		public virtual View FindViewById (int id) => Window.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public T RequireViewById<T> (int id) where T : View => FindViewById<T> (id) ?? throw new Java.Lang.IllegalArgumentException ("ID does not reference a View inside this Activity");

		public virtual void StartActivityForResult (Intent intent, int requestCode) => Platform.StartActivity (this, intent, requestCode, null);
		public virtual void StartActivityForResult (Intent intent, int requestCode, Bundle options) => Platform.StartActivity (this, intent, requestCode, options);
		public void StartActivityForResult (Type activityType, int requestCode) => StartActivityForResult (new Intent (this, activityType), requestCode);
		public override void StartActivity (Intent intent) => Platform.StartActivity (this, intent, -1, null);
		public override void StartActivity (Intent intent, Bundle options) => Platform.StartActivity (this, intent, -1, options);

		public void SetResult (Result resultCode) { ResultCodeValue = resultCode; ResultData = null; }
		public void SetResult (Result resultCode, Intent data) { ResultCodeValue = resultCode; ResultData = data; }

		public virtual void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Platform.Finish (this);
		}

		public virtual void FinishAffinity ()
		{
			foreach (var a in Platform.Activities)
				a.Finish ();
		}

		public virtual void FinishAndRemoveTask () => FinishAffinity ();
		/// <summary>
		/// Does nothing in this stub, while Android finishes the activity that this one started
		/// with that request code.
		/// </summary>
		public virtual void FinishActivity (int requestCode) { }
		/// <summary>
		/// Returns true without moving anything, while Android sends the task to the back and
		/// reports whether it did.
		/// </summary>
		public virtual bool MoveTaskToBack (bool nonRoot) => true;
		/// <summary>
		/// Does nothing in this stub, while Android destroys the activity and creates it again with
		/// a fresh instance.
		/// </summary>
		public virtual void Recreate () { }
		public virtual void OverridePendingTransition (int enterAnim, int exitAnim) { }
		public virtual void SetFinishOnTouchOutside (bool finish) { }
		/// <summary>
		/// Does nothing, while Android calls OnCreateOptionsMenu and OnPrepareOptionsMenu again.
		/// </summary>
		public virtual void InvalidateOptionsMenu () { }
		/// <summary>
		/// Always false here, where Android returns true after the user has denied the permission
		/// once without choosing not to be asked again.
		/// </summary>
		public virtual bool ShouldShowRequestPermissionRationale (string permission) => false;

		public void RequestPermissions (string [] permissions, int requestCode) => Platform.RequestPermissions (this, permissions, requestCode);

		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed () => Finish ();
		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnPostCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPostResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		protected virtual void OnRestoreInstanceState (Bundle savedInstanceState) { }
		protected virtual void OnUserLeaveHint () { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual void OnLowMemory () { }
		public virtual void OnTrimMemory (TrimMemory level) { }
		public virtual void OnWindowFocusChanged (bool hasFocus) { }
		public virtual void OnAttachedToWindow () { }
		public virtual void OnDetachedFromWindow () { }
		public virtual void OnContentChanged () { }
		public virtual void OnUserInteraction () { }
		public virtual bool OnCreateOptionsMenu (IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu (IMenu menu) => true;
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnKeyDown (Keycode keyCode, KeyEvent e)
		{
			// This stub calls OnBackPressed on key down. Android only starts tracking the back key
			// on key down and calls OnBackPressed from OnKeyUp.
			if (keyCode == Keycode.Back) {
				OnBackPressed ();
				return true;
			}
			return false;
		}
		public virtual bool OnKeyUp (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnKeyLongPress (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnKeyMultiple (Keycode keyCode, int count, KeyEvent e) => false;
		public virtual bool DispatchTouchEvent (MotionEvent ev) { OnUserInteraction (); return OnTouchEvent (ev); }
		public virtual bool DispatchKeyEvent (KeyEvent e) => e.Action == KeyEventActions.Down ? OnKeyDown (e.KeyCode, e) : OnKeyUp (e.KeyCode, e);
		public virtual bool OnTouchEvent (MotionEvent e) => false;
		public virtual void OnWindowAttributesChanged (WindowManagerLayoutParams @params) { }
		public virtual ActionMode OnWindowStartingActionMode (ActionMode.ICallback callback) => null;

		// ---- lifecycle, driven by AndroidStandIn.Platform ----

		internal virtual void DispatchFragmentState (ActivityState state) { }

		internal void PerformCreate (Bundle saved)
		{
			State = ActivityState.Created;
			OnCreate (saved);
			Application?.Dispatch (c => c.OnActivityCreated (this, saved));
			DispatchFragmentState (ActivityState.Created);
		}

		internal void PerformStart ()
		{
			State = ActivityState.Started;
			OnStart ();
			DispatchFragmentState (ActivityState.Started);
			Application?.Dispatch (c => c.OnActivityStarted (this));
		}

		internal void PerformPostCreate (Bundle saved) => OnPostCreate (saved);

		internal void PerformRestart () => OnRestart ();

		internal void PerformResume ()
		{
			State = ActivityState.Resumed;
			OnResume ();
			DispatchFragmentState (ActivityState.Resumed);
			Application?.Dispatch (c => c.OnActivityResumed (this));
			OnPostResume ();
			Window.Attached ();
			OnWindowFocusChanged (true);
		}

		internal void PerformPause ()
		{
			State = ActivityState.Paused;
			DispatchFragmentState (ActivityState.Paused);
			OnPause ();
			Application?.Dispatch (c => c.OnActivityPaused (this));
			OnWindowFocusChanged (false);
		}

		internal void PerformStop ()
		{
			State = ActivityState.Stopped;
			DispatchFragmentState (ActivityState.Stopped);
			OnStop ();
			Application?.Dispatch (c => c.OnActivityStopped (this));
		}

		internal void PerformDestroy ()
		{
			IsFinishing = true;
			DispatchFragmentState (ActivityState.Destroyed);
			OnDestroy ();
			State = ActivityState.Destroyed;
			Window.Detached ();
			Application?.Dispatch (c => c.OnActivityDestroyed (this));
		}

		internal void PerformNewIntent (Intent newIntent) => OnNewIntent (newIntent);

		internal virtual void PerformActivityResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);

		bool Window.ICallback.DispatchTouchEvent (MotionEvent e) => DispatchTouchEvent (e);
		bool KeyEvent.ICallback.OnKeyDown (Keycode keyCode, KeyEvent e) => OnKeyDown (keyCode, e);
		bool KeyEvent.ICallback.OnKeyUp (Keycode keyCode, KeyEvent e) => OnKeyUp (keyCode, e);
		void Window.ICallback.OnWindowFocusChanged (bool hasFocus) => OnWindowFocusChanged (hasFocus);
	}

	[Register ("android/app/ActionBar", DoNotGenerateAcw = true)]
	public abstract class ActionBar : Java.Lang.Object
	{
		public abstract void Hide ();
		public abstract void Show ();
		public abstract bool IsShowing { get; }
		public abstract string Title { get; set; }
	}

	[Register ("android/app/FragmentManager", DoNotGenerateAcw = true)]
	public abstract class FragmentManager : Java.Lang.Object
	{
	}

	[Register ("android/app/Service", DoNotGenerateAcw = true)]
	public abstract class Service : ContextWrapper
	{
		protected Service () : base (null) { }
		protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Application Application => Platform.Application;
		public virtual void OnCreate () { }
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind (Intent intent);
		public virtual bool OnUnbind (Intent intent) => false;
		public virtual void OnDestroy () { }
		public virtual void OnLowMemory () { }
		public virtual void OnTrimMemory (TrimMemory level) { }
		public virtual void OnTaskRemoved (Intent rootIntent) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public void StopSelf () => Platform.StopSelf (this);
		/// <summary>
		/// The startId is ignored and the service stops at once. Android stops it only when startId
		/// matches the most recent start request.
		/// </summary>
		public void StopSelf (int startId) => Platform.StopSelf (this);
		/// <summary>
		/// Always stops the service and returns true, while Android returns false and keeps the
		/// service running when startId is not the latest.
		/// </summary>
		public bool StopSelfResult (int startId) { Platform.StopSelf (this); return true; }
		/// <summary>
		/// Does nothing in this stub, while Android promotes the service to the foreground and
		/// shows the notification.
		/// </summary>
		public void StartForeground (int id, Notification notification) { }
		public void StopForeground (bool removeNotification) { }
		public void StopForeground (StopForegroundFlags flags) { }

		internal virtual void PerformStartCommand (Intent intent, int startId) => OnStartCommand (intent, StartCommandFlags.None, startId);
	}

	/// <summary>Handles each start intent on its worker thread, one after the other; stops itself when done.</summary>
	[Register ("android/app/IntentService", DoNotGenerateAcw = true)]
	public abstract class IntentService : Service
	{
		readonly object work = new object ();
		int pending;

		protected IntentService () { }
		protected IntentService (string name) { Name = name; }
		protected IntentService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Name { get; }
		/// <summary>
		/// Ignored in this stub. In Android, passing true makes OnStartCommand return
		/// RedeliverIntent instead of NotSticky.
		/// </summary>
		public void SetIntentRedelivery (bool enabled) { }
		protected abstract void OnHandleIntent (Intent intent);
		public override IBinder OnBind (Intent intent) => null;

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			System.Threading.Interlocked.Increment (ref pending);
			Task.Run (() => {
				lock (work) {
					try {
						// Each intent runs on a thread-pool task serialized by the work lock, so
						// intents started together may run in any order. Android handles them
						// strictly in arrival order on one worker thread.
						OnHandleIntent (intent);
					} catch (Exception e) {
						// This stub logs an exception and carries on. In Android, an exception
						// thrown from OnHandleIntent ends the process.
						Android.Util.Log.Error (Name ?? GetType ().Name, e.ToString ());
					}
				}
				// This stub stops the service only when no start is pending. Android calls
				// StopSelf(startId) after each intent and relies on the startId check instead.
				if (System.Threading.Interlocked.Decrement (ref pending) == 0)
					StopSelf (startId);
			});
			return StartCommandResult.NotSticky;
		}
	}

	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3,
		ContinuationMask = 15,
	}

	[Flags]
	public enum StartCommandFlags
	{
		None = 0,
		Redelivery = 1,
		Retry = 2,
	}

	[Flags]
	public enum StopForegroundFlags
	{
		Remove = 1,
		Detach = 2,
	}

	public enum DialogFragmentStyle
	{
		Normal = 0,
		NoTitle = 1,
		NoFrame = 2,
		NoInput = 3,
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3,
	}

	/// <summary>A dialog window: its content view is searched by FindViewById; Show/Dismiss put it on and off the screen.</summary>
	[Register ("android/app/Dialog", DoNotGenerateAcw = true)]
	public class Dialog : Java.Lang.Object, IDialogInterface, Window.ICallback, KeyEvent.ICallback
	{
		readonly Context context;
		Window window;
		bool created;
		bool cancelable = true;
		IDialogInterfaceOnDismissListener dismissListener;
		IDialogInterfaceOnCancelListener cancelListener;
		IDialogInterfaceOnShowListener showListener;

		public Dialog (Context context) : this (context, 0) { }
		public Dialog (Context context, int themeResId) { this.context = context; ThemeResId = themeResId; OwnerActivity = context as Activity; }
		protected Dialog (Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : this (context) { this.cancelable = cancelable; this.cancelListener = cancelListener; }
		protected Dialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int ThemeResId { get; }
		public Context Context => context;
		public Activity OwnerActivity { get; set; }
		public virtual Window Window => window ??= new Window (context, this);
		public virtual bool IsShowing { get; private set; }
		public bool IsCancelable => cancelable;
		public bool CanceledOnTouchOutside { get; private set; } = true;
		public LayoutInflater LayoutInflater => LayoutInflater.From (context);
		public View CurrentFocus => Window.CurrentFocus;
		public Java.Lang.ICharSequence TitleFormatted { get; private set; }
		public string Title => TitleFormatted?.ToString ();

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;
		public event EventHandler<DialogKeyEventArgs> KeyPress;

		void EnsureCreated ()
		{
			if (created)
				return;
			created = true;
			OnCreate (null);
		}

		public virtual void Create () => EnsureCreated ();

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			EnsureCreated ();
			OnStart ();
			IsShowing = true;
			Platform.DialogShown (this);
			Window.Attached ();
			ShowEvent?.Invoke (this, EventArgs.Empty);
			showListener?.OnShow (this);
		}

		public virtual void Hide ()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			Platform.DialogDismissed (this);
		}

		public virtual void Dismiss ()
		{
			if (!IsShowing && !created)
				return;
			bool wasShowing = IsShowing;
			IsShowing = false;
			Platform.DialogDismissed (this);
			if (wasShowing) {
				Window.Detached ();
				OnStop ();
			}
			DismissEvent?.Invoke (this, EventArgs.Empty);
			dismissListener?.OnDismiss (this);
		}

		public virtual void Cancel ()
		{
			CancelEvent?.Invoke (this, EventArgs.Empty);
			cancelListener?.OnCancel (this);
			Dismiss ();
		}

		public virtual void OnBackPressed ()
		{
			if (cancelable)
				Cancel ();
		}

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnStop () { }
		public virtual void OnAttachedToWindow () { }
		public virtual void OnDetachedFromWindow () { }
		public virtual void OnWindowFocusChanged (bool hasFocus) { }
		public virtual void OnContentChanged () { }
		public virtual bool OnTouchEvent (MotionEvent e) => false;
		public virtual bool DispatchTouchEvent (MotionEvent ev) => OnTouchEvent (ev);
		public virtual bool OnKeyDown (Keycode keyCode, KeyEvent e)
		{
			var args = new DialogKeyEventArgs (false, keyCode, e);
			KeyPress?.Invoke (this, args);
			if (args.Handled)
				return true;
			if (keyCode == Keycode.Back) {
				OnBackPressed ();
				return true;
			}
			return false;
		}
		public virtual bool OnKeyUp (Keycode keyCode, KeyEvent e) => false;

		public virtual void SetContentView (int layoutResID) => Window.SetContentView (layoutResID);
		public virtual void SetContentView (View view) => Window.SetContentView (view);
		public virtual void SetContentView (View view, ViewGroup.LayoutParams @params) => Window.SetContentView (view, @params);
		public virtual void AddContentView (View view, ViewGroup.LayoutParams @params) => Window.AddContentView (view, @params);
		public virtual View FindViewById (int id) => Window.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public virtual void SetTitle (int titleId) => TitleFormatted = context.GetTextFormatted (titleId);
		public virtual void SetTitle (Java.Lang.ICharSequence title) => TitleFormatted = title;
		public void SetTitle (string title) => TitleFormatted = title == null ? null : new Java.Lang.String (title);
		public virtual void SetCancelable (bool flag) => cancelable = flag;
		public virtual void SetCanceledOnTouchOutside (bool cancel) { CanceledOnTouchOutside = cancel; if (cancel) cancelable = true; }
		/// <summary>
		/// Always returns true and has no effect on the window. In Android the call takes effect
		/// only before the content is set.
		/// </summary>
		public bool RequestWindowFeature (int featureId) => true;
		public bool RequestWindowFeature (WindowFeatures featureId) => true;
		public void SetOnDismissListener (IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
		public void SetOnCancelListener (IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
		public void SetOnShowListener (IDialogInterfaceOnShowListener listener) => showListener = listener;
		/// <summary>
		/// The listener is dropped in this stub, so unlike Android it never sees key events. Only
		/// the KeyPress event reaches them.
		/// </summary>
		public void SetOnKeyListener (IDialogInterfaceOnKeyListener listener) { }

		bool Window.ICallback.DispatchTouchEvent (MotionEvent e) => DispatchTouchEvent (e);
		bool KeyEvent.ICallback.OnKeyDown (Keycode keyCode, KeyEvent e) => OnKeyDown (keyCode, e);
		bool KeyEvent.ICallback.OnKeyUp (Keycode keyCode, KeyEvent e) => OnKeyUp (keyCode, e);
		void Window.ICallback.OnWindowFocusChanged (bool hasFocus) => OnWindowFocusChanged (hasFocus);
	}

	public class DialogKeyEventArgs : EventArgs
	{
		public DialogKeyEventArgs (bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
		public bool Handled { get; set; }
		public Keycode KeyCode { get; }
		public KeyEvent Event { get; }
	}

	/// <summary>An alert: title, message or items, an optional view and up to three buttons (android:id/button1..3).</summary>
	[Register ("android/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : Dialog
	{
		internal string title, message;
		internal View customView;
		internal string [] items;
		internal EventHandler<DialogClickEventArgs> itemsHandler;
		internal readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)> ();

		protected AlertDialog (Context context) : base (context) { }
		protected AlertDialog (Context context, int themeResId) : base (context, themeResId) { }
		protected AlertDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public ListView ListView { get; private set; }

		public void SetMessage (string message) { this.message = message; if (Window.DecorView.FindViewById (Android.Resource.Id.Message) is TextView t) t.Text = message; }
		public void SetMessage (Java.Lang.ICharSequence message) => SetMessage (message?.ToString ());
		public void SetView (View view) => customView = view;
		public void SetButton (int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons [(DialogButtonType) whichButton] = (text, handler);
		public void SetButton (DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons [whichButton] = (text, handler);
		public Button GetButton (int whichButton) => FindViewById<Button> (ButtonId ((DialogButtonType) whichButton));
		public Button GetButton (DialogButtonType whichButton) => GetButton ((int) whichButton);

		static int ButtonId (DialogButtonType which) => which == DialogButtonType.Positive ? Android.Resource.Id.Button1 : which == DialogButtonType.Negative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			var root = new LinearLayout (Context) { Orientation = Android.Widget.Orientation.Vertical };
			if (title != null || Title != null)
				root.AddView (new TextView (Context) { Id = Android.Resource.Id.Title, Text = title ?? Title });
			root.AddView (new TextView (Context) { Id = Android.Resource.Id.Message, Text = message, Visibility = message == null ? ViewStates.Gone : ViewStates.Visible });
			if (items != null) {
				ListView = new ListView (Context) { Id = Android.Resource.Id.List };
				ListView.Adapter = new ArrayAdapter<string> (Context, Android.Resource.Layout.SimpleListItem1, items);
				ListView.ItemClick += (s, e) => { itemsHandler?.Invoke (this, new DialogClickEventArgs (e.Position)); Dismiss (); };
				root.AddView (ListView);
			}
			if (customView != null)
				root.AddView (customView);
			foreach (var which in new [] { DialogButtonType.Negative, DialogButtonType.Neutral, DialogButtonType.Positive }) {
				if (!buttons.TryGetValue (which, out var b))
					continue;
				var button = new Button (Context) { Id = ButtonId (which), Text = b.text };
				button.Click += (s, e) => {
					b.handler?.Invoke (this, new DialogClickEventArgs ((int) which));
					Dismiss ();
				};
				root.AddView (button);
			}
			SetContentView (root);
		}

		[Register ("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly int theme;
			string title, message;
			View view;
			bool cancelable = true;
			string [] items;
			EventHandler<DialogClickEventArgs> itemsHandler;
			IDialogInterfaceOnDismissListener dismiss;
			IDialogInterfaceOnCancelListener cancel;
			readonly Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)> ();

			public Builder (Context context) : this (context, 0) { }
			public Builder (Context context, int themeResId) { this.context = context; theme = themeResId; }

			public Context Context => context;
			public Builder SetTitle (string title) { this.title = title; return this; }
			public Builder SetTitle (int titleId) => SetTitle (context.GetString (titleId));
			public Builder SetTitle (Java.Lang.ICharSequence title) => SetTitle (title?.ToString ());
			public Builder SetMessage (string message) { this.message = message; return this; }
			public Builder SetMessage (int messageId) => SetMessage (context.GetString (messageId));
			public Builder SetMessage (Java.Lang.ICharSequence message) => SetMessage (message?.ToString ());
			/// <summary>
			/// Icons are ignored by this stub, while Android shows the icon beside the title.
			/// </summary>
			public Builder SetIcon (int iconId) => this;
			public Builder SetIcon (Graphics.Drawables.Drawable icon) => this;
			public Builder SetView (View view) { this.view = view; return this; }
			public Builder SetView (int layoutResId) => SetView (LayoutInflater.From (context).Inflate (layoutResId, null));
			public Builder SetCancelable (bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetItems (string [] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; itemsHandler = handler; return this; }
			public Builder SetOnDismissListener (IDialogInterfaceOnDismissListener l) { dismiss = l; return this; }
			public Builder SetOnCancelListener (IDialogInterfaceOnCancelListener l) { cancel = l; return this; }
			Builder Button (DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { buttons [which] = (text, handler); return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Positive, text, handler);
			public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Positive, context.GetString (textId), handler);
			public Builder SetPositiveButton (string text, IDialogInterfaceOnClickListener listener) => Button (DialogButtonType.Positive, text, (s, e) => listener?.OnClick ((IDialogInterface) s, e.Which));
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Negative, text, handler);
			public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Negative, context.GetString (textId), handler);
			public Builder SetNegativeButton (string text, IDialogInterfaceOnClickListener listener) => Button (DialogButtonType.Negative, text, (s, e) => listener?.OnClick ((IDialogInterface) s, e.Which));
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Neutral, text, handler);
			public Builder SetNeutralButton (int textId, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Neutral, context.GetString (textId), handler);

			public AlertDialog Create ()
			{
				var d = new AlertDialog (context, theme) { title = title, message = message, customView = view, items = items, itemsHandler = itemsHandler };
				foreach (var kv in buttons)
					d.buttons [kv.Key] = kv.Value;
				d.SetCancelable (cancelable);
				if (title != null)
					d.SetTitle (title);
				if (dismiss != null)
					d.SetOnDismissListener (dismiss);
				if (cancel != null)
					d.SetOnCancelListener (cancel);
				return d;
			}

			public AlertDialog Show ()
			{
				var d = Create ();
				d.Show ();
				return d;
			}
		}
	}

	[Register ("android/app/ProgressDialog", DoNotGenerateAcw = true)]
	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public ProgressDialog (Context context, int theme) : base (context, theme) { }
		public bool Indeterminate { get; set; } = true;
		public int Max { get; set; } = 100;
		public int Progress { get; set; }
		/// <summary>
		/// The style is ignored, so no horizontal bar appears. Progress is kept but never drawn or
		/// clamped to Max.
		/// </summary>
		public void SetProgressStyle (ProgressDialogStyle style) { }
		public void IncrementProgressBy (int diff) => Progress += diff;

		public static ProgressDialog Show (Context context, string title, string message) => Show (context, title, message, true, false);
		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate) => Show (context, title, message, indeterminate, false);
		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate, bool cancelable)
		{
			var d = new ProgressDialog (context) { Indeterminate = indeterminate };
			d.SetTitle (title);
			d.SetMessage (message);
			d.SetCancelable (cancelable);
			d.Show ();
			return d;
		}
	}

	public enum ProgressDialogStyle
	{
		Spinner = 0,
		Horizontal = 1,
	}

	[Register ("android/app/Notification", DoNotGenerateAcw = true)]
	public class Notification : Java.Lang.Object, IParcelable
	{
		internal string title, text, channelId;
		public PendingIntent ContentIntent { get; set; }
		public NotificationFlags Flags { get; set; }
		public string ChannelId => channelId;
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
		public override string ToString () => "Notification(" + title + ": " + text + ")";

		[Register ("android/app/Notification$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();
			public Builder (Context context) { }
			public Builder (Context context, string channelId) { n.channelId = channelId; }
			public Builder SetContentTitle (Java.Lang.ICharSequence title) { n.title = title?.ToString (); return this; }
			public Builder SetContentTitle (string title) { n.title = title; return this; }
			public Builder SetContentText (Java.Lang.ICharSequence text) { n.text = text?.ToString (); return this; }
			public Builder SetContentText (string text) { n.text = text; return this; }
			public Builder SetSmallIcon (int icon) => this;
			public Builder SetLargeIcon (Graphics.Bitmap b) => this;
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			/// <summary>
			/// Passing false leaves AutoCancel set if an earlier call set it. Android clears the
			/// flag on false, and SetOngoing below behaves the same way.
			/// </summary>
			public Builder SetAutoCancel (bool autoCancel) { if (autoCancel) n.Flags |= NotificationFlags.AutoCancel; return this; }
			public Builder SetOngoing (bool ongoing) { if (ongoing) n.Flags |= NotificationFlags.OngoingEvent; return this; }
			public Builder SetPriority (int pri) => this;
			public Builder SetChannelId (string channelId) { n.channelId = channelId; return this; }
			public Builder SetStyle (Style style) => this;
			public Builder SetWhen (long when) => this;
			public Builder SetShowWhen (bool show) => this;
			public Builder SetVisibility (NotificationVisibility v) => this;
			public Builder SetProgress (int max, int progress, bool indeterminate) => this;
			public Builder SetOnlyAlertOnce (bool onlyAlertOnce) => this;
			/// <summary>
			/// Returns the same Notification object on every call, so a later setter on this
			/// Builder also changes notifications that were already built.
			/// </summary>
			public Notification Build () => n;
		}

		[Register ("android/app/Notification$Style", DoNotGenerateAcw = true)]
		public abstract class Style : Java.Lang.Object { }

		[Register ("android/app/Notification$BigTextStyle", DoNotGenerateAcw = true)]
		public class BigTextStyle : Style
		{
			public BigTextStyle BigText (Java.Lang.ICharSequence cs) => this;
			public BigTextStyle BigText (string cs) => this;
		}
	}

	[Flags]
	public enum NotificationFlags
	{
		ShowLights = 1,
		OngoingEvent = 2,
		Insistent = 4,
		OnlyAlertOnce = 8,
		AutoCancel = 16,
		NoClear = 32,
		ForegroundService = 64,
	}

	public enum NotificationVisibility
	{
		Private = 0,
		Public = 1,
		Secret = -1,
	}

	public enum NotificationImportance
	{
		Unspecified = -1000,
		None = 0,
		Min = 1,
		Low = 2,
		Default = 3,
		High = 4,
		Max = 5,
	}

	[Register ("android/app/NotificationChannel", DoNotGenerateAcw = true)]
	public sealed class NotificationChannel : Java.Lang.Object, IParcelable
	{
		public NotificationChannel (string id, Java.Lang.ICharSequence name, NotificationImportance importance) { Id = id; Name = name?.ToString (); Importance = importance; }
		public NotificationChannel (string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; set; }
		public NotificationImportance Importance { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Vibration, lights, sound and badge settings are dropped by this stub, while Android
		/// stores them on the channel.
		/// </summary>
		public void EnableVibration (bool vibration) { }
		public void EnableLights (bool lights) { }
		public void SetSound (Android.Net.Uri sound, Media.AudioAttributes audioAttributes) { }
		public void SetShowBadge (bool showBadge) { }
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	/// <summary>Keeps the posted notifications (there is no status bar to show them).</summary>
	[Register ("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager ();
		readonly Dictionary<int, Notification> active = new Dictionary<int, Notification> ();
		readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel> ();
		NotificationManager () { }
		public static NotificationManager FromContext (Context context) => Instance;
		public IReadOnlyDictionary<int, Notification> ActiveNotifications { get { lock (active) return new Dictionary<int, Notification> (active); } }
		public void Notify (int id, Notification notification) { lock (active) active [id] = notification; Util.Log.Info ("Notification", notification.ToString ()); }
		/// <summary>
		/// The tag is dropped, so "a"/1 and "b"/1 replace each other here. Android keys posted
		/// notifications by tag and id together, so both would stay.
		/// </summary>
		public void Notify (string tag, int id, Notification notification) => Notify (id, notification);
		public void Cancel (int id) { lock (active) active.Remove (id); }
		public void CancelAll () { lock (active) active.Clear (); }
		public void CreateNotificationChannel (NotificationChannel channel) { lock (channels) channels [channel.Id] = channel; }
		public NotificationChannel GetNotificationChannel (string channelId) { lock (channels) return channels.TryGetValue (channelId, out var c) ? c : null; }
		public void DeleteNotificationChannel (string channelId) { lock (channels) channels.Remove (channelId); }
		/// <summary>
		/// Always true here, whereas Android reports false when the user has turned off
		/// notifications for the app.
		/// </summary>
		public bool AreNotificationsEnabled () => true;
	}

	[Flags]
	public enum PendingIntentFlags
	{
		OneShot = 0x40000000,
		NoCreate = 0x20000000,
		CancelCurrent = 0x10000000,
		UpdateCurrent = 0x8000000,
		Immutable = 0x4000000,
		Mutable = 0x2000000,
	}

	/// <summary>An intent to start later (from a notification or an alarm): Send() starts it.</summary>
	[Register ("android/app/PendingIntent", DoNotGenerateAcw = true)]
	public sealed class PendingIntent : Java.Lang.Object, IParcelable
	{
		readonly Context context;
		readonly Intent intent;
		readonly int kind;

		PendingIntent (Context context, Intent intent, int kind) { this.context = context; this.intent = intent; this.kind = kind; }

		/// <summary>
		/// The requestCode and flags are ignored, and each call makes a new object. Unlike Android,
		/// NoCreate never yields null and UpdateCurrent updates no existing intent.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, intent, 0);
		public static PendingIntent GetService (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, intent, 1);
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, intent, 2);
		/// <summary>
		/// The intent is started with StartService, while Android starts it with
		/// StartForegroundService.
		/// </summary>
		public static PendingIntent GetForegroundService (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, intent, 1);

		public void Send ()
		{
			switch (kind) {
			case 0: context.StartActivity (new Intent (intent).AddFlags (ActivityFlags.NewTask)); break;
			case 1: context.StartService (intent); break;
			default: context.SendBroadcast (intent); break;
			}
		}

		/// <summary>
		/// Does nothing in this stub, while Android cancels the pending intent so later sends fail.
		/// </summary>
		public void Cancel () { }
		public string CreatorPackage => Platform.PackageName;
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	public enum AlarmType
	{
		RtcWakeup = 0,
		Rtc = 1,
		ElapsedRealtimeWakeup = 2,
		ElapsedRealtime = 3,
	}

	/// <summary>Alarms while the process runs: the pending intent is sent at the time on the main looper.</summary>
	[Register ("android/app/AlarmManager", DoNotGenerateAcw = true)]
	public class AlarmManager : Java.Lang.Object
	{
		internal static readonly AlarmManager Instance = new AlarmManager ();
		readonly Handler handler = new Handler (Looper.MainLooper);
		AlarmManager () { }

		public const long IntervalDay = 86400000L;
		public const long IntervalHour = 3600000L;
		public const long IntervalFifteenMinutes = 900000L;

		long Delay (AlarmType type, long triggerAtMillis)
			=> type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () : triggerAtMillis - SystemClock.ElapsedRealtime ();

		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			// Cancel matches the PendingIntent object used as the handler token. Android matches
			// alarms by an equal intent, so a fresh GetBroadcast call with the same intent would
			// not cancel an earlier alarm here.
			Cancel (operation);
			// A trigger time in the past gives a negative delay, clamped to 0. For example, an RTC
			// alarm set 5000 ms ago runs on the next pass of the main looper.
			handler.PostDelayed (operation.Send, operation, Math.Max (0, Delay (type, triggerAtMillis)));
		}

		public void SetExact (AlarmType type, long triggerAtMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);
		public void SetExactAndAllowWhileIdle (AlarmType type, long triggerAtMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);
		public void SetAndAllowWhileIdle (AlarmType type, long triggerAtMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);
		/// <summary>
		/// The interval is ignored and the alarm fires only once, while Android repeats it every
		/// intervalMillis until it is cancelled.
		/// </summary>
		public void SetRepeating (AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);
		public void SetInexactRepeating (AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);
		public void Cancel (PendingIntent operation) => handler.RemoveCallbacksAndMessages (operation);
		/// <summary>
		/// Always true here, while Android returns false on newer versions when exact alarms are
		/// not permitted for the app.
		/// </summary>
		public bool CanScheduleExactAlarms () => true;
	}

	[Register ("android/app/KeyguardManager", DoNotGenerateAcw = true)]
	public class KeyguardManager : Java.Lang.Object
	{
		internal KeyguardManager () { }
		/// <summary>
		/// Reports an unlocked screen in this stub, while Android reports the real keyguard state.
		/// </summary>
		public bool InKeyguardRestrictedInputMode () => false;
		public bool IsKeyguardLocked => false;
		public bool IsKeyguardSecure => false;
		public bool IsDeviceLocked => false;
	}

	/// <summary>Memory figures of this process and machine.</summary>
	[Register ("android/app/ActivityManager", DoNotGenerateAcw = true)]
	public class ActivityManager : Java.Lang.Object
	{
		internal ActivityManager () { }

		public void GetMemoryInfo (MemoryInfo outInfo)
		{
			var gc = GC.GetGCMemoryInfo ();
			outInfo.TotalMem = gc.TotalAvailableMemoryBytes;
			// The figures come from the .NET GC, not from the device. For example, a total of 8 GB
			// with a 6 GB load gives AvailMem of 2 GB and a Threshold of 0.8 GB, so LowMemory is
			// false.
			outInfo.AvailMem = Math.Max (0, gc.TotalAvailableMemoryBytes - gc.MemoryLoadBytes);
			outInfo.Threshold = gc.TotalAvailableMemoryBytes / 10;
			outInfo.LowMemory = outInfo.AvailMem < outInfo.Threshold;
		}

		/// <summary>
		/// A fixed 256 in this stub, whereas Android reports the per-app heap limit of the device
		/// in megabytes. LargeMemoryClass below is likewise a fixed 512.
		/// </summary>
		public int MemoryClass => 256;
		public int LargeMemoryClass => 512;
		public bool IsLowRamDevice => false;
		/// <summary>
		/// Lists only this process, always marked Foreground. Android lists every process of the
		/// app with its current importance.
		/// </summary>
		public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo> { new RunningAppProcessInfo { ProcessName = Platform.PackageName, Pid = System.Environment.ProcessId } };

		[Register ("android/app/ActivityManager$MemoryInfo", DoNotGenerateAcw = true)]
		public class MemoryInfo : Java.Lang.Object
		{
			public MemoryInfo () { }
			public long AvailMem { get; set; }
			public long TotalMem { get; set; }
			public long Threshold { get; set; }
			public bool LowMemory { get; set; }
		}

		[Register ("android/app/ActivityManager$RunningAppProcessInfo", DoNotGenerateAcw = true)]
		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public string ProcessName { get; set; }
			public int Pid { get; set; }
			public Importance Importance { get; set; } = Importance.Foreground;
		}
	}

	public enum Importance
	{
		Foreground = 100,
		Visible = 200,
		Service = 300,
		Cached = 400,
		Gone = 1000,
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool AllowEmbedded { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool Enabled { get; set; }
		public bool ExcludeFromRecents { get; set; }
		public bool Exported { get; set; }
		public bool FinishOnTaskLaunch { get; set; }
		public bool HardwareAccelerated { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
		public string Name { get; set; }
		public bool NoHistory { get; set; }
		public string ParentActivity { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
		public bool ResizeableActivity { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
		public string TaskAffinity { get; set; }
		public string Theme { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public bool StateNotNeeded { get; set; }
		public string RoundIcon { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool AllowBackup { get; set; }
		public bool Debuggable { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public bool LargeHeap { get; set; }
		public string Name { get; set; }
		public string Theme { get; set; }
		public bool HardwareAccelerated { get; set; }
		public bool SupportsRtl { get; set; }
		public bool UsesCleartextTraffic { get; set; }
		public string NetworkSecurityConfig { get; set; }
		public string RoundIcon { get; set; }
		public bool RequestLegacyExternalStorage { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
		public bool IsolatedProcess { get; set; }
		public ForegroundService ForegroundServiceType { get; set; }
	}

	[Flags]
	public enum ForegroundService
	{
		TypeNone = 0,
		TypeDataSync = 1,
		TypeLocation = 8,
		TypeConnectedDevice = 16,
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions) { Actions = actions; }
		public string [] Actions { get; }
		public string [] Categories { get; set; }
		public string DataHost { get; set; }
		public string DataMimeType { get; set; }
		public string DataPath { get; set; }
		public string DataPathPattern { get; set; }
		public string DataPathPrefix { get; set; }
		public string DataScheme { get; set; }
		public string [] DataSchemes { get; set; }
		public string [] DataMimeTypes { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public int Priority { get; set; }
		public bool AutoVerify { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute (string name) { Name = name; }
		public string Name { get; }
		public string Resource { get; set; }
		public string Value { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesPermissionAttribute : Attribute
	{
		public UsesPermissionAttribute () { }
		public UsesPermissionAttribute (string name) { Name = name; }
		public string Name { get; set; }
		public int MaxSdkVersion { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesFeatureAttribute : Attribute
	{
		public UsesFeatureAttribute () { }
		public UsesFeatureAttribute (string name) { Name = name; }
		public string Name { get; set; }
		public bool Required { get; set; }
	}
}

namespace Android.App.Assist
{
	[Register ("android/app/assist/AssistContent", DoNotGenerateAcw = true)]
	public class AssistContent : Java.Lang.Object
	{
		public Android.Net.Uri WebUri { get; set; }
		public Android.Content.Intent Intent { get; set; }
	}
}
