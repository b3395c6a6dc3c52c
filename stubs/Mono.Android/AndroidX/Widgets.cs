// Stand-in for the AndroidX widget bindings: AppCompat (AppCompatActivity, AppCompat widgets, AlertDialog), ViewPager
// with PagerAdapter (pages instantiated around the current one; only the current page is shown), DrawerLayout (drawer
// children shown only while open), and Google.Android.Material (NavigationView, TabLayout over a ViewPager).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace AndroidX.AppCompat.App
{
	[Register ("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		public AppCompatActivity () { }
		/// <summary>
		/// The layout id is only stored here and never applied, so no content view is set from it;
		/// on a device the activity inflates this layout as its content view.
		/// </summary>
		public AppCompatActivity (int contentLayoutId) { ContentLayoutId = contentLayoutId; }
		protected AppCompatActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		int ContentLayoutId { get; }
		public virtual ActionBar SupportActionBar { get; private set; }
		/// <summary>
		/// This stub ignores the toolbar and SupportActionBar stays null, unlike AppCompat, where
		/// the toolbar becomes the support action bar.
		/// </summary>
		public virtual void SetSupportActionBar (AndroidX.AppCompat.Widget.Toolbar toolbar) { }
		/// <summary>
		/// This stub always goes back and returns true. AppCompat navigates to the parent activity
		/// when one is declared and otherwise returns false.
		/// </summary>
		public virtual bool OnSupportNavigateUp () { OnBackPressed (); return true; }
		public virtual void SupportInvalidateOptionsMenu () { }
		public virtual bool SupportRequestWindowFeature (int featureId) => true;
		public AppCompatDelegate Delegate { get; } = new AppCompatDelegate ();
	}

	[Register ("androidx/appcompat/app/AppCompatDelegate", DoNotGenerateAcw = true)]
	public class AppCompatDelegate : Java.Lang.Object
	{
		public const int ModeNightNo = 1, ModeNightYes = 2, ModeNightFollowSystem = -1;
		public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
		public static bool CompatVectorFromResourcesEnabled { get; set; }
	}

	[Register ("androidx/appcompat/app/ActionBar", DoNotGenerateAcw = true)]
	public abstract class ActionBar : Java.Lang.Object
	{
		public abstract void Hide ();
		public abstract void Show ();
		public abstract bool IsShowing { get; }
		public abstract void SetDisplayHomeAsUpEnabled (bool showHomeAsUp);
		public abstract string Title { get; set; }
	}

	[Register ("androidx/appcompat/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : Android.App.AlertDialog
	{
		protected AlertDialog (Context context) : base (context) { }
		protected AlertDialog (Context context, int themeResId) : base (context, themeResId) { }

		[Register ("androidx/appcompat/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
		public new class Builder : Android.App.AlertDialog.Builder
		{
			public Builder (Context context) : base (context) { }
			public Builder (Context context, int themeResId) : base (context, themeResId) { }
		}
	}

	[Register ("androidx/appcompat/app/AppCompatDialogFragment", DoNotGenerateAcw = true)]
	public class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
	{
		public AppCompatDialogFragment () { }
		protected AppCompatDialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace AndroidX.AppCompat.View
{
	[Register ("androidx/appcompat/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
	public class ContextThemeWrapper : ContextWrapper
	{
		/// <summary>
		/// The theme id is ignored in this stub, so the wrapper takes the base context's theme,
		/// unlike AndroidX, which applies the given theme.
		/// </summary>
		public ContextThemeWrapper (Context @base, int themeResId) : base (@base) { }
	}
}

namespace AndroidX.AppCompat.Widget
{
	[Register ("androidx/appcompat/widget/AppCompatTextView", DoNotGenerateAcw = true)]
	public class AppCompatTextView : TextView
	{
		public AppCompatTextView (Context context) : base (context) { }
		public AppCompatTextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AppCompatTextView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AppCompatTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/AppCompatButton", DoNotGenerateAcw = true)]
	public class AppCompatButton : Button
	{
		public AppCompatButton (Context context) : base (context) { }
		public AppCompatButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AppCompatButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AppCompatButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/AppCompatEditText", DoNotGenerateAcw = true)]
	public class AppCompatEditText : EditText
	{
		public AppCompatEditText (Context context) : base (context) { }
		public AppCompatEditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AppCompatEditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AppCompatEditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/AppCompatImageView", DoNotGenerateAcw = true)]
	public class AppCompatImageView : ImageView
	{
		public AppCompatImageView (Context context) : base (context) { }
		public AppCompatImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AppCompatImageView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AppCompatImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/AppCompatRadioButton", DoNotGenerateAcw = true)]
	public class AppCompatRadioButton : RadioButton
	{
		public AppCompatRadioButton (Context context) : base (context) { }
		public AppCompatRadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AppCompatRadioButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AppCompatRadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/AppCompatCheckBox", DoNotGenerateAcw = true)]
	public class AppCompatCheckBox : CheckBox
	{
		public AppCompatCheckBox (Context context) : base (context) { }
		public AppCompatCheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected AppCompatCheckBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/SwitchCompat", DoNotGenerateAcw = true)]
	public class SwitchCompat : CompoundButton
	{
		public SwitchCompat (Context context) : base (context) { }
		public SwitchCompat (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public SwitchCompat (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected SwitchCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("androidx/appcompat/widget/Toolbar", DoNotGenerateAcw = true)]
	public class Toolbar : ViewGroup
	{
		public Toolbar (Context context) : base (context) { }
		public Toolbar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected Toolbar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string Title { get; set; }
		public string Subtitle { get; set; }
	}
}

namespace AndroidX.ViewPager.Widget
{
	[Register ("androidx/viewpager/widget/PagerAdapter", DoNotGenerateAcw = true)]
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1, PositionNone = -2;
		internal event EventHandler Changed;

		protected PagerAdapter () { }
		protected PagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract int Count { get; }
		public abstract bool IsViewFromObject (View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException ("Required method instantiateItem was not overridden");
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException ("Required method destroyItem was not overridden");
		public virtual void StartUpdate (ViewGroup container) { }
		public virtual void FinishUpdate (ViewGroup container) { }
		public virtual void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual int GetItemPosition (Java.Lang.Object @object) => PositionUnchanged;
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted (int position) => null;
		public string GetPageTitle (int position) => GetPageTitleFormatted (position)?.ToString ();
		public virtual float GetPageWidth (int position) => 1f;
		public virtual IParcelable SaveState () => null;
		public virtual void RestoreState (IParcelable state, Java.Lang.ClassLoader loader) { }
		public virtual void NotifyDataSetChanged () => Changed?.Invoke (this, EventArgs.Empty);
		/// <summary>
		/// Observers are dropped in this stub, so NotifyDataSetChanged reaches only the ViewPager
		/// that holds the adapter, unlike AndroidX, where every registered DataSetObserver is
		/// called.
		/// </summary>
		public virtual void RegisterDataSetObserver (Android.Database.DataSetObserver observer) { }
		public virtual void UnregisterDataSetObserver (Android.Database.DataSetObserver observer) { }
	}

	/// <summary>Pages from a PagerAdapter: the current one and OffscreenPageLimit on each side are instantiated; only the current is shown.</summary>
	[Register ("androidx/viewpager/widget/ViewPager", DoNotGenerateAcw = true)]
	public class ViewPager : ViewGroup
	{
		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrollStateChanged (int state);
			void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected (int position);
		}

		public interface IOnAdapterChangeListener : IJavaObject
		{
			void OnAdapterChanged (ViewPager viewPager, PagerAdapter oldAdapter, PagerAdapter newAdapter);
		}

		public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;

		PagerAdapter adapter;
		int current, offscreen = 1;
		readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object> ();
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener> ();
		readonly List<IOnAdapterChangeListener> adapterListeners = new List<IOnAdapterChangeListener> ();

		public ViewPager (Context context) : base (context) { }
		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected ViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual PagerAdapter Adapter {
			get => adapter;
			set {
				var old = adapter;
				if (old != null) {
					old.Changed -= OnAdapterChanged;
					old.StartUpdate (this);
					foreach (var kv in items.ToList ())
						old.DestroyItem (this, kv.Key, kv.Value);
					old.FinishUpdate (this);
					items.Clear ();
				}
				adapter = value;
				current = 0;
				if (adapter != null) {
					adapter.Changed += OnAdapterChanged;
					Populate ();
				}
				foreach (var l in adapterListeners.ToList ())
					l.OnAdapterChanged (this, old, value);
			}
		}

		void OnAdapterChanged (object sender, EventArgs e)
		{
			adapter.StartUpdate (this);
			foreach (var kv in items.ToList ()) {
				// Only pages reported as PositionNone are destroyed here. A page whose
				// GetItemPosition returns a new index stays under its old key, whereas AndroidX
				// moves it to the new position.
				if (adapter.GetItemPosition (kv.Value) == PagerAdapter.PositionNone) {
					items.Remove (kv.Key);
					adapter.DestroyItem (this, kv.Key, kv.Value);
				}
			}
			adapter.FinishUpdate (this);
			if (current >= adapter.Count)
				current = Math.Max (0, adapter.Count - 1);
			Populate ();
		}

		public virtual int CurrentItem {
			get => current;
			set => SetCurrentItem (value, true);
		}

		public virtual void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0)
				return;
			item = Math.Max (0, Math.Min (adapter.Count - 1, item));
			bool changed = item != current;
			current = item;
			Populate ();
			if (changed)
				foreach (var l in listeners.ToList ()) {
					l.OnPageSelected (item);
					l.OnPageScrolled (item, 0, 0);
				}
			if (changed)
				PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
		}

		public virtual int OffscreenPageLimit {
			get => offscreen;
			set { offscreen = Math.Max (1, value); Populate (); }
		}

		public int PageMargin { get; set; }
		public void AddOnPageChangeListener (IOnPageChangeListener listener) => listeners.Add (listener);
		public void RemoveOnPageChangeListener (IOnPageChangeListener listener) => listeners.Remove (listener);
		public void ClearOnPageChangeListeners () => listeners.Clear ();
		public void AddOnAdapterChangeListener (IOnAdapterChangeListener listener) => adapterListeners.Add (listener);
		/// <summary>
		/// The transformer is never applied in this stub, unlike AndroidX, which runs it on each
		/// page as it scrolls.
		/// </summary>
		public void SetPageTransformer (bool reverseDrawingOrder, Java.Lang.Object transformer) { }
		public event EventHandler<PageSelectedEventArgs> PageSelected;

		void Populate ()
		{
			if (adapter == null)
				return;
			adapter.StartUpdate (this);
			int count = adapter.Count;
			foreach (var kv in items.ToList ())
				if (kv.Key < current - offscreen || kv.Key > current + offscreen || kv.Key >= count) {
					items.Remove (kv.Key);
					adapter.DestroyItem (this, kv.Key, kv.Value);
				}
			for (int i = Math.Max (0, current - offscreen); i <= Math.Min (count - 1, current + offscreen); i++)
				if (!items.ContainsKey (i))
					items [i] = adapter.InstantiateItem (this, i);
			if (items.TryGetValue (current, out var primary))
				adapter.SetPrimaryItem (this, current, primary);
			adapter.FinishUpdate (this);
			RequestLayout ();
		}

		internal override bool IsChildShown (View child)
			=> items.TryGetValue (current, out var primary) && adapter != null && adapter.IsViewFromObject (child, primary);

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs (int position) { Position = position; }
			public int Position { get; }
		}

		[Register ("androidx/viewpager/widget/ViewPager$SimpleOnPageChangeListener", DoNotGenerateAcw = true)]
		public class SimpleOnPageChangeListener : Java.Lang.Object, IOnPageChangeListener
		{
			public virtual void OnPageScrollStateChanged (int state) { }
			public virtual void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels) { }
			public virtual void OnPageSelected (int position) { }
		}
	}
}

namespace AndroidX.DrawerLayout.Widget
{
	/// <summary>A layout with drawers (children laid out with layout_gravity start/end): a drawer is shown only while open.</summary>
	[Register ("androidx/drawerlayout/widget/DrawerLayout", DoNotGenerateAcw = true)]
	public class DrawerLayout : ViewGroup
	{
		public interface IDrawerListener : IJavaObject
		{
			void OnDrawerClosed (View drawerView);
			void OnDrawerOpened (View drawerView);
			void OnDrawerSlide (View drawerView, float slideOffset);
			void OnDrawerStateChanged (int newState);
		}

		public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2, LockModeUndefined = 3;
		public const int StateIdle = 0, StateDragging = 1, StateSettling = 2;

		readonly HashSet<View> open = new HashSet<View> ();
		readonly Dictionary<int, int> lockModes = new Dictionary<int, int> ();
		readonly List<IDrawerListener> listeners = new List<IDrawerListener> ();

		public DrawerLayout (Context context) : base (context) { }
		public DrawerLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public DrawerLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected DrawerLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public event EventHandler<DrawerSlideEventArgs> DrawerSlide;
		public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
		public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
		public event EventHandler<DrawerStateChangedEventArgs> DrawerStateChanged;
		public void AddDrawerListener (IDrawerListener listener) => listeners.Add (listener);
		public void RemoveDrawerListener (IDrawerListener listener) => listeners.Remove (listener);
		public void SetDrawerListener (IDrawerListener listener) { listeners.Clear (); if (listener != null) listeners.Add (listener); }
		public float DrawerElevation { get; set; }
		/// <summary>
		/// The scrim colour is ignored in this stub, while AndroidX uses it to tint the content
		/// behind an open drawer.
		/// </summary>
		public void SetScrimColor (Android.Graphics.Color color) { }

		static int Side (int gravity) => (gravity & 3) == 3 || (gravity & 0x800003) == 0x800003 ? 3 : (gravity & 5) == 5 ? 5 : 0;

		int GravityOf (View v) => v?.LayoutParameters is LayoutParams lp ? Side (lp.Gravity) : 0;

		View FindDrawer (int gravity)
		{
			int side = Side (gravity);
			for (int i = 0; i < ChildCount; i++)
				if (GravityOf (GetChildAt (i)) == side && side != 0)
					return GetChildAt (i);
			return null;
		}

		bool IsDrawer (View v) => GravityOf (v) != 0;

		internal override bool IsChildShown (View child) => !IsDrawer (child) || open.Contains (child);

		public void OpenDrawer (int gravity) => OpenDrawer (FindDrawer (gravity) ?? throw new Java.Lang.IllegalArgumentException ("No drawer view found with gravity " + gravity));
		public void OpenDrawer (int gravity, bool animate) => OpenDrawer (gravity);
		public void OpenDrawer (View drawerView, bool animate) => OpenDrawer (drawerView);
		public void OpenDrawer (View drawerView)
		{
			if (!IsDrawer (drawerView))
				throw new Java.Lang.IllegalArgumentException ("View " + drawerView + " is not a sliding drawer");
			if (!open.Add (drawerView))
				return;
			Notify (drawerView, 1f, true);
		}

		/// <summary>
		/// A missing drawer is silently ignored in this stub, while AndroidX throws
		/// IllegalArgumentException when no drawer has the given gravity.
		/// </summary>
		public void CloseDrawer (int gravity) { var d = FindDrawer (gravity); if (d != null) CloseDrawer (d); }
		public void CloseDrawer (int gravity, bool animate) => CloseDrawer (gravity);
		public void CloseDrawer (View drawerView, bool animate) => CloseDrawer (drawerView);
		/// <summary>
		/// This stub returns quietly for any view that is not open, including one that is not a
		/// drawer. AndroidX throws IllegalArgumentException for a view that is not a sliding
		/// drawer.
		/// </summary>
		public void CloseDrawer (View drawerView)
		{
			if (!open.Remove (drawerView))
				return;
			Notify (drawerView, 0f, false);
		}

		public void CloseDrawers ()
		{
			foreach (var d in open.ToList ())
				CloseDrawer (d);
		}

		/// <summary>
		/// Every callback fires at once, with no animation. The slide offset jumps straight to 0 or
		/// 1 and the state goes straight to idle, while AndroidX animates, reports settling first
		/// and calls opened or closed once the slide ends.
		/// </summary>
		void Notify (View drawer, float offset, bool opened)
		{
			foreach (var l in listeners.ToList ()) {
				l.OnDrawerSlide (drawer, offset);
				if (opened)
					l.OnDrawerOpened (drawer);
				else
					l.OnDrawerClosed (drawer);
				l.OnDrawerStateChanged (StateIdle);
			}
			DrawerSlide?.Invoke (this, new DrawerSlideEventArgs (drawer, offset));
			if (opened)
				DrawerOpened?.Invoke (this, new DrawerOpenedEventArgs (drawer));
			else
				DrawerClosed?.Invoke (this, new DrawerClosedEventArgs (drawer));
			DrawerStateChanged?.Invoke (this, new DrawerStateChangedEventArgs (StateIdle));
		}

		public bool IsDrawerOpen (int drawerGravity) { var d = FindDrawer (drawerGravity); return d != null && open.Contains (d); }
		public bool IsDrawerOpen (View drawer) => open.Contains (drawer);
		public bool IsDrawerVisible (int drawerGravity) => IsDrawerOpen (drawerGravity);
		public bool IsDrawerVisible (View drawer) => IsDrawerOpen (drawer);
		public void SetDrawerLockMode (int lockMode) { lockModes [3] = lockMode; lockModes [5] = lockMode; Apply (3); Apply (5); }
		public void SetDrawerLockMode (int lockMode, int edgeGravity) { lockModes [Side (edgeGravity)] = lockMode; Apply (Side (edgeGravity)); }
		public void SetDrawerLockMode (int lockMode, View drawerView) => SetDrawerLockMode (lockMode, GravityOf (drawerView));
		public int GetDrawerLockMode (int edgeGravity) => lockModes.TryGetValue (Side (edgeGravity), out var m) ? m : LockModeUnlocked;
		public int GetDrawerLockMode (View drawerView) => GetDrawerLockMode (GravityOf (drawerView));

		void Apply (int side)
		{
			var d = FindDrawer (side);
			if (d == null)
				return;
			if (GetDrawerLockMode (side) == LockModeLockedClosed)
				CloseDrawer (d);
			else if (GetDrawerLockMode (side) == LockModeLockedOpen)
				OpenDrawer (d);
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
		protected override bool CheckLayoutParams (ViewGroup.LayoutParams p) => p is LayoutParams;
		protected override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams p) => new LayoutParams (p);

		[Register ("androidx/drawerlayout/widget/DrawerLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, int gravity) : base (width, height) { Gravity = gravity; }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { if (source is LayoutParams l) Gravity = l.Gravity; }
			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs)
			{
				var g = (attrs as XmlAttributeSet)?.Get ("layout_gravity", true);
				if (g != null) {
					var flags = LinearLayout.ParseGravity (g);
					Gravity = (int) flags == -1 ? 0 : (int) flags;
					if (g.Contains ("start"))
						Gravity = 8388611;
					else if (g.Contains ("end"))
						Gravity = 8388613;
				}
			}
			public int Gravity { get; set; }
		}

		public class DrawerSlideEventArgs : EventArgs
		{
			public DrawerSlideEventArgs (View drawerView, float slideOffset) { DrawerView = drawerView; SlideOffset = slideOffset; }
			public View DrawerView { get; }
			public float SlideOffset { get; }
		}

		public class DrawerOpenedEventArgs : EventArgs
		{
			public DrawerOpenedEventArgs (View drawerView) { DrawerView = drawerView; }
			public View DrawerView { get; }
		}

		public class DrawerClosedEventArgs : EventArgs
		{
			public DrawerClosedEventArgs (View drawerView) { DrawerView = drawerView; }
			public View DrawerView { get; }
		}

		public class DrawerStateChangedEventArgs : EventArgs
		{
			public DrawerStateChangedEventArgs (int newState) { NewState = newState; }
			public int NewState { get; }
		}
	}
}

namespace Google.Android.Material.Navigation
{
	[Register ("com/google/android/material/navigation/NavigationView", DoNotGenerateAcw = true)]
	public class NavigationView : FrameLayout
	{
		public NavigationView (Context context) : base (context) { }
		public NavigationView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public NavigationView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected NavigationView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int HeaderCount => ChildCount;
		public View GetHeaderView (int index) => GetChildAt (index);
		public View InflateHeaderView (int res) { var v = LayoutInflater.From (Context).Inflate (res, this, false); AddView (v, 0); return v; }
		public void AddHeaderView (View view) => AddView (view, 0);
		public void RemoveHeaderView (View view) => RemoveView (view);
		public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
		/// <summary>
		/// The listener is dropped and NavigationItemSelected is never raised, since this stub has
		/// no menu items. On a device, choosing a menu item calls the listener.
		/// </summary>
		public void SetNavigationItemSelectedListener (IOnNavigationItemSelectedListener listener) { }
		/// <summary>
		/// This stub checks nothing, while Material marks the menu item with this id as checked.
		/// </summary>
		public void SetCheckedItem (int id) { }
		public ColorStateList ItemIconTintList { get; set; }
		public ColorStateList ItemTextColor { get; set; }

		public interface IOnNavigationItemSelectedListener : IJavaObject
		{
			bool OnNavigationItemSelected (IMenuItem menuItem);
		}

		public class NavigationItemSelectedEventArgs : EventArgs
		{
			public NavigationItemSelectedEventArgs (bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
			public bool Handled { get; set; }
			public IMenuItem MenuItem { get; }
		}
	}
}

namespace Google.Android.Material.Tabs
{
	/// <summary>Tabs: with a ViewPager, one tab (a clickable TextView) per page titled by the adapter; a tab selects its page.</summary>
	[Register ("com/google/android/material/tabs/TabLayout", DoNotGenerateAcw = true)]
	public class TabLayout : HorizontalScrollView
	{
		readonly LinearLayout strip;
		readonly List<Tab> tabs = new List<Tab> ();
		AndroidX.ViewPager.Widget.ViewPager pager;
		int selected = -1;

		public TabLayout (Context context) : this (context, null) { }
		public TabLayout (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			strip = new LinearLayout (context) { Orientation = global::Android.Widget.Orientation.Horizontal };
			AddView (strip);
		}
		protected TabLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int TabCount => tabs.Count;
		public int SelectedTabPosition => selected;
		public Tab GetTabAt (int index) => index >= 0 && index < tabs.Count ? tabs [index] : null;
		public event EventHandler<TabSelectedEventArgs> TabSelected;
		public event EventHandler<TabUnselectedEventArgs> TabUnselected;
		public event EventHandler<TabReselectedEventArgs> TabReselected;
		public int TabMode { get; set; }
		public int TabGravity { get; set; }
		/// <summary>
		/// Indicator and text colours are ignored in this stub, while Material applies them to the
		/// tab strip.
		/// </summary>
		public void SetSelectedTabIndicatorColor (int color) { }
		public void SetTabTextColors (int normalColor, int selectedColor) { }

		public Tab NewTab () => new Tab (this);

		public void AddTab (Tab tab)
		{
			tab.Position = tabs.Count;
			tabs.Add (tab);
			strip.AddView (tab.view);
			if (selected < 0)
				SelectTab (tab);
		}

		public void RemoveAllTabs ()
		{
			tabs.Clear ();
			strip.RemoveAllViews ();
			selected = -1;
		}

		public void SetupWithViewPager (AndroidX.ViewPager.Widget.ViewPager viewPager) => SetupWithViewPager (viewPager, true);

		/// <summary>With autoRefresh the tabs follow an adapter the pager gets later, as on a device.</summary>
		public void SetupWithViewPager (AndroidX.ViewPager.Widget.ViewPager viewPager, bool autoRefresh)
		{
			pager = viewPager;
			if (viewPager != null) {
				viewPager.PageSelected += (s, e) => SelectTab (GetTabAt (e.Position), false);
				if (autoRefresh)
					viewPager.AddOnAdapterChangeListener (new AdapterChangeListener (this));
			}
			PopulateFromPager ();
		}

		void PopulateFromPager ()
		{
			RemoveAllTabs ();
			var adapter = pager?.Adapter;
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
				AddTab (NewTab ().SetText (adapter.GetPageTitle (i)));
			SelectTab (GetTabAt (pager.CurrentItem));
		}

		sealed class AdapterChangeListener : Java.Lang.Object, AndroidX.ViewPager.Widget.ViewPager.IOnAdapterChangeListener
		{
			readonly TabLayout tabs;
			public AdapterChangeListener (TabLayout tabs) { this.tabs = tabs; }
			public void OnAdapterChanged (AndroidX.ViewPager.Widget.ViewPager viewPager, AndroidX.ViewPager.Widget.PagerAdapter oldAdapter, AndroidX.ViewPager.Widget.PagerAdapter newAdapter)
			{
				if (tabs.pager == viewPager)
					tabs.PopulateFromPager ();
			}
		}

		internal void SelectTab (Tab tab, bool updatePager = true)
		{
			if (tab == null)
				return;
			if (tab.Position == selected) {
				TabReselected?.Invoke (this, new TabReselectedEventArgs (tab));
				return;
			}
			var old = GetTabAt (selected);
			selected = tab.Position;
			foreach (var t in tabs)
				t.view.Selected = t == tab;
			if (old != null)
				TabUnselected?.Invoke (this, new TabUnselectedEventArgs (old));
			TabSelected?.Invoke (this, new TabSelectedEventArgs (tab));
			if (updatePager && pager != null && pager.CurrentItem != tab.Position)
				pager.CurrentItem = tab.Position;
		}

		[Register ("com/google/android/material/tabs/TabLayout$Tab", DoNotGenerateAcw = true)]
		public class Tab : Java.Lang.Object
		{
			internal readonly TextView view;
			readonly TabLayout parent;
			internal Tab (TabLayout parent)
			{
				this.parent = parent;
				view = new TextView (parent.Context) { Clickable = true };
				view.Click += (s, e) => Select ();
			}
			public int Position { get; internal set; }
			public string Text { get => view.Text; set => view.Text = value; }
			public Tab SetText (string text) { view.Text = text; return this; }
			public Tab SetText (int resId) => SetText (parent.Context.GetString (resId));
			/// <summary>
			/// Icons are ignored in this stub, so a tab shows only its text, unlike Material, which
			/// shows the icon in the tab.
			/// </summary>
			public Tab SetIcon (int resId) => this;
			public Tab SetIcon (Drawable icon) => this;
			/// <summary>
			/// The custom view is only stored here and is never shown. Material puts it in the tab
			/// in place of the default text and icon.
			/// </summary>
			public Tab SetCustomView (View view) { CustomView = view; return this; }
			public View CustomView { get; private set; }
			public Java.Lang.Object Tag { get; set; }
			public bool IsSelected => parent.selected == Position;
			public void Select () => parent.SelectTab (this);
		}

		public class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs (Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}

		public class TabUnselectedEventArgs : EventArgs
		{
			public TabUnselectedEventArgs (Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}

		public class TabReselectedEventArgs : EventArgs
		{
			public TabReselectedEventArgs (Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}
	}
}
