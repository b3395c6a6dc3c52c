// Stand-in for Android.Views of Mono.Android: View (id, visibility, enabled, tag, layout params, listeners and their
// C# events, touch dispatch that ends in PerformClick, attach/detach, a plain measure/layout pass so sizes and
// positions are known; nothing is drawn), ViewGroup (children, FindViewById search), LayoutInflater (builds view trees
// from the app's Resources/layout/*.xml), Window, WindowManager/Display, ViewTreeObserver, MotionEvent/KeyEvent,
// gesture detectors, menus, DragEvent, ActionMode, SurfaceView.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Views
{
	/// <summary>
	/// Imitates Android's view layer without drawing. Layouts are inflated into View trees by
	/// reflection, and a Window holds them under a decor FrameLayout. On attach, the window posts
	/// one pass to the main looper. That pass attaches the tree, measures it with Exactly specs at
	/// the window or screen size, lays it out and runs the observer's global-layout listeners.
	/// Later RequestLayout calls post at most one further pass while one is pending. A detached
	/// view keeps observer listeners in its own observer, which merges into the window's on attach.
	/// Focus lives in the window, which tells the old view and then the new one, and input reaches
	/// listeners through each view's Dispatch methods.
	/// </summary>
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		AxisSpecified = 1,
		AxisPullBefore = 2,
		AxisPullAfter = 4,
		AxisClip = 8,
		AxisXShift = 0,
		AxisYShift = 4,
		Top = 48,
		Bottom = 80,
		Left = 3,
		Right = 5,
		Start = 8388611,
		End = 8388613,
		CenterVertical = 16,
		FillVertical = 112,
		CenterHorizontal = 1,
		FillHorizontal = 7,
		Center = 17,
		Fill = 119,
		ClipVertical = 128,
		ClipHorizontal = 8,
		RelativeLayoutDirection = 8388608,
		HorizontalGravityMask = 7,
		VerticalGravityMask = 112,
		DisplayClipVertical = 268435456,
		DisplayClipHorizontal = 16777216,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		HoverMove = 7,
		Scroll = 8,
		HoverEnter = 9,
		HoverExit = 10,
		ButtonPress = 11,
		ButtonRelease = 12,
		Mask = 255,
		PointerIndexMask = 65280,
		PointerIndexShift = 8,
		Pointer1Down = 5,
		Pointer2Down = 261,
		Pointer1Up = 6,
		Pointer2Up = 262,
	}

	[Flags]
	public enum SoftInput
	{
		StateUnspecified = 0,
		StateUnchanged = 1,
		StateHidden = 2,
		StateAlwaysHidden = 3,
		StateVisible = 4,
		StateAlwaysVisible = 5,
		MaskState = 15,
		AdjustUnspecified = 0,
		AdjustResize = 16,
		AdjustPan = 32,
		AdjustNothing = 48,
		MaskAdjust = 240,
		IsForwardNavigation = 256,
	}

	[Flags]
	public enum WindowManagerFlags
	{
		AllowLockWhileScreenOn = 1,
		DimBehind = 2,
		BlurBehind = 4,
		NotFocusable = 8,
		NotTouchable = 16,
		NotTouchModal = 32,
		TouchableWhenWaking = 64,
		KeepScreenOn = 128,
		LayoutInScreen = 256,
		LayoutNoLimits = 512,
		Fullscreen = 1024,
		ForceNotFullscreen = 2048,
		Dither = 4096,
		Secure = 8192,
		ScaleD = 16384,
		IgnoreCheekPresses = 32768,
		LayoutInsetDecor = 65536,
		AltFocusableIm = 131072,
		WatchOutsideTouch = 262144,
		ShowWhenLocked = 524288,
		ShowWallpaper = 1048576,
		TurnScreenOn = 2097152,
		DismissKeyguard = 4194304,
		SplitTouch = 8388608,
		HardwareAccelerated = 16777216,
		LayoutInOverscan = 33554432,
		TranslucentStatus = 67108864,
		TranslucentNavigation = 134217728,
		LocalFocusMode = 268435456,
		DrawsSystemBarBackgrounds = int.MinValue,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
		ActionBar = 8,
		ActionBarOverlay = 9,
	}

	public enum SurfaceOrientation
	{
		Rotation0 = 0,
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3,
	}

	public enum DragAction
	{
		Started = 1,
		Location = 2,
		Drop = 3,
		Ended = 4,
		Entered = 5,
		Exited = 6,
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1073741824,
		AtMost = int.MinValue,
	}

	[Flags]
	public enum DragFlags
	{
		Global = 256,
		GlobalUriRead = 1,
		GlobalUriWrite = 2,
		GlobalPersistableUriPermission = 64,
		GlobalPrefixUriPermission = 128,
		Opaque = 512,
	}

	public enum LayerType
	{
		None = 0,
		Software = 1,
		Hardware = 2,
	}

	public enum ImportantForAccessibility
	{
		Auto = 0,
		Yes = 1,
		No = 2,
		NoHideDescendants = 4,
	}

	public enum SystemUiFlags
	{
		Visible = 0,
		LowProfile = 1,
		HideNavigation = 2,
		Fullscreen = 4,
		LayoutStable = 256,
		LayoutHideNavigation = 512,
		LayoutFullscreen = 1024,
		Immersive = 2048,
		ImmersiveSticky = 4096,
	}

	public enum Keycode
	{
		Unknown = 0,
		Back = 4,
		Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16,
		DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23,
		VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27,
		Comma = 55, Period = 56, Tab = 61, Space = 62, Enter = 66, Del = 67, Minus = 69, Menu = 82, Search = 84,
		Escape = 111,
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
		Multiple = 2,
	}

	[Flags]
	public enum MetaKeyStates
	{
		None = 0,
		ShiftOn = 1,
		AltOn = 2,
	}

	[Register ("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper () : base (null) { }
		public ContextThemeWrapper (Context @base, int themeResId) : base (@base) { ThemeResId = themeResId; }
		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public int ThemeResId { get; private set; }
		public virtual void SetTheme (int resid) => ThemeResId = resid;
	}

	/// <summary>Stand-in view: state and events, no drawing.</summary>
	[Register ("android/view/View", DoNotGenerateAcw = true)]
	public partial class View : Java.Lang.Object, Drawable.ICallback, KeyEvent.ICallback
	{
		public interface IOnClickListener : IJavaObject
		{
			void OnClick (View v);
		}

		public interface IOnLongClickListener : IJavaObject
		{
			bool OnLongClick (View v);
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch (View v, MotionEvent e);
		}

		public interface IOnDragListener : IJavaObject
		{
			bool OnDrag (View v, DragEvent e);
		}

		public interface IOnFocusChangeListener : IJavaObject
		{
			void OnFocusChange (View v, bool hasFocus);
		}

		public interface IOnKeyListener : IJavaObject
		{
			bool OnKey (View v, Keycode keyCode, KeyEvent e);
		}

		public interface IOnLayoutChangeListener : IJavaObject
		{
			void OnLayoutChange (View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
		}

		public interface IOnAttachStateChangeListener : IJavaObject
		{
			void OnViewAttachedToWindow (View attachedView);
			void OnViewDetachedFromWindow (View detachedView);
		}

		public interface IOnCreateContextMenuListener : IJavaObject
		{
			void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo);
		}

		public interface IOnScrollChangeListener : IJavaObject
		{
			void OnScrollChange (View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
		}

		public const int NoId = -1;
		static int nextGeneratedId;

		/// <summary>A fresh id for a view made in code (small numbers, never clashing with the app's 0x7f.. ids).</summary>
		public static int GenerateViewId () => System.Threading.Interlocked.Increment (ref nextGeneratedId);
		public const int Visible = 0, Invisible = 4, Gone = 8;
		public const int ScrollbarsInsideOverlay = 0;
		public const int DragFlagGlobal = 256;

		readonly Context context;
		internal IViewParent parent;
		internal Window window;
		ViewStates visibility = ViewStates.Visible;
		bool enabled = true, clickable, longClickable, focusable, focused, selected, activated, pressed;
		ViewGroup.LayoutParams layoutParams;
		ViewTreeObserver floatingObserver;
		Drawable background;
		int left, top, right, bottom, measuredWidth, measuredHeight;
		IOnClickListener clickListener;
		IOnLongClickListener longClickListener;
		IOnTouchListener touchListener;
		IOnDragListener dragListener;
		IOnFocusChangeListener focusListener;
		IOnKeyListener keyListener;
		readonly List<IOnLayoutChangeListener> layoutListeners = new List<IOnLayoutChangeListener> ();
		readonly List<IOnAttachStateChangeListener> attachListeners = new List<IOnAttachStateChangeListener> ();
		readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object> ();

		public View (Context context)
		{
			this.context = context;
		}

		public View (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }

		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }

		public View (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
		{
			this.context = context;
			if (attrs is XmlAttributeSet x)
				ReadViewAttributes (x);
		}

		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		void ReadViewAttributes (XmlAttributeSet x)
		{
			if (x.IdValue != 0)
				Id = x.IdValue;
			switch (x.Get ("visibility", true)) {
			case "gone": visibility = ViewStates.Gone; break;
			case "invisible": visibility = ViewStates.Invisible; break;
			}
			if (x.Get ("enabled", true) == "false")
				enabled = false;
			if (x.Get ("clickable", true) == "true")
				clickable = true;
			if (x.Get ("focusable", true) == "true")
				focusable = true;
			if (x.Get ("selected", true) == "true")
				selected = true;
			var tag = x.GetResolved ("tag", true);
			if (tag != null)
				Tag = tag;
			var cd = x.GetResolved ("contentDescription", true);
			if (cd != null)
				ContentDescription = cd;
			var bg = x.Get ("background", true);
			if (bg != null)
				background = XmlAttributeSet.Drawable (bg);
			var m = Resources.DisplayMetrics;
			var pad = x.Get ("padding", true);
			int p = pad == null ? 0 : (int) AppResources.Dimension (pad, m);
			PaddingLeft = Dim (x, "paddingLeft", Dim (x, "paddingStart", Dim (x, "paddingHorizontal", p)));
			PaddingRight = Dim (x, "paddingRight", Dim (x, "paddingEnd", Dim (x, "paddingHorizontal", p)));
			PaddingTop = Dim (x, "paddingTop", Dim (x, "paddingVertical", p));
			PaddingBottom = Dim (x, "paddingBottom", Dim (x, "paddingVertical", p));
			var minH = x.Get ("minHeight", true);
			if (minH != null)
				MinimumHeight = (int) AppResources.Dimension (minH, m);
			var minW = x.Get ("minWidth", true);
			if (minW != null)
				MinimumWidth = (int) AppResources.Dimension (minW, m);
		}

		int Dim (XmlAttributeSet x, string name, int def)
		{
			var v = x.Get (name, true);
			return v == null ? def : (int) AppResources.Dimension (v, Resources.DisplayMetrics);
		}

		// ---- state ----

		public Context Context => context;
		public virtual Resources Resources => context?.Resources ?? Resources.System;
		public virtual int Id { get; set; } = NoId;
		public virtual Java.Lang.Object Tag { get; set; }
		public Java.Lang.Object GetTag (int key) => keyedTags.TryGetValue (key, out var v) ? v : null;
		public void SetTag (int key, Java.Lang.Object tag) => keyedTags [key] = tag;
		public virtual string ContentDescription { get; set; }
		public Java.Lang.ICharSequence ContentDescriptionFormatted { get => ContentDescription == null ? null : new Java.Lang.String (ContentDescription); set => ContentDescription = value?.ToString (); }

		public virtual ViewStates Visibility {
			get => visibility;
			set {
				if (visibility == value)
					return;
				bool layout = visibility == ViewStates.Gone || value == ViewStates.Gone;
				visibility = value;
				OnVisibilityChanged (this, value);
				if (layout)
					RequestLayout ();
			}
		}

		public virtual bool Enabled {
			get => enabled;
			set { if (enabled != value) { enabled = value; RefreshDrawableState (); } }
		}

		public virtual bool Clickable { get => clickable; set => clickable = value; }
		public virtual bool LongClickable { get => longClickable; set => longClickable = value; }
		public virtual bool Focusable { get => focusable; set => focusable = value; }
		public virtual bool FocusableInTouchMode { get; set; }
		public virtual bool Selected { get => selected; set { if (selected != value) { selected = value; RefreshDrawableState (); } } }
		public virtual bool Activated { get => activated; set { activated = value; RefreshDrawableState (); } }
		public virtual bool Pressed { get => pressed; set { pressed = value; RefreshDrawableState (); } }
		public virtual bool IsFocused => focused;
		public virtual bool HasFocus => focused;
		/// <summary>
		/// Always true here, whatever input came last; Android reports the device's current touch
		/// mode, which it leaves after key or trackball navigation.
		/// </summary>
		public virtual bool IsInTouchMode => true;
		public virtual bool IsShown {
			get {
				for (View v = this; v != null; v = v.parent as View)
					if (v.visibility != ViewStates.Visible || (v.parent is ViewGroup g && !g.IsChildShown (v)))
						return false;
				return IsAttachedToWindow;
			}
		}
		public bool IsAttachedToWindow => window != null;
		public virtual bool IsLaidOut => right > left || bottom > top;
		public virtual bool HapticFeedbackEnabled { get; set; } = true;
		public virtual bool SoundEffectsEnabled { get; set; } = true;
		public virtual bool DrawingCacheEnabled { get; set; }
		public virtual bool WillNotDraw { get; set; }
		public virtual bool KeepScreenOn { get; set; }
		public virtual bool DuplicateParentStateEnabled { get; set; }
		public virtual bool ClipToOutline { get; set; }
		public virtual float Alpha { get; set; } = 1f;
		public virtual float Elevation { get; set; }
		public virtual float TranslationX { get; set; }
		public virtual float TranslationY { get; set; }
		public virtual float TranslationZ { get; set; }
		public virtual float Rotation { get; set; }
		public virtual float RotationX { get; set; }
		public virtual float RotationY { get; set; }
		public virtual float ScaleX { get; set; } = 1f;
		public virtual float ScaleY { get; set; } = 1f;
		public virtual float PivotX { get; set; }
		public virtual float PivotY { get; set; }
		public virtual float GetX () => left + TranslationX;
		public virtual float GetY () => top + TranslationY;
		public virtual void SetX (float x) => TranslationX = x - left;
		public virtual void SetY (float y) => TranslationY = y - top;
		public virtual int ScrollX { get; set; }
		public virtual int ScrollY { get; set; }
		public virtual int MinimumHeight { get; set; }
		public virtual int MinimumWidth { get; set; }
		public virtual LayerType LayerType { get; private set; }
		public virtual void SetLayerType (LayerType layerType, Paint paint) => LayerType = layerType;
		public virtual ImportantForAccessibility ImportantForAccessibility { get; set; }
		public virtual int SystemUiVisibility { get; set; }
		public virtual SystemUiFlags SystemUiFlags { get; set; }
		public virtual int TextAlignment { get; set; }
		public virtual int LayoutDirection { get; set; }
		public virtual IBinder WindowToken => window?.Token;
		public virtual IBinder ApplicationWindowToken => window?.Token;
		public virtual int [] GetDrawableState () => new [] { enabled ? 16842910 : 0, selected ? 16842913 : 0, pressed ? 16842919 : 0 };
		public virtual void RefreshDrawableState () => DrawableStateChanged ();
		protected virtual void DrawableStateChanged () { }
		/// <summary>
		/// A fresh main-looper handler on each read, even for a detached view; Android's
		/// View.getHandler returns the attached window's handler, and null while the view is
		/// detached.
		/// </summary>
		public Handler Handler => new Handler (Looper.MainLooper);

		public virtual ViewGroup.LayoutParams LayoutParameters {
			get => layoutParams;
			set {
				layoutParams = value;
				RequestLayout ();
			}
		}

		public virtual IViewParent Parent => parent;
		public View RootView {
			get {
				View v = this;
				while (v.parent is View p)
					v = p;
				return v;
			}
		}

		public virtual Drawable Background { get => background; set { background = value; Invalidate (); } }
		public void SetBackgroundDrawable (Drawable d) => Background = d;
		public virtual void SetBackgroundResource (int resid) => Background = resid == 0 ? null : AppResources.Drawable (resid);
		public virtual void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		public virtual ColorStateList BackgroundTintList { get; set; }
		public virtual PorterDuff.Mode BackgroundTintMode { get; set; }
		public virtual Drawable Foreground { get; set; }

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int PaddingStart => PaddingLeft;
		public int PaddingEnd => PaddingRight;
		public virtual void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; RequestLayout (); }
		public virtual void SetPaddingRelative (int start, int top, int end, int bottom) => SetPadding (start, top, end, bottom);

		public int Left => left;
		public int Top => top;
		public int Right => right;
		public int Bottom => bottom;
		public int Width => right - left;
		public int Height => bottom - top;
		public int MeasuredWidth => measuredWidth;
		public int MeasuredHeight => measuredHeight;
		public int MeasuredWidthAndState => measuredWidth;
		public int MeasuredHeightAndState => measuredHeight;

		public virtual ViewTreeObserver ViewTreeObserver => window?.Observer ?? (floatingObserver ??= new ViewTreeObserver ());

		// ---- listeners and C# events (an event and its Set...Listener share the one listener slot, as in Xamarin) ----

		sealed class ClickImplementor : Java.Lang.Object, IOnClickListener
		{
			public EventHandler Handler;
			readonly View sender;
			public ClickImplementor (View sender) { this.sender = sender; }
			public void OnClick (View v) => Handler?.Invoke (sender, EventArgs.Empty);
		}

		public virtual void SetOnClickListener (IOnClickListener l)
		{
			if (l != null && !clickable)
				clickable = true;
			clickListener = l;
		}

		public event EventHandler Click {
			add {
				if (!(clickListener is ClickImplementor impl))
					SetOnClickListener (impl = new ClickImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (clickListener is ClickImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						clickListener = null;
				}
			}
		}

		public bool HasOnClickListeners => clickListener != null;

		sealed class LongClickImplementor : Java.Lang.Object, IOnLongClickListener
		{
			public EventHandler<LongClickEventArgs> Handler;
			readonly View sender;
			public LongClickImplementor (View sender) { this.sender = sender; }
			public bool OnLongClick (View v)
			{
				var args = new LongClickEventArgs (true);
				Handler?.Invoke (sender, args);
				return args.Handled;
			}
		}

		public virtual void SetOnLongClickListener (IOnLongClickListener l)
		{
			if (l != null)
				longClickable = true;
			longClickListener = l;
		}

		public event EventHandler<LongClickEventArgs> LongClick {
			add {
				if (!(longClickListener is LongClickImplementor impl))
					SetOnLongClickListener (impl = new LongClickImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (longClickListener is LongClickImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						longClickListener = null;
				}
			}
		}

		sealed class TouchImplementor : Java.Lang.Object, IOnTouchListener
		{
			public EventHandler<TouchEventArgs> Handler;
			readonly View sender;
			public TouchImplementor (View sender) { this.sender = sender; }
			public bool OnTouch (View v, MotionEvent e)
			{
				var args = new TouchEventArgs (true, e);
				Handler?.Invoke (sender, args);
				return args.Handled;
			}
		}

		public virtual void SetOnTouchListener (IOnTouchListener l) => touchListener = l;

		public event EventHandler<TouchEventArgs> Touch {
			add {
				if (!(touchListener is TouchImplementor impl))
					SetOnTouchListener (impl = new TouchImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (touchListener is TouchImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						touchListener = null;
				}
			}
		}

		sealed class DragImplementor : Java.Lang.Object, IOnDragListener
		{
			public EventHandler<DragEventArgs> Handler;
			readonly View sender;
			public DragImplementor (View sender) { this.sender = sender; }
			public bool OnDrag (View v, DragEvent e)
			{
				var args = new DragEventArgs (true, e);
				Handler?.Invoke (sender, args);
				return args.Handled;
			}
		}

		public virtual void SetOnDragListener (IOnDragListener l) => dragListener = l;

		public event EventHandler<DragEventArgs> Drag {
			add {
				if (!(dragListener is DragImplementor impl))
					SetOnDragListener (impl = new DragImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (dragListener is DragImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						dragListener = null;
				}
			}
		}

		sealed class FocusImplementor : Java.Lang.Object, IOnFocusChangeListener
		{
			public EventHandler<FocusChangeEventArgs> Handler;
			readonly View sender;
			public FocusImplementor (View sender) { this.sender = sender; }
			public void OnFocusChange (View v, bool hasFocus) => Handler?.Invoke (sender, new FocusChangeEventArgs (hasFocus));
		}

		public virtual void SetOnFocusChangeListener (IOnFocusChangeListener l) => focusListener = l;
		public IOnFocusChangeListener OnFocusChangeListener { get => focusListener; set => focusListener = value; }

		public event EventHandler<FocusChangeEventArgs> FocusChange {
			add {
				if (!(focusListener is FocusImplementor impl))
					SetOnFocusChangeListener (impl = new FocusImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (focusListener is FocusImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						focusListener = null;
				}
			}
		}

		sealed class KeyImplementor : Java.Lang.Object, IOnKeyListener
		{
			public EventHandler<KeyEventArgs> Handler;
			readonly View sender;
			public KeyImplementor (View sender) { this.sender = sender; }
			public bool OnKey (View v, Keycode keyCode, KeyEvent e)
			{
				var args = new KeyEventArgs (true, keyCode, e);
				Handler?.Invoke (sender, args);
				return args.Handled;
			}
		}

		public virtual void SetOnKeyListener (IOnKeyListener l) => keyListener = l;

		public event EventHandler<KeyEventArgs> KeyPress {
			add {
				if (!(keyListener is KeyImplementor impl))
					SetOnKeyListener (impl = new KeyImplementor (this));
				impl.Handler += value;
			}
			remove {
				if (keyListener is KeyImplementor impl) {
					impl.Handler -= value;
					if (impl.Handler == null)
						keyListener = null;
				}
			}
		}

		public void AddOnLayoutChangeListener (IOnLayoutChangeListener l) => layoutListeners.Add (l);
		public void RemoveOnLayoutChangeListener (IOnLayoutChangeListener l) => layoutListeners.Remove (l);
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;
		public void AddOnAttachStateChangeListener (IOnAttachStateChangeListener l) => attachListeners.Add (l);
		public void RemoveOnAttachStateChangeListener (IOnAttachStateChangeListener l) => attachListeners.Remove (l);
		public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;
		public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;
		public event EventHandler<ScrollChangeEventArgs> ScrollChange;
		/// <summary>
		/// The listener is dropped and ScrollChange is never raised; Android calls this listener
		/// whenever the scroll position changes.
		/// </summary>
		public void SetOnScrollChangeListener (IOnScrollChangeListener l) { }
		/// <summary>
		/// The listener is dropped and ShowContextMenu answers false; Android keeps the listener
		/// and calls it to fill the context menu, for example after an unhandled long click.
		/// </summary>
		public void SetOnCreateContextMenuListener (IOnCreateContextMenuListener l) { }
		public event EventHandler<CreateContextMenuEventArgs> ContextMenuCreated;

		// ---- actions ----

		/// <summary>Calls the click listener (with the click sound and accessibility steps of Android left out).</summary>
		public virtual bool PerformClick ()
		{
			var l = clickListener;
			if (l == null)
				return false;
			l.OnClick (this);
			return true;
		}

		public virtual bool CallOnClick () => PerformClick ();

		public virtual bool PerformLongClick ()
		{
			var l = longClickListener;
			return l != null && l.OnLongClick (this);
		}

		/// <summary>A touch: the touch listener first (when enabled), else OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			if (touchListener != null && enabled && touchListener.OnTouch (this, e))
				return true;
			return OnTouchEvent (e);
		}

		/// <summary>Clickable views are pressed on Down and clicked on Up; a disabled clickable view eats the touch.</summary>
		public virtual bool OnTouchEvent (MotionEvent e)
		{
			// No long press comes from a held touch here, and Move is ignored, so a finger that
			// slides off still clicks on Up; Android calls PerformLongClick after the long-press
			// timeout and drops the pressed state when the finger leaves the view.
			bool isClickable = clickable || longClickable;
			if (!enabled)
				return isClickable;
			if (!isClickable)
				return false;
			switch (e.Action & MotionEventActions.Mask) {
			case MotionEventActions.Down:
				Pressed = true;
				break;
			case MotionEventActions.Up:
				if (pressed) {
					Pressed = false;
					PerformClick ();
				}
				break;
			case MotionEventActions.Cancel:
				Pressed = false;
				break;
			}
			return true;
		}

		public virtual bool DispatchDragEvent (DragEvent e)
		{
			if (dragListener != null && enabled && dragListener.OnDrag (this, e))
				return true;
			return OnDragEvent (e);
		}

		public virtual bool OnDragEvent (DragEvent e) => false;

		public virtual bool DispatchKeyEvent (KeyEvent e)
		{
			if (keyListener != null && enabled && keyListener.OnKey (this, e.KeyCode, e))
				return true;
			return e.Action == KeyEventActions.Down ? OnKeyDown (e.KeyCode, e) : OnKeyUp (e.KeyCode, e);
		}

		public virtual bool OnKeyDown (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnKeyUp (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnKeyLongPress (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnKeyMultiple (Keycode keyCode, int count, KeyEvent e) => false;
		public virtual bool OnKeyPreIme (Keycode keyCode, KeyEvent e) => false;
		public virtual bool OnGenericMotionEvent (MotionEvent e) => false;

		public bool StartDrag (ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags) => StartDragAndDrop (data, shadowBuilder, myLocalState, flags);

		/// <summary>Starts a drag: every view of the window hears Started; the host may then drop on a view (DragEvent).</summary>
		public bool StartDragAndDrop (ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
		{
			if (window == null)
				return false;
			DragEvent.Current = new DragEvent (DragAction.Started, 0, 0, data, myLocalState);
			foreach (var v in window.DecorView.Descendants ())
				v.DispatchDragEvent (DragEvent.Current);
			return true;
		}

		public virtual bool RequestFocus ()
		{
			// Focusable alone is enough here even though IsInTouchMode is always true, and any
			// EditText passes; Android in touch mode also needs FocusableInTouchMode.
			if (!Focusable && !FocusableInTouchMode && !(this is Android.Widget.EditText))
				return false;
			if (window != null)
				window.SetFocus (this);
			else
				SetFocused (true);
			return true;
		}

		public bool RequestFocus (FocusSearchDirection direction) => RequestFocus ();

		public virtual void ClearFocus ()
		{
			if (window?.CurrentFocus == this)
				window.SetFocus (null);
			else
				SetFocused (false);
		}

		internal void SetFocused (bool f)
		{
			if (focused == f)
				return;
			focused = f;
			OnFocusChanged (f, FocusSearchDirection.Forward, null);
			focusListener?.OnFocusChange (this, f);
		}

		protected virtual void OnFocusChanged (bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }

		public virtual void Invalidate () { }
		public void Invalidate (Rect dirty) { }
		public void Invalidate (int l, int t, int r, int b) { }
		public virtual void PostInvalidate () { }
		public void PostInvalidateDelayed (long delayMilliseconds) { }
		public void PostInvalidateOnAnimation () { }
		public virtual void ForceLayout () { }
		/// <summary>
		/// One flag for the whole window, and ForceLayout does nothing: every attached view reads
		/// true while a pass is posted, and a detached view reads false; Android keeps this flag
		/// per view, set by requestLayout or forceLayout.
		/// </summary>
		public virtual bool IsLayoutRequested => window?.LayoutRequested ?? false;

		public virtual void RequestLayout () => window?.RequestLayout ();

		/// <summary>
		/// Posted to the main looper at once, attached or not; Android holds posts from a detached
		/// view and runs them only after the view is attached.
		/// </summary>
		public bool Post (Action action) { new Handler (Looper.MainLooper).Post (action); return true; }
		public bool Post (Java.Lang.IRunnable action) { new Handler (Looper.MainLooper).Post (action); return true; }
		public bool PostDelayed (Action action, long delayMillis) { new Handler (Looper.MainLooper).PostDelayed (action, delayMillis); return true; }
		public bool PostDelayed (Java.Lang.IRunnable action, long delayMillis) { new Handler (Looper.MainLooper).PostDelayed (action, delayMillis); return true; }
		public void PostOnAnimation (Action action) => Post (action);
		public bool RemoveCallbacks (Java.Lang.IRunnable action) { new Handler (Looper.MainLooper).RemoveCallbacks (action); return true; }
		public bool RemoveCallbacks (Action action) { new Handler (Looper.MainLooper).RemoveCallbacks (action); return true; }

		public virtual void BringToFront () => (parent as ViewGroup)?.BringChildToFront (this);
		public virtual bool PerformHapticFeedback (FeedbackConstants feedbackConstant) => true;
		public virtual void PlaySoundEffect (SoundEffects soundConstant) { }
		public virtual void SetOnSystemUiVisibilityChangeListener (IOnSystemUiVisibilityChangeListener l) { }
		public virtual ViewPropertyAnimator Animate () => new ViewPropertyAnimator (this);
		public virtual void ClearAnimation () { }
		public virtual void StartAnimation (Android.Views.Animations.Animation animation) { }
		public virtual void SetWillNotDraw (bool willNotDraw) => WillNotDraw = willNotDraw;
		public virtual void SetClipToOutline (bool clip) => ClipToOutline = clip;
		public virtual void AnnounceForAccessibility (string text) { }
		public virtual void SendAccessibilityEvent (int eventType) { }
		public virtual void JumpDrawablesToCurrentState () { }
		public virtual View FocusSearch (FocusSearchDirection direction) => null;
		public virtual bool ShowContextMenu () => false;
		public virtual void SetFadingEdgeLength (int length) { }
		public virtual bool VerticalScrollBarEnabled { get; set; } = true;
		public virtual bool HorizontalScrollBarEnabled { get; set; } = true;
		/// <summary>
		/// Only the two values change, with no OnScrollChanged or observer dispatch, and both
		/// CanScroll methods answer false; Android's scrollTo calls onScrollChanged and notifies
		/// scroll listeners.
		/// </summary>
		public virtual void ScrollTo (int x, int y) { ScrollX = x; ScrollY = y; }
		public virtual void ScrollBy (int x, int y) => ScrollTo (ScrollX + x, ScrollY + y);
		public virtual bool CanScrollVertically (int direction) => false;
		public virtual bool CanScrollHorizontally (int direction) => false;

		// ---- drawing: accepted, nothing is drawn ----

		public virtual void Draw (Canvas canvas) => OnDraw (canvas);
		protected virtual void OnDraw (Canvas canvas) { }
		protected virtual void DispatchDraw (Canvas canvas) { }
		public virtual void BuildDrawingCache () { }
		public virtual void BuildDrawingCache (bool autoScale) { }
		public virtual void DestroyDrawingCache () { }
		/// <summary>
		/// A blank bitmap of the view's size, at least 1 by 1, is made on each read; Android fills
		/// the cache with the view's drawn pixels.
		/// </summary>
		public virtual Bitmap DrawingCache => Bitmap.CreateBitmap (Math.Max (1, Width), Math.Max (1, Height), Bitmap.Config.Argb8888);
		public virtual Bitmap GetDrawingCache (bool autoScale) => DrawingCache;
		public bool VerifyDrawable (Drawable who) => who == background;
		public void InvalidateDrawable (Drawable drawable) { }
		public void ScheduleDrawable (Drawable who, Java.Lang.IRunnable what, long when) { }
		public void UnscheduleDrawable (Drawable who, Java.Lang.IRunnable what) { }

		// ---- finding ----

		public View FindViewById (int id) => id == NoId ? null : FindViewTraversal (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public T RequireViewById<T> (int id) where T : View => FindViewById<T> (id) ?? throw new Java.Lang.IllegalArgumentException ("ID does not reference a View inside this View");
		protected internal virtual View FindViewTraversal (int id) => Id == id ? this : null;
		public View FindViewWithTag (Java.Lang.Object tag) => Descendants ().FirstOrDefault (v => Equals (v.Tag, tag));

		/// <summary>This view and every view under it, depth first.</summary>
		internal IEnumerable<View> Descendants ()
		{
			yield return this;
			if (this is ViewGroup g)
				foreach (var c in g.Children.ToList ())
					foreach (var d in c.Descendants ())
						yield return d;
		}

		/// <summary>
		/// Same as the in-window location; Android adds the window's own offset on screen, which
		/// matters for dialogs and other windows not placed at the origin.
		/// </summary>
		public void GetLocationOnScreen (int [] outLocation) => GetLocationInWindow (outLocation);

		public void GetLocationInWindow (int [] outLocation)
		{
			int x = 0, y = 0;
			for (View v = this; v != null; v = v.parent as View) {
				x += v.left + (int) v.TranslationX - (v != this ? v.ScrollX : 0);
				y += v.top + (int) v.TranslationY - (v != this ? v.ScrollY : 0);
			}
			outLocation [0] = x;
			outLocation [1] = y;
		}

		public bool GetGlobalVisibleRect (Rect r)
		{
			var loc = new int [2];
			GetLocationOnScreen (loc);
			// No ancestor clips the rectangle here, so a view scrolled or pushed partly out of its
			// parent still reports its full size; Android intersects it with each parent's bounds
			// and returns false when nothing is left.
			r.Set (loc [0], loc [1], loc [0] + Width, loc [1] + Height);
			return IsShown && Width > 0 && Height > 0;
		}

		public bool GetLocalVisibleRect (Rect r)
		{
			r.Set (0, 0, Width, Height);
			return IsShown && Width > 0 && Height > 0;
		}

		public void GetHitRect (Rect outRect) => outRect.Set (left, top, right, bottom);
		public void GetDrawingRect (Rect outRect) => outRect.Set (ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);

		// ---- measure and layout (plain: sizes come from the layout params; nothing is drawn) ----

		public static int GetDefaultSize (int size, int measureSpec)
		{
			switch (MeasureSpec.GetMode (measureSpec)) {
			case MeasureSpecMode.AtMost: case MeasureSpecMode.Exactly: return MeasureSpec.GetSize (measureSpec);
			default: return size;
			}
		}

		public static int ResolveSize (int size, int measureSpec)
		{
			switch (MeasureSpec.GetMode (measureSpec)) {
			case MeasureSpecMode.Exactly: return MeasureSpec.GetSize (measureSpec);
			case MeasureSpecMode.AtMost: return Math.Min (size, MeasureSpec.GetSize (measureSpec));
			default: return size;
			}
		}

		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);

		/// <summary>
		/// For AtMost, Android's default onMeasure takes the full spec size, as GetDefaultSize
		/// does; here the view wraps to ContentSize plus padding, capped by the spec. For example,
		/// with content 0, padding 8 and 8 and AtMost 300, this gives 16 where Android gives 300.
		/// </summary>
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			var (w, h) = ContentSize (MeasureSpec.GetSize (widthMeasureSpec));
			SetMeasuredDimension (Pick (w + PaddingLeft + PaddingRight, MinimumWidth, widthMeasureSpec), Pick (h + PaddingTop + PaddingBottom, MinimumHeight, heightMeasureSpec));
		}

		static int Pick (int wanted, int minimum, int spec)
		{
			wanted = Math.Max (wanted, minimum);
			switch (MeasureSpec.GetMode (spec)) {
			case MeasureSpecMode.Exactly: return MeasureSpec.GetSize (spec);
			case MeasureSpecMode.AtMost: return Math.Min (wanted, MeasureSpec.GetSize (spec));
			default: return wanted;
			}
		}

		/// <summary>The size a view wants for its content (wrap_content), without padding.</summary>
		internal virtual (int width, int height) ContentSize (int availableWidth) => (0, 0);

		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight)
		{
			this.measuredWidth = measuredWidth;
			this.measuredHeight = measuredHeight;
		}

		public void Layout (int l, int t, int r, int b)
		{
			int ol = left, ot = top, or = right, ob = bottom;
			bool changed = l != left || t != top || r != right || b != bottom;
			left = l; top = t; right = r; bottom = b;
			if (r - l != or - ol || b - t != ob - ot)
				OnSizeChanged (r - l, b - t, or - ol, ob - ot);
			BeforeOnLayout (r - l, b - t);
			OnLayout (changed, l, t, r, b);
			if (changed) {
				foreach (var ll in layoutListeners.ToList ())
					ll.OnLayoutChange (this, l, t, r, b, ol, ot, or, ob);
				LayoutChange?.Invoke (this, new LayoutChangeEventArgs (l, t, r, b, ol, ot, or, ob));
			}
		}

		public void SetLeftTopRightBottom (int l, int t, int r, int b) => Layout (l, t, r, b);

		internal virtual void BeforeOnLayout (int width, int height) { }
		protected virtual void OnLayout (bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh) { }
		protected virtual void OnVisibilityChanged (View changedView, ViewStates visibility) { }
		protected virtual void OnFinishInflate () { }
		internal void PerformFinishInflate () => OnFinishInflate ();
		protected virtual void OnAttachedToWindow () { }
		protected virtual void OnDetachedFromWindow () { }
		protected virtual void OnConfigurationChanged (Configuration newConfig) { }
		protected virtual void OnScrollChanged (int l, int t, int oldl, int oldt) { }
		public virtual void OnWindowFocusChanged (bool hasWindowFocus) { }
		protected virtual void OnWindowVisibilityChanged (ViewStates visibility) { }
		public virtual IParcelable OnSaveInstanceState () => null;
		public virtual void OnRestoreInstanceState (IParcelable state) { }

		internal virtual void DispatchAttached (Window w)
		{
			if (window == w)
				return;
			window = w;
			if (floatingObserver != null) {
				w.Observer.Merge (floatingObserver);
				floatingObserver = null;
			}
			OnAttachedToWindow ();
			foreach (var l in attachListeners.ToList ())
				l.OnViewAttachedToWindow (this);
			ViewAttachedToWindow?.Invoke (this, new ViewAttachedToWindowEventArgs (this));
		}

		internal virtual void DispatchDetached ()
		{
			if (window == null)
				return;
			if (focused)
				window.SetFocus (null);
			OnDetachedFromWindow ();
			foreach (var l in attachListeners.ToList ())
				l.OnViewDetachedFromWindow (this);
			ViewDetachedFromWindow?.Invoke (this, new ViewDetachedFromWindowEventArgs (this));
			window = null;
		}

		internal virtual void DispatchConfigurationChanged (Configuration c) => OnConfigurationChanged (c);

		public override string ToString ()
		{
			var name = Id != NoId ? AppResources.NameOf (Id) ?? Android.Resource.NameOf (Id) : null;
			return GetType ().Name + "{" + (name != null ? name.Substring (name.IndexOf ('/') + 1) : "") + "}";
		}

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int) mode;
			public static MeasureSpecMode GetMode (int measureSpec) => (MeasureSpecMode) (measureSpec & unchecked ((int) 0xc0000000));
			public static int GetSize (int measureSpec) => measureSpec & 0x3fffffff;
		}

		[Register ("android/view/View$DragShadowBuilder", DoNotGenerateAcw = true)]
		public class DragShadowBuilder : Java.Lang.Object
		{
			readonly View view;
			public DragShadowBuilder () { }
			public DragShadowBuilder (View view) { this.view = view; }
			protected DragShadowBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public View View => view;
			public virtual void OnDrawShadow (Canvas canvas) { }
			public virtual void OnProvideShadowMetrics (Point outShadowSize, Point outShadowTouchPoint) { }
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class DragEventArgs : EventArgs
		{
			public DragEventArgs (bool handled, DragEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public DragEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs (bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}

		public class LayoutChangeEventArgs : EventArgs
		{
			public LayoutChangeEventArgs (int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
			{
				Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom;
			}
			public int Left { get; }
			public int Top { get; }
			public int Right { get; }
			public int Bottom { get; }
			public int OldLeft { get; }
			public int OldTop { get; }
			public int OldRight { get; }
			public int OldBottom { get; }
		}

		public class ViewAttachedToWindowEventArgs : EventArgs
		{
			public ViewAttachedToWindowEventArgs (View attachedView) { AttachedView = attachedView; }
			public View AttachedView { get; }
		}

		public class ViewDetachedFromWindowEventArgs : EventArgs
		{
			public ViewDetachedFromWindowEventArgs (View detachedView) { DetachedView = detachedView; }
			public View DetachedView { get; }
		}

		public class ScrollChangeEventArgs : EventArgs
		{
			public ScrollChangeEventArgs (View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY) { V = v; ScrollX = scrollX; ScrollY = scrollY; OldScrollX = oldScrollX; OldScrollY = oldScrollY; }
			public View V { get; }
			public int ScrollX { get; }
			public int ScrollY { get; }
			public int OldScrollX { get; }
			public int OldScrollY { get; }
		}

		public class CreateContextMenuEventArgs : EventArgs
		{
			public IContextMenu Menu { get; set; }
		}

		public interface IOnSystemUiVisibilityChangeListener : IJavaObject
		{
			void OnSystemUiVisibilityChange (SystemUiFlags visibility);
		}
	}

	public enum FocusSearchDirection
	{
		Backward = 1,
		Forward = 2,
		Left = 17,
		Up = 33,
		Right = 66,
		Down = 130,
	}

	public enum FeedbackConstants
	{
		LongPress = 0,
		VirtualKey = 1,
		KeyboardTap = 3,
		ClockTick = 4,
		ContextClick = 6,
		Confirm = 16,
		Reject = 17,
	}

	public enum SoundEffects
	{
		Click = 0,
	}

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestLayout ();
		void RequestDisallowInterceptTouchEvent (bool disallowIntercept);
	}

	public interface IViewManager : IJavaObject
	{
		void AddView (View view, ViewGroup.LayoutParams @params);
		void RemoveView (View view);
		void UpdateViewLayout (View view, ViewGroup.LayoutParams @params);
	}

	[Register ("android/view/ViewPropertyAnimator", DoNotGenerateAcw = true)]
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		Action end;
		internal ViewPropertyAnimator (View view) { this.view = view; }
		public ViewPropertyAnimator Alpha (float value) { view.Alpha = value; return this; }
		public ViewPropertyAnimator TranslationX (float value) { view.TranslationX = value; return this; }
		public ViewPropertyAnimator TranslationY (float value) { view.TranslationY = value; return this; }
		public ViewPropertyAnimator X (float value) { view.SetX (value); return this; }
		public ViewPropertyAnimator Y (float value) { view.SetY (value); return this; }
		public ViewPropertyAnimator Rotation (float value) { view.Rotation = value; return this; }
		public ViewPropertyAnimator ScaleX (float value) { view.ScaleX = value; return this; }
		public ViewPropertyAnimator ScaleY (float value) { view.ScaleY = value; return this; }
		/// <summary>
		/// Duration, delay and interpolator are ignored, because each property method sets its
		/// value at once rather than animating after Start.
		/// </summary>
		public ViewPropertyAnimator SetDuration (long duration) => this;
		public ViewPropertyAnimator SetStartDelay (long delay) => this;
		public ViewPropertyAnimator SetInterpolator (Java.Lang.Object interpolator) => this;
		/// <summary>
		/// The listener is dropped, so its start and end callbacks never run; Android calls them
		/// around the animation.
		/// </summary>
		public ViewPropertyAnimator SetListener (Android.Animation.Animator.IAnimatorListener listener) => this;
		public ViewPropertyAnimator WithEndAction (Action runnable) { end = runnable; return this; }
		public ViewPropertyAnimator WithEndAction (Java.Lang.IRunnable runnable) { end = runnable.Run; return this; }
		/// <summary>The values are set at once; the end action runs after the current callback.</summary>
		public void Start () { if (end != null) view.Post (end); }
		public void Cancel () { }
	}

	/// <summary>Builds views from the app's Resources/layout XML.</summary>
	[Register ("android/view/LayoutInflater", DoNotGenerateAcw = true)]
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		static Dictionary<string, Type> viewTypes;
		readonly Context context;

		protected LayoutInflater (Context context) { this.context = context; }
		internal static LayoutInflater Create (Context context) => new LayoutInflater (context);

		public static LayoutInflater From (Context context)
		{
			if (context == null)
				throw new Java.Lang.IllegalArgumentException ("context is null");
			return (LayoutInflater) context.GetSystemService (Context.LayoutInflaterService);
		}

		public Context Context => context;
		public virtual LayoutInflater CloneInContext (Context newContext) => new LayoutInflater (newContext);
		/// <summary>
		/// Inflate never consults either factory; Android asks Factory2, then Factory, before it
		/// creates each view itself.
		/// </summary>
		public IFactory Factory { get; set; }
		public IFactory2 Factory2 { get; set; }

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool shouldAttachToParent)
		{
			bool attachToRoot = shouldAttachToParent;
			var landscape = context.Resources.Configuration.Orientation == Orientation.Landscape;
			var doc = AppResources.Layout (resource, landscape);
			if (doc?.Root == null)
				throw new Resources.NotFoundException ($"Resource ID #0x{resource:x} (layout)");
			return Inflate (doc.Root, root, attachToRoot, AppResources.Entry (resource)?.name);
		}

		View Inflate (XElement rootElement, ViewGroup root, bool attachToRoot, string layoutName)
		{
			if (rootElement.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InflateException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren (rootElement, root, layoutName);
				return root;
			}
			var view = CreateView (rootElement, root, layoutName);
			ViewGroup.LayoutParams lp = null;
			if (root != null) {
				lp = root.GenerateLayoutParams (new XmlAttributeSet (rootElement, context));
				if (!attachToRoot)
					view.LayoutParameters = lp;
			}
			if (view is ViewGroup g)
				InflateChildren (rootElement, g, layoutName);
			view.PerformFinishInflate ();
			if (root != null && attachToRoot) {
				root.AddView (view, lp);
				return root;
			}
			return view;
		}

		void InflateChildren (XElement element, ViewGroup parent, string layoutName)
		{
			foreach (var child in element.Elements ()) {
				var name = child.Name.LocalName;
				// Both elements are skipped; on Android, requestFocus focuses its parent and tag
				// sets a keyed tag on the parent.
				if (name == "requestFocus" || name == "tag")
					continue;
				if (name == "include") {
					var layout = (string) child.Attribute ("layout");
					var id = AppResources.IdOfReference (layout) ?? 0;
					var doc = AppResources.Layout (id, context.Resources.Configuration.Orientation == Orientation.Landscape)
						?? throw new InflateException ($"Binary XML file in layout {layoutName}: You must specify a valid layout reference ({layout})");
					if (doc.Root.Name.LocalName == "merge") {
						InflateChildren (doc.Root, parent, AppResources.Entry (id)?.name);
						continue;
					}
					var included = CreateView (doc.Root, parent, AppResources.Entry (id)?.name);
					var includeAttrs = new XmlAttributeSet (child, context);
					if (includeAttrs.IdValue != 0)
						included.Id = includeAttrs.IdValue;
					if (child.Attribute (AndroidNs + "visibility") != null)
						included.Visibility = (string) child.Attribute (AndroidNs + "visibility") == "gone" ? ViewStates.Gone : (string) child.Attribute (AndroidNs + "visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
					var lp = parent.GenerateLayoutParams (child.Attribute (AndroidNs + "layout_width") != null ? includeAttrs : new XmlAttributeSet (doc.Root, context));
					if (included is ViewGroup ig)
						InflateChildren (doc.Root, ig, AppResources.Entry (id)?.name);
					included.PerformFinishInflate ();
					parent.AddView (included, lp);
					continue;
				}
				var view = CreateView (child, parent, layoutName);
				var lpc = parent.GenerateLayoutParams (new XmlAttributeSet (child, context));
				if (view is ViewGroup g)
					InflateChildren (child, g, layoutName);
				view.PerformFinishInflate ();
				parent.AddView (view, lpc);
			}
		}

		View CreateView (XElement element, ViewGroup parent, string layoutName)
		{
			var name = element.Name.LocalName;
			if (name == "view")
				name = (string) element.Attribute ("class") ?? name;
			if (element.Name.NamespaceName.Length > 0 && name.IndexOf ('.') < 0)
				name = element.Name.NamespaceName + "." + name;
			var attrs = new XmlAttributeSet (element, context);
			// No fragment is created: the element becomes an empty FrameLayout with its
			// attributes, whereas on Android the named fragment is instantiated and added.
			if (name == "fragment" || name == "androidx.fragment.app.FragmentContainerView" || name == "FragmentContainerView")
				return new Android.Widget.FrameLayout (context, attrs);
			var type = ResolveViewType (name) ?? throw new InflateException ($"Binary XML file line #{((System.Xml.IXmlLineInfo) element).LineNumber} in layout {layoutName}: Error inflating class {name}");
			try {
				var ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (Context), typeof (IAttributeSet) }, null);
				if (ctor != null)
					return (View) ctor.Invoke (new object [] { context, attrs });
				ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (Context) }, null);
				if (ctor != null)
					return (View) ctor.Invoke (new object [] { context });
			} catch (TargetInvocationException e) {
				throw new InflateException ($"Binary XML file line #{((System.Xml.IXmlLineInfo) element).LineNumber} in layout {layoutName}: Error inflating class {name}: {e.InnerException?.Message}", e.InnerException);
			}
			throw new InflateException ($"Binary XML file line #{((System.Xml.IXmlLineInfo) element).LineNumber} in layout {layoutName}: {name} has no (Context, IAttributeSet) constructor");
		}

		/// <summary>A layout element's class: an Android widget by its short name, or a view class by its C# or Java name.</summary>
		internal static Type ResolveViewType (string name)
		{
			var map = viewTypes;
			if (map == null) {
				map = new Dictionary<string, Type> (StringComparer.Ordinal);
				foreach (var t in Platform.AllTypes ()) {
					if (!typeof (View).IsAssignableFrom (t) || t.IsAbstract || t.IsGenericTypeDefinition)
						continue;
					var reg = t.GetCustomAttribute<RegisterAttribute> (false)?.Name;
					if (reg != null)
						map [reg.Replace ('/', '.').Replace ('$', '.')] = t;
					map [t.FullName.Replace ('+', '.')] = t;
					if (t.Namespace != null)
						map [t.Namespace.ToLowerInvariant () + "." + t.Name] = t;
				}
				viewTypes = map;
			}
			if (name.IndexOf ('.') < 0) {
				foreach (var prefix in new [] { "android.widget.", "android.view.", "android.webkit." })
					if (map.TryGetValue (prefix + name, out var t))
						return t;
				return null;
			}
			return map.TryGetValue (name, out var found) ? found : null;
		}

		public interface IFactory : IJavaObject
		{
			View OnCreateView (string name, Context context, IAttributeSet attrs);
		}

		public interface IFactory2 : IFactory
		{
			View OnCreateView (View parent, string name, Context context, IAttributeSet attrs);
		}
	}

	[Register ("android/view/InflateException", DoNotGenerateAcw = true)]
	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException () { }
		public InflateException (string message) : base (message) { }
		public InflateException (string message, Exception inner) : base (message + (inner == null ? "" : "\n" + inner)) { }
	}

	/// <summary>Observes a window's view tree: global layout and scroll listeners fire after each layout pass.</summary>
	[Register ("android/view/ViewTreeObserver", DoNotGenerateAcw = true)]
	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		public interface IOnGlobalLayoutListener : IJavaObject
		{
			void OnGlobalLayout ();
		}

		public interface IOnScrollChangedListener : IJavaObject
		{
			void OnScrollChanged ();
		}

		public interface IOnPreDrawListener : IJavaObject
		{
			bool OnPreDraw ();
		}

		public interface IOnGlobalFocusChangeListener : IJavaObject
		{
			void OnGlobalFocusChanged (View oldFocus, View newFocus);
		}

		readonly List<IOnGlobalLayoutListener> layout = new List<IOnGlobalLayoutListener> ();
		readonly List<IOnScrollChangedListener> scroll = new List<IOnScrollChangedListener> ();
		readonly List<IOnPreDrawListener> preDraw = new List<IOnPreDrawListener> ();
		EventHandler globalLayout;

		internal ViewTreeObserver () { }

		/// <summary>
		/// Always true; on Android an observer stops being alive once it is merged into the
		/// window's observer, and its methods then throw.
		/// </summary>
		public bool IsAlive => true;
		public void AddOnGlobalLayoutListener (IOnGlobalLayoutListener listener) => layout.Add (listener);
		public void RemoveOnGlobalLayoutListener (IOnGlobalLayoutListener victim) => layout.Remove (victim);
		public void RemoveGlobalOnLayoutListener (IOnGlobalLayoutListener victim) => layout.Remove (victim);
		public void AddOnScrollChangedListener (IOnScrollChangedListener listener) => scroll.Add (listener);
		public void RemoveOnScrollChangedListener (IOnScrollChangedListener victim) => scroll.Remove (victim);
		public void AddOnPreDrawListener (IOnPreDrawListener listener) => preDraw.Add (listener);
		public void RemoveOnPreDrawListener (IOnPreDrawListener victim) => preDraw.Remove (victim);
		/// <summary>
		/// Focus-change listeners are dropped and never called; Android calls them whenever focus
		/// moves within the tree.
		/// </summary>
		public void AddOnGlobalFocusChangeListener (IOnGlobalFocusChangeListener listener) { }
		public void RemoveOnGlobalFocusChangeListener (IOnGlobalFocusChangeListener listener) { }
		public event EventHandler GlobalLayout { add => globalLayout += value; remove => globalLayout -= value; }
		public event EventHandler ScrollChanged;
		public event EventHandler<PreDrawEventArgs> PreDraw;

		internal void Merge (ViewTreeObserver other)
		{
			layout.AddRange (other.layout);
			scroll.AddRange (other.scroll);
			preDraw.AddRange (other.preDraw);
			globalLayout += other.globalLayout;
			ScrollChanged += other.ScrollChanged;
			PreDraw += other.PreDraw;
		}

		public void DispatchOnGlobalLayout ()
		{
			foreach (var l in layout.ToList ())
				l.OnGlobalLayout ();
			globalLayout?.Invoke (this, EventArgs.Empty);
			// Pre-draw listeners run right after global layout on each pass, and their results are
			// ignored; on Android they run before each draw, and a false result cancels that
			// frame.
			foreach (var l in preDraw.ToList ())
				l.OnPreDraw ();
			PreDraw?.Invoke (this, new PreDrawEventArgs (true));
		}

		internal void DispatchOnScrollChanged ()
		{
			foreach (var l in scroll.ToList ())
				l.OnScrollChanged ();
			ScrollChanged?.Invoke (this, EventArgs.Empty);
		}

		public class PreDrawEventArgs : EventArgs
		{
			public PreDrawEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}
	}

	/// <summary>The window of an activity or dialog: a decor view holding the content (android:id/content); it runs
	/// the layout pass (on the main looper after changes) and tracks the focused view.</summary>
	[Register ("android/view/Window", DoNotGenerateAcw = true)]
	public class Window : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			bool DispatchTouchEvent (MotionEvent e);
			void OnWindowFocusChanged (bool hasFocus);
		}

		readonly Context context;
		readonly Android.Widget.FrameLayout decor, content;
		internal readonly ViewTreeObserver Observer = new ViewTreeObserver ();
		internal readonly IBinder Token = new Android.OS.Binder ();
		bool attached, layoutPosted;
		View focus;

		internal Window (Context context, ICallback callback = null)
		{
			this.context = context;
			Callback = callback ?? context as ICallback;
			decor = new Android.Widget.FrameLayout (context);
			content = new Android.Widget.FrameLayout (context) { Id = Android.Resource.Id.Content };
			decor.AddView (content, new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}

		public Context Context => context;
		public ICallback Callback { get; set; }
		public View DecorView => decor;
		public View PeekDecorView () => decor;
		public View CurrentFocus => focus;
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();
		public SoftInput SoftInputMode { get; private set; }
		public WindowManagerFlags Flags => Attributes.Flags;
		public Color StatusBarColor { get; set; }
		public Color NavigationBarColor { get; set; }
		public bool IsActive => attached;
		public LayoutInflater LayoutInflater => LayoutInflater.From (context);
		internal bool LayoutRequested => layoutPosted;

		public void SetContentView (int layoutResID)
		{
			ClearContent ();
			LayoutInflater.From (context).Inflate (layoutResID, content, true);
			RequestLayout ();
		}

		public void SetContentView (View view) => SetContentView (view, new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

		public void SetContentView (View view, ViewGroup.LayoutParams @params)
		{
			ClearContent ();
			content.AddView (view, @params);
			RequestLayout ();
		}

		void ClearContent () => content.RemoveAllViews ();

		public void AddContentView (View view, ViewGroup.LayoutParams @params) => content.AddView (view, @params);
		public View FindViewById (int id) => decor.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public void AddFlags (WindowManagerFlags flags) => Attributes.Flags |= flags;
		public void ClearFlags (WindowManagerFlags flags) => Attributes.Flags &= ~flags;
		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
		public void SetSoftInputMode (SoftInput mode) => SoftInputMode = mode;
		public void SetBackgroundDrawableResource (int resId) => decor.SetBackgroundResource (resId);
		public void SetBackgroundDrawable (Drawable drawable) => decor.Background = drawable;
		public void SetGravity (GravityFlags gravity) => Attributes.Gravity = gravity;
		public void SetLayout (int width, int height) { Attributes.Width = width; Attributes.Height = height; RequestLayout (); }
		public void SetDimAmount (float amount) => Attributes.DimAmount = amount;
		public void SetWindowAnimations (int resId) { }
		public void SetStatusBarColor (Color color) => StatusBarColor = color;
		public void SetNavigationBarColor (Color color) => NavigationBarColor = color;
		/// <summary>
		/// Always true and records nothing; Android returns whether the feature is supported and
		/// throws once content has been set.
		/// </summary>
		public bool RequestFeature (WindowFeatures featureId) => true;
		public void SetAttributes (WindowManagerLayoutParams a) { Attributes = a; RequestLayout (); }
		public void SetType (WindowManagerTypes type) => Attributes.Type = type;

		internal void SetFocus (View v)
		{
			var old = focus;
			if (old == v)
				return;
			focus = v;
			old?.SetFocused (false);
			v?.SetFocused (true);
		}

		internal void Attached ()
		{
			if (!attached) {
				// As on Android, the views join the window in its first traversal, after the messages already queued
				// (a fragment transaction committed in OnResume runs first).
				attached = layoutPosted = true;
				new Handler (Looper.MainLooper).Post (() => { if (attached) decor.DispatchAttached (this); PerformLayout (); });
			}
			RequestLayout ();
		}

		internal void Detached ()
		{
			if (!attached)
				return;
			attached = false;
			decor.DispatchDetached ();
		}

		internal void RequestLayout ()
		{
			if (!attached || layoutPosted)
				return;
			layoutPosted = true;
			new Handler (Looper.MainLooper).Post (PerformLayout);
		}

		/// <summary>One layout pass over the window at the screen's size, then the global layout listeners.</summary>
		public void PerformLayout ()
		{
			layoutPosted = false;
			if (!attached)
				return;
			var m = context.Resources.DisplayMetrics;
			// A WrapContent (-2) or MatchParent (-1) size both give the full screen, and Gravity,
			// X and Y are unused, so the decor always sits at 0,0; on Android a WrapContent dialog
			// window is sized to its content.
			int w = Attributes.Width > 0 ? Attributes.Width : m.WidthPixels;
			int h = Attributes.Height > 0 ? Attributes.Height : m.HeightPixels;
			decor.Measure (View.MeasureSpec.MakeMeasureSpec (w, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec (h, MeasureSpecMode.Exactly));
			decor.Layout (0, 0, w, h);
			Observer.DispatchOnGlobalLayout ();
		}
	}

	public enum WindowManagerTypes
	{
		BaseApplication = 1,
		Application = 2,
		ApplicationPanel = 1000,
		Toast = 2005,
		ApplicationOverlay = 2038,
	}

	[Register ("android/view/WindowManager$LayoutParams", DoNotGenerateAcw = true)]
	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent) { }
		public WindowManagerLayoutParams (int w, int h) : base (w, h) { }
		public new const int WrapContent = -2;
		public new const int MatchParent = -1;
		public WindowManagerFlags Flags { get; set; }
		public GravityFlags Gravity { get; set; }
		public float DimAmount { get; set; } = 0.6f;
		public float Alpha { get; set; } = 1f;
		public int X { get; set; }
		public int Y { get; set; }
		public float ScreenBrightness { get; set; } = -1f;
		public SoftInput SoftInputMode { get; set; }
		public WindowManagerTypes Type { get; set; } = WindowManagerTypes.Application;
		public int WindowAnimations { get; set; }
		public void CopyFrom (WindowManagerLayoutParams o) { Width = o.Width; Height = o.Height; Flags = o.Flags; Gravity = o.Gravity; DimAmount = o.DimAmount; }
	}

	public interface IWindowManager : IViewManager
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManagerImpl Instance = new WindowManagerImpl ();
		public Display DefaultDisplay { get; } = new Display ();
		/// <summary>
		/// Views added here are never laid out, attached or shown, and removal and update do
		/// nothing; Android's window manager puts each added view in its own window on screen.
		/// </summary>
		public void AddView (View view, ViewGroup.LayoutParams @params) { }
		public void RemoveView (View view) { }
		public void UpdateViewLayout (View view, ViewGroup.LayoutParams @params) { }
	}

	/// <summary>The phone's screen (Resources' DisplayMetrics).</summary>
	[Register ("android/view/Display", DoNotGenerateAcw = true)]
	public class Display : Java.Lang.Object
	{
		internal Display () { }
		public int DisplayId => 0;
		public string Name => "Built-in Screen";
		public SurfaceOrientation Rotation => Resources.System.Configuration.Orientation == Orientation.Landscape ? SurfaceOrientation.Rotation90 : SurfaceOrientation.Rotation0;
		public int Width => Resources.System.DisplayMetrics.WidthPixels;
		public int Height => Resources.System.DisplayMetrics.HeightPixels;
		public float RefreshRate => 60f;
		public void GetMetrics (DisplayMetrics outMetrics) => outMetrics.SetTo (Resources.System.DisplayMetrics);
		/// <summary>
		/// Same as GetMetrics; Android's real metrics include the area that system decorations take
		/// up, which GetMetrics can leave out.
		/// </summary>
		public void GetRealMetrics (DisplayMetrics outMetrics) => GetMetrics (outMetrics);
		public void GetSize (Point outSize) { outSize.X = Width; outSize.Y = Height; }
		public void GetRealSize (Point outSize) => GetSize (outSize);
		public void GetRectSize (Rect outSize) => outSize.Set (0, 0, Width, Height);
	}

	[Register ("android/view/MotionEvent", DoNotGenerateAcw = true)]
	public sealed class MotionEvent : InputEvent
	{
		readonly float [] xs, ys;
		readonly int [] ids;
		readonly List<(float x, float y)> history = new List<(float, float)> ();

		MotionEvent (long downTime, long eventTime, MotionEventActions action, float [] xs, float [] ys, int [] ids)
		{
			DownTime = downTime; EventTime = eventTime; Action = action; this.xs = xs; this.ys = ys; this.ids = ids;
		}

		public static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
			=> new MotionEvent (downTime, eventTime, action, new [] { x }, new [] { y }, new [] { 0 });
		public static MotionEvent Obtain (long downTime, long eventTime, int action, float x, float y, int metaState)
			=> Obtain (downTime, eventTime, (MotionEventActions) action, x, y, (MetaKeyStates) metaState);
		/// <summary>A touch with several pointers (the host's gestures).</summary>
		public static MotionEvent Obtain (MotionEventActions action, float [] xs, float [] ys)
			=> new MotionEvent (SystemClock.UptimeMillis (), SystemClock.UptimeMillis (), action, xs, ys, Enumerable.Range (0, xs.Length).ToArray ());
		public static MotionEvent Obtain (MotionEvent o) => new MotionEvent (o.DownTime, o.EventTime, o.Action, (float []) o.xs.Clone (), (float []) o.ys.Clone (), (int []) o.ids.Clone ());

		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
		public int ActionIndex => ((int) Action & (int) MotionEventActions.PointerIndexMask) >> 8;
		public long DownTime { get; }
		public long EventTime { get; }
		public int PointerCount => xs.Length;
		/// <summary>
		/// Nothing in this code fills the history, so HistorySize is 0 and the historical getters
		/// throw; Android batches intermediate Move samples there.
		/// </summary>
		public int HistorySize => history.Count;
		/// <summary>
		/// Raw and plain coordinates share one array, so SetLocation and OffsetLocation move both;
		/// on Android raw values stay in screen space while plain ones follow the offset.
		/// </summary>
		public float RawX => xs [0];
		public float RawY => ys [0];
		public float Pressure => 1f;
		public MetaKeyStates MetaState => MetaKeyStates.None;
		public int ButtonState => 0;
		public float GetX () => xs [0];
		public float GetY () => ys [0];
		public float GetX (int pointerIndex) => xs [pointerIndex];
		public float GetY (int pointerIndex) => ys [pointerIndex];
		public float GetRawX (int pointerIndex) => xs [pointerIndex];
		public float GetRawY (int pointerIndex) => ys [pointerIndex];
		public int GetPointerId (int pointerIndex) => ids [pointerIndex];
		public int FindPointerIndex (int pointerId) => Array.IndexOf (ids, pointerId);
		public float GetHistoricalX (int pos) => history [pos].x;
		public float GetHistoricalY (int pos) => history [pos].y;
		/// <summary>
		/// The pointer index is ignored; Android returns that pointer's own past position.
		/// </summary>
		public float GetHistoricalX (int pointerIndex, int pos) => history [pos].x;
		public float GetHistoricalY (int pointerIndex, int pos) => history [pos].y;
		public MotionEventToolType GetToolType (int pointerIndex) => MotionEventToolType.Finger;
		public void SetLocation (float x, float y) { xs [0] = x; ys [0] = y; }
		public void OffsetLocation (float deltaX, float deltaY) { for (int i = 0; i < xs.Length; i++) { xs [i] += deltaX; ys [i] += deltaY; } }
		public void Recycle () { }
		public override string ToString () => $"MotionEvent {{ action={Action}, x={GetX ()}, y={GetY ()}, pointers={PointerCount} }}";
	}

	public enum MotionEventToolType
	{
		Unknown = 0,
		Finger = 1,
		Stylus = 2,
		Mouse = 3,
	}

	[Register ("android/view/InputEvent", DoNotGenerateAcw = true)]
	public abstract class InputEvent : Java.Lang.Object, IParcelable
	{
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	[Register ("android/view/KeyEvent", DoNotGenerateAcw = true)]
	public class KeyEvent : InputEvent
	{
		public interface ICallback : IJavaObject
		{
			bool OnKeyDown (Keycode keyCode, KeyEvent e);
			bool OnKeyUp (Keycode keyCode, KeyEvent e);
		}

		public KeyEvent (KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
		public int RepeatCount => 0;
		public MetaKeyStates MetaState => MetaKeyStates.None;
		public bool IsShiftPressed => false;
		public int UnicodeChar => 0;
		/// <summary>
		/// Read from the clock on each call, so it changes between reads; Android fixes the time
		/// when the event is created.
		/// </summary>
		public long EventTime => SystemClock.UptimeMillis ();
	}

	[Register ("android/view/DragEvent", DoNotGenerateAcw = true)]
	public class DragEvent : Java.Lang.Object, IParcelable
	{
		internal static DragEvent Current;

		/// <summary>A drag event (the host makes them to drop onto a view).</summary>
		public DragEvent (DragAction action, float x, float y, ClipData clipData, Java.Lang.Object localState)
		{
			Action = action; this.x = x; this.y = y; ClipData = clipData; LocalState = localState;
		}

		readonly float x, y;
		public DragAction Action { get; }
		public ClipData ClipData { get; }
		public Java.Lang.Object LocalState { get; }
		/// <summary>
		/// Always null here; Android carries the clip's description on Started and most other drag
		/// actions.
		/// </summary>
		public ClipDescription ClipDescription => null;
		public bool Result { get; internal set; }
		public float GetX () => x;
		public float GetY () => y;
		internal DragEvent With (DragAction action, float nx, float ny) => new DragEvent (action, nx, ny, ClipData, LocalState);
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	[Register ("android/content/ClipDescription", DoNotGenerateAcw = true)]
	public class ClipDescription : Java.Lang.Object
	{
	}

	[Register ("android/view/GestureDetector", DoNotGenerateAcw = true)]
	public class GestureDetector : Java.Lang.Object
	{
		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown (MotionEvent e);
			bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress (MotionEvent e);
			bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress (MotionEvent e);
			bool OnSingleTapUp (MotionEvent e);
		}

		public interface IOnDoubleTapListener : IJavaObject
		{
			bool OnDoubleTap (MotionEvent e);
			bool OnDoubleTapEvent (MotionEvent e);
			bool OnSingleTapConfirmed (MotionEvent e);
		}

		readonly IOnGestureListener listener;
		MotionEvent down, last;
		bool moved;
		long lastTapUp = -1000;
		float lastTapX, lastTapY;

		public GestureDetector (IOnGestureListener listener) : this (null, listener) { }
		public GestureDetector (Context context, IOnGestureListener listener) { this.listener = listener; }
		public GestureDetector (Context context, IOnGestureListener listener, Handler handler) : this (context, listener) { }

		/// <summary>
		/// Stored only, since no long press or show press is ever reported; Android calls
		/// OnLongPress after a held Down while this is on, and OnShowPress after a short hold.
		/// </summary>
		public bool IsLongpressEnabled { get; set; } = true;
		public void SetIsLongpressEnabled (bool enabled) => IsLongpressEnabled = enabled;
		public void SetOnDoubleTapListener (IOnDoubleTapListener l) => doubleTap = l;
		IOnDoubleTapListener doubleTap;

		/// <summary>Recognises taps (single and double), scrolls and flings from Down/Move/Up.</summary>
		public bool OnTouchEvent (MotionEvent ev)
		{
			var dt = doubleTap ?? listener as IOnDoubleTapListener;
			switch (ev.ActionMasked) {
			case MotionEventActions.Down:
				// The thresholds are fixed pixel and millisecond values, here and in the Move
				// case; Android takes them from ViewConfiguration, scaled for screen density.
				bool isDouble = dt != null && ev.EventTime - lastTapUp < 300 && Math.Abs (ev.GetX () - lastTapX) < 100 && Math.Abs (ev.GetY () - lastTapY) < 100;
				down = MotionEvent.Obtain (ev);
				last = down;
				moved = false;
				bool r = listener.OnDown (ev);
				if (isDouble) {
					r |= dt.OnDoubleTap (ev);
					lastTapUp = -1;  // the up of a double tap confirms no single tap
				}
				return r;
			case MotionEventActions.Move:
				if (down == null)
					return false;
				float dx = last.GetX () - ev.GetX (), dy = last.GetY () - ev.GetY ();
				if (!moved && Math.Abs (ev.GetX () - down.GetX ()) < 8 && Math.Abs (ev.GetY () - down.GetY ()) < 8)
					return false;
				moved = true;
				last = MotionEvent.Obtain (ev);
				return listener.OnScroll (down, ev, dx, dy);
			// No velocity is tracked, and neither OnFling nor OnDoubleTapEvent is ever called;
			// Android reports a fling when Up comes fast enough after a scroll.
			case MotionEventActions.Up:
				if (down == null)
					return false;
				bool handled;
				if (!moved) {
					(lastTapX, lastTapY) = (ev.GetX (), ev.GetY ());  // a second tap counts as double only near the first
					handled = listener.OnSingleTapUp (ev);
					if (dt != null && lastTapUp != -1) {
						lastTapUp = ev.EventTime;
						// The tap is confirmed at once on Up; Android waits out the double-tap
						// timeout and confirms only if no second tap arrives.
						handled |= dt.OnSingleTapConfirmed (ev);
					} else
						lastTapUp = ev.EventTime;
				} else
					handled = false;
				down = null;
				return handled;
			case MotionEventActions.Cancel:
				down = null;
				return false;
			}
			return false;
		}

		[Register ("android/view/GestureDetector$SimpleOnGestureListener", DoNotGenerateAcw = true)]
		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public SimpleOnGestureListener () { }
			protected SimpleOnGestureListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public virtual bool OnDown (MotionEvent e) => false;
			public virtual bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
			public virtual void OnLongPress (MotionEvent e) { }
			public virtual bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
			public virtual void OnShowPress (MotionEvent e) { }
			public virtual bool OnSingleTapUp (MotionEvent e) => false;
			public virtual bool OnDoubleTap (MotionEvent e) => false;
			public virtual bool OnDoubleTapEvent (MotionEvent e) => false;
			public virtual bool OnSingleTapConfirmed (MotionEvent e) => false;
		}
	}

	[Register ("android/view/ScaleGestureDetector", DoNotGenerateAcw = true)]
	public class ScaleGestureDetector : Java.Lang.Object
	{
		public interface IOnScaleGestureListener : IJavaObject
		{
			bool OnScale (ScaleGestureDetector detector);
			bool OnScaleBegin (ScaleGestureDetector detector);
			void OnScaleEnd (ScaleGestureDetector detector);
		}

		readonly IOnScaleGestureListener listener;
		float previousSpan, currentSpan;
		bool inProgress;

		public ScaleGestureDetector (Context context, IOnScaleGestureListener listener) { this.listener = listener; }
		public ScaleGestureDetector (Context context, IOnScaleGestureListener listener, Handler handler) : this (context, listener) { }

		public float FocusX { get; private set; }
		public float FocusY { get; private set; }
		public float CurrentSpan => currentSpan;
		public float PreviousSpan => previousSpan;
		public float ScaleFactor => previousSpan > 0 ? currentSpan / previousSpan : 1f;
		public bool IsInProgress => inProgress;
		/// <summary>
		/// Fixed at 16 ms, and QuickScaleEnabled is only stored; Android reports the time between
		/// the last two events and can scale with one finger after a double tap.
		/// </summary>
		public long TimeDelta => 16;
		public bool QuickScaleEnabled { get; set; }

		/// <summary>Two or more pointers: the span between them and its focus give the scale.</summary>
		public bool OnTouchEvent (MotionEvent e)
		{
			if (e.PointerCount < 2 || e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Cancel
				|| (e.ActionMasked == MotionEventActions.PointerUp && e.PointerCount <= 2)) {
				if (inProgress) {
					inProgress = false;
					listener.OnScaleEnd (this);
				}
				return true;
			}
			float fx = 0, fy = 0;
			for (int i = 0; i < e.PointerCount; i++) { fx += e.GetX (i); fy += e.GetY (i); }
			FocusX = fx / e.PointerCount;
			FocusY = fy / e.PointerCount;
			float span = 0;
			for (int i = 0; i < e.PointerCount; i++)
				span += (float) Math.Sqrt (Math.Pow (e.GetX (i) - FocusX, 2) + Math.Pow (e.GetY (i) - FocusY, 2));
			span = span / e.PointerCount * 2;
			if (!inProgress) {
				previousSpan = currentSpan = span;
				inProgress = listener.OnScaleBegin (this);
				return true;
			}
			previousSpan = currentSpan;
			currentSpan = span;
			if (listener.OnScale (this))
				previousSpan = currentSpan;
			return true;
		}

		[Register ("android/view/ScaleGestureDetector$SimpleOnScaleGestureListener", DoNotGenerateAcw = true)]
		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public SimpleOnScaleGestureListener () { }
			protected SimpleOnScaleGestureListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public virtual bool OnScale (ScaleGestureDetector detector) => false;
			public virtual bool OnScaleBegin (ScaleGestureDetector detector) => true;
			public virtual void OnScaleEnd (ScaleGestureDetector detector) { }
		}
	}

	public interface IMenu : IJavaObject
	{
		int Size ();
		IMenuItem GetItem (int index);
		IMenuItem FindItem (int id);
		IMenuItem Add (string title);
		IMenuItem Add (int groupId, int itemId, int order, string title);
		void Clear ();
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsChecked { get; }
		IMenuItem SetChecked (bool @checked);
		IMenuItem SetVisible (bool visible);
		IMenuItem SetEnabled (bool enabled);
		IMenuItem SetTitle (string title);
	}

	public interface IContextMenu : IMenu { }

	public interface IContextMenuContextMenuInfo : IJavaObject { }

	[Register ("android/view/MenuInflater", DoNotGenerateAcw = true)]
	public class MenuInflater : Java.Lang.Object
	{
		public MenuInflater (Context context) { }
		/// <summary>
		/// Does nothing, so the menu gets no items; Android reads the menu resource and adds its
		/// items.
		/// </summary>
		public void Inflate (int menuRes, IMenu menu) { }
	}

	[Register ("android/view/ActionMode", DoNotGenerateAcw = true)]
	public abstract class ActionMode : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			bool OnActionItemClicked (ActionMode mode, IMenuItem item);
			bool OnCreateActionMode (ActionMode mode, IMenu menu);
			void OnDestroyActionMode (ActionMode mode);
			bool OnPrepareActionMode (ActionMode mode, IMenu menu);
		}

		public abstract void Finish ();
		public abstract IMenu Menu { get; }
	}

	public interface ISurfaceHolder : IJavaObject
	{
		ISurfaceHolderCallback [] Callbacks { get; }
		void AddCallback (ISurfaceHolderCallback callback);
		void RemoveCallback (ISurfaceHolderCallback callback);
		Surface Surface { get; }
		void SetFormat (Format format);
	}

	public interface ISurfaceHolderCallback : IJavaObject
	{
		void SurfaceChanged (ISurfaceHolder holder, Format format, int width, int height);
		void SurfaceCreated (ISurfaceHolder holder);
		void SurfaceDestroyed (ISurfaceHolder holder);
	}

	[Register ("android/view/Surface", DoNotGenerateAcw = true)]
	public class Surface : Java.Lang.Object
	{
		public bool IsValid => true;
	}

	/// <summary>A surface view: its holder reports created/changed when the view is laid out and destroyed when detached.</summary>
	[Register ("android/view/SurfaceView", DoNotGenerateAcw = true)]
	public class SurfaceView : View
	{
		sealed class SurfaceHolderImpl : Java.Lang.Object, ISurfaceHolder
		{
			readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback> ();
			public ISurfaceHolderCallback [] Callbacks => callbacks.ToArray ();
			public void AddCallback (ISurfaceHolderCallback callback) => callbacks.Add (callback);
			public void RemoveCallback (ISurfaceHolderCallback callback) => callbacks.Remove (callback);
			public Surface Surface { get; } = new Surface ();
			public void SetFormat (Format format) { }
		}

		readonly SurfaceHolderImpl holder = new SurfaceHolderImpl ();
		bool created;

		public SurfaceView (Context context) : base (context) { }
		public SurfaceView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public SurfaceView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected SurfaceView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public ISurfaceHolder Holder => holder;
		public void SetZOrderOnTop (bool onTop) { }
		public void SetZOrderMediaOverlay (bool isMediaOverlay) { }

		internal ISurfaceHolder SurfaceHolder => holder;

		protected override void OnSizeChanged (int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged (w, h, oldw, oldh);
			// The surface is reported created at the first size change in layout; on Android it
			// comes with the view being attached and visible.
			if (!created) {
				created = true;
				foreach (var c in holder.Callbacks)
					c.SurfaceCreated (holder);
			}
			foreach (var c in holder.Callbacks)
				c.SurfaceChanged (holder, Format.Rgba8888, w, h);
		}

		internal override void DispatchDetached ()
		{
			if (created) {
				created = false;
				foreach (var c in holder.Callbacks)
					c.SurfaceDestroyed (holder);
			}
			base.DispatchDetached ();
		}
	}
}

namespace Android.Animation
{
	[Register ("android/animation/Animator", DoNotGenerateAcw = true)]
	public abstract class Animator : Java.Lang.Object
	{
		public interface IAnimatorListener : IJavaObject
		{
			void OnAnimationCancel (Animator animation);
			void OnAnimationEnd (Animator animation);
			void OnAnimationRepeat (Animator animation);
			void OnAnimationStart (Animator animation);
		}
	}
}

namespace Android.Views.Animations
{
	[Register ("android/view/animation/Animation", DoNotGenerateAcw = true)]
	public abstract class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		ImeNull = 0,
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7,
		ImeMaskAction = 255,
	}

	[Flags]
	public enum ShowFlags
	{
		Implicit = 1,
		Forced = 2,
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2,
	}

	[Flags]
	public enum ShowSoftInputFlags
	{
		None = 0,
		Implicit = 1,
		Forced = 2,
	}

	/// <summary>The soft keyboard: shown for the focused text field, hidden on request.</summary>
	[Register ("android/view/inputmethod/InputMethodManager", DoNotGenerateAcw = true)]
	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Instance = new InputMethodManager ();
		View served;
		InputMethodManager () { }

		public bool IsActive => served != null;
		public bool IsAcceptingText => served is Android.Widget.EditText && served.IsAttachedToWindow;
		/// <summary>
		/// Always true, and only records the view; Android returns false when the view is not the
		/// one the input method is serving.
		/// </summary>
		public bool ShowSoftInput (View view, ShowFlags flags) { served = view; return true; }
		public bool ShowSoftInput (View view, ShowSoftInputFlags flags) { served = view; return true; }
		/// <summary>
		/// The token is ignored, so any call hides; Android hides only when the token matches the
		/// window being served.
		/// </summary>
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags) { bool was = served != null; served = null; return was; }
		public bool HideSoftInputFromWindow (IBinder windowToken, int flags) => HideSoftInputFromWindow (windowToken, (HideSoftInputFlags) flags);
		public void ToggleSoftInput (ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
		public void RestartInput (View view) { }
		public bool IsActiveFor (View view) => served == view;
	}
}
