// Stand-in for the AndroidX.Fragment binding (androidx.fragment:fragment): Fragment with its lifecycle, FragmentManager
// and FragmentTransaction (add/replace/remove/show/hide/attach/detach, back stack; committed transactions run on the
// main looper, ExecutePendingTransactions/CommitNow at once), DialogFragment (its Dialog shown and dismissed with it),
// FragmentActivity (drives its fragments with the activity lifecycle, routes results and permissions),
// FragmentStatePagerAdapter/FragmentPagerAdapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidStandIn;

namespace AndroidX.Core.App
{
	[Register ("androidx/core/app/ComponentActivity", DoNotGenerateAcw = true)]
	public class ComponentActivity : global::Android.App.Activity
	{
		public ComponentActivity () { }
		protected ComponentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace AndroidX.Activity
{
	[Register ("androidx/activity/ComponentActivity", DoNotGenerateAcw = true)]
	public class ComponentActivity : AndroidX.Core.App.ComponentActivity
	{
		public ComponentActivity () { }
		protected ComponentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public OnBackPressedDispatcher OnBackPressedDispatcher { get; } = new OnBackPressedDispatcher ();

		public override void OnBackPressed ()
		{
			if (!OnBackPressedDispatcher.Dispatch ())
				base.OnBackPressed ();
		}
	}

	[Register ("androidx/activity/OnBackPressedCallback", DoNotGenerateAcw = true)]
	public abstract class OnBackPressedCallback : Java.Lang.Object
	{
		protected OnBackPressedCallback (bool enabled) { Enabled = enabled; }
		public bool Enabled { get; set; }
		public abstract void HandleOnBackPressed ();
		public void Remove () => dispatcher?.Remove (this);
		internal OnBackPressedDispatcher dispatcher;
	}

	[Register ("androidx/activity/OnBackPressedDispatcher", DoNotGenerateAcw = true)]
	public sealed class OnBackPressedDispatcher : Java.Lang.Object
	{
		readonly List<OnBackPressedCallback> callbacks = new List<OnBackPressedCallback> ();
		public void AddCallback (OnBackPressedCallback callback) { callback.dispatcher = this; callbacks.Add (callback); }
		/// <summary>
		/// The owner is ignored, so the callback stays until Remove. AndroidX adds it only while
		/// the owner's lifecycle is started and drops it when that lifecycle is destroyed.
		/// </summary>
		public void AddCallback (Java.Lang.Object owner, OnBackPressedCallback callback) => AddCallback (callback);
		internal void Remove (OnBackPressedCallback c) => callbacks.Remove (c);
		public bool HasEnabledCallbacks () => callbacks.Any (c => c.Enabled);

		internal bool Dispatch ()
		{
			var c = callbacks.LastOrDefault (x => x.Enabled);
			if (c == null)
				return false;
			c.HandleOnBackPressed ();
			return true;
		}

		/// <summary>
		/// With no enabled callback this finishes the current activity, unlike AndroidX. There the
		/// dispatcher runs the fallback it was built with, which for an activity is its own back
		/// handling, and does nothing without one.
		/// </summary>
		public void OnBackPressed ()
		{
			if (!Dispatch ())
				Platform.CurrentActivity?.Finish ();
		}
	}
}

namespace AndroidX.Fragment.App
{
	/// <summary>A fragment: its own view inside a container of its host (activity or parent fragment), following the host's lifecycle.</summary>
	[Register ("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
	public class Fragment : Java.Lang.Object, View.IOnCreateContextMenuListener
	{
		internal const int Initializing = 0, Attached = 1, Created = 2, ViewCreated = 3, Started = 5, Resumed = 7;

		internal int state = Initializing;
		internal FragmentManager manager;
		internal FragmentManager childManager;
		internal int containerId;
		internal bool added, removing, hidden, detached, inLayout;
		readonly int contentLayoutId;

		public Fragment () { }
		public Fragment (int contentLayoutId) { this.contentLayoutId = contentLayoutId; }
		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual FragmentActivity Activity => manager?.HostActivity as FragmentActivity;
		public virtual Context Context => manager?.HostActivity;
		public virtual Bundle Arguments { get; set; }
		public virtual string Tag { get; internal set; }
		public virtual int Id => containerId;
		public virtual View View { get; internal set; }
		public virtual bool IsAdded => added && manager != null;
		public virtual bool IsDetached => detached;
		public virtual bool IsRemoving => removing;
		public virtual bool IsHidden => hidden;
		public virtual bool IsInLayout => inLayout;
		public virtual bool IsResumed => state >= Resumed;
		public virtual bool IsVisible => IsAdded && !hidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;
		/// <summary>
		/// Always false here, as is FragmentManager.IsStateSaved, unlike AndroidX, where both turn
		/// true once the host's state has been saved.
		/// </summary>
		public virtual bool IsStateSaved => false;
		public virtual bool UserVisibleHint { get; set; } = true;
		public virtual bool RetainInstance { get; set; }
		public virtual bool HasOptionsMenu { get; private set; }
		public virtual bool AllowEnterTransitionOverlap { get; set; }
		public virtual Fragment ParentFragment => manager?.ParentFragment;
		public virtual Fragment TargetFragment { get; private set; }
		public virtual int TargetRequestCode { get; private set; }
		public virtual FragmentManager ParentFragmentManager => manager ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " not associated with a fragment manager.");
		public virtual FragmentManager FragmentManager => manager;
		public virtual FragmentManager ChildFragmentManager => childManager ??= new FragmentManager (null, this);
		public virtual Resources Resources => RequireContext ().Resources;
		public virtual LayoutInflater LayoutInflater => LayoutInflater.From (RequireContext ());
		public Java.Lang.Object Host => manager?.HostActivity;

		public FragmentActivity RequireActivity () => Activity ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " not attached to an activity.");
		public Context RequireContext () => Context ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " not attached to a context.");
		public View RequireView () => View ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " did not return a View from onCreateView() or this was called before onCreateView().");
		public Bundle RequireArguments () => Arguments ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " does not have any arguments.");
		public Fragment RequireParentFragment () => ParentFragment ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " is not a child Fragment.");
		public FragmentManager RequireFragmentManager () => ParentFragmentManager;
		public string GetString (int resId) => Resources.GetString (resId);
		public string GetString (int resId, params Java.Lang.Object [] formatArgs) => Resources.GetString (resId, formatArgs);
		public string GetText (int resId) => Resources.GetText (resId);
		public Java.Lang.ICharSequence GetTextFormatted (int resId) => Resources.GetTextFormatted (resId);
		public void SetHasOptionsMenu (bool hasMenu) => HasOptionsMenu = hasMenu;
		/// <summary>
		/// Ignored here, unlike AndroidX, where a fragment with menu visibility off contributes no
		/// items to the options menu.
		/// </summary>
		public void SetMenuVisibility (bool menuVisible) { }
		public void SetTargetFragment (Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }

		public void StartActivity (Intent intent) => RequireContext ().StartActivity (intent);
		public void StartActivity (Intent intent, Bundle options) => RequireContext ().StartActivity (intent, options);
		public void StartActivityForResult (Intent intent, int requestCode) => RequireActivity ().StartActivityFromFragment (this, intent, requestCode);
		/// <summary>
		/// The options are dropped, unlike AndroidX, which hands them on when it starts the
		/// activity.
		/// </summary>
		public void StartActivityForResult (Intent intent, int requestCode, Bundle options) => StartActivityForResult (intent, requestCode);
		public void RequestPermissions (string [] permissions, int requestCode) => RequireActivity ().RequestPermissionsFromFragment (this, permissions, requestCode);
		/// <summary>
		/// Always false, unlike AndroidX, which asks the host activity whether the rationale should
		/// be shown.
		/// </summary>
		public bool ShouldShowRequestPermissionRationale (string permission) => false;

		public virtual void OnAttach (Context context) { }
		public virtual void OnAttach (Android.App.Activity activity) { }
		public virtual void OnAttachFragment (Fragment childFragment) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			=> contentLayoutId != 0 ? inflater.Inflate (contentLayoutId, container, false) : null;
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnViewStateRestored (Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnHiddenChanged (bool hidden) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual void OnLowMemory () { }
		public virtual void OnActivityResult (int requestCode, int resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (IMenuItem item) => false;
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnPrimaryNavigationFragmentChanged (bool isPrimaryNavigationFragment) { }
		public virtual LayoutInflater OnGetLayoutInflater (Bundle savedInstanceState) => LayoutInflater.From (RequireContext ());
		public virtual Android.Views.Animations.Animation OnCreateAnimation (int transit, bool enter, int nextAnim) => null;

		public override string ToString () => GetType ().Name + "{" + (Tag != null ? "tag=" + Tag : "") + (containerId != 0 ? " id=0x" + containerId.ToString ("x") : "") + "}";
	}

	/// <summary>A fragment shown as a dialog: OnCreateDialog makes the Dialog, the fragment's view is its content.</summary>
	[Register ("androidx/fragment/app/DialogFragment", DoNotGenerateAcw = true)]
	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
	{
		public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;
		bool dismissed = true, viewDestroyed;
		Dialog dialog;

		public DialogFragment () { }
		public DialogFragment (int contentLayoutId) : base (contentLayoutId) { }
		protected DialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Dialog Dialog => dialog;
		public virtual bool ShowsDialog { get; set; } = true;
		public virtual bool Cancelable { get; set; } = true;
		public int Style { get; private set; }
		public int Theme { get; private set; }
		/// <summary>
		/// Style is only stored and never applied to the dialog, unlike AndroidX. There the
		/// no-frame and no-input styles pick a panel theme, and setupDialog removes the title or
		/// makes the window unfocusable.
		/// </summary>
		public virtual void SetStyle (int style, int theme) { Style = style; Theme = theme; }
		public void SetStyle (DialogFragmentStyle style, int theme) => SetStyle ((int) style, theme);
		public Dialog RequireDialog () => dialog ?? throw new Java.Lang.IllegalStateException ("DialogFragment " + this + " does not have a Dialog.");

		public virtual void Show (FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction ().Add (this, tag).Commit ();
		}

		public virtual int Show (FragmentTransaction transaction, string tag)
		{
			dismissed = false;
			transaction.Add (this, tag);
			return transaction.Commit ();
		}

		public virtual void ShowNow (FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction ().Add (this, tag).CommitNow ();
		}

		public virtual void Dismiss () => DismissInternal (false);
		public virtual void DismissAllowingStateLoss () => DismissInternal (true);
		public virtual void DismissNow () => DismissInternal (true, true);

		void DismissInternal (bool allowStateLoss, bool now = false)
		{
			if (dismissed)
				return;
			dismissed = true;
			if (dialog != null) {
				dialog.SetOnDismissListener (null);
				dialog.Dismiss ();
			}
			if (manager != null && added) {
				var t = manager.BeginTransaction ().Remove (this);
				if (now)
					t.CommitNow ();
				else
					t.CommitAllowingStateLoss ();
			}
		}

		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) => new Dialog (RequireContext (), Theme);
		public virtual void OnCancel (IDialogInterface dialog) { }
		public virtual void OnDismiss (IDialogInterface dialog)
		{
			if (!viewDestroyed)
				DismissInternal (true);
		}

		internal void CreateDialog ()
		{
			if (!ShowsDialog || dialog != null)
				return;
			dialog = OnCreateDialog (null);
			if (dialog != null) {
				dialog.SetCancelable (Cancelable);
				dialog.OwnerActivity = Activity;
			}
		}

		internal void AttachDialogContent ()
		{
			if (dialog == null)
				return;
			viewDestroyed = false;
			if (View != null && View.Parent == null)
				dialog.SetContentView (View);
			dialog.SetOnCancelListener (this);
			dialog.SetOnDismissListener (this);
		}

		internal void ShowDialog () { if (dialog != null && !dismissed) dialog.Show (); }
		internal void HideDialog () => dialog?.Hide ();

		internal void DestroyDialog ()
		{
			viewDestroyed = true;
			if (dialog != null) {
				dialog.SetOnDismissListener (null);
				dialog.Dismiss ();
				dialog = null;
			}
			dismissed = true;
		}
	}

	/// <summary>Runs a host's fragments: transactions, back stack and the lifecycle moves.</summary>
	[Register ("androidx/fragment/app/FragmentManager", DoNotGenerateAcw = true)]
	public class FragmentManager : Java.Lang.Object
	{
		public const int PopBackStackInclusive = 1;

		readonly FragmentActivity activity;
		readonly Fragment parent;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<Fragment> active = new List<Fragment> ();
		readonly List<BackStackRecord> backStack = new List<BackStackRecord> ();
		readonly List<Action> pending = new List<Action> ();
		readonly List<IOnBackStackChangedListener> backStackListeners = new List<IOnBackStackChangedListener> ();
		bool executing, posted;
		internal int state;

		internal FragmentManager (FragmentActivity activity, Fragment parent)
		{
			this.activity = activity;
			this.parent = parent;
			state = parent?.state ?? Fragment.Initializing;
		}

		internal Context HostActivity => activity ?? parent?.Context;
		public Fragment ParentFragment => parent;
		public IList<Fragment> Fragments => added.ToList ();
		public int BackStackEntryCount => backStack.Count;
		public bool IsDestroyed => state < 0;
		public bool IsStateSaved => false;
		public Fragment PrimaryNavigationFragment { get; internal set; }

		public FragmentTransaction BeginTransaction () => new BackStackRecord (this);
		[Obsolete] public FragmentTransaction OpenTransaction () => BeginTransaction ();

		public Fragment FindFragmentById (int id)
			=> added.LastOrDefault (f => f.containerId == id) ?? active.LastOrDefault (f => f.containerId == id || f.View?.Id == id);
		public Fragment FindFragmentByTag (string tag)
			=> tag == null ? null : added.LastOrDefault (f => f.Tag == tag) ?? active.LastOrDefault (f => f.Tag == tag);
		public IBackStackEntry GetBackStackEntryAt (int index) => backStack [index];
		public void AddOnBackStackChangedListener (IOnBackStackChangedListener listener) => backStackListeners.Add (listener);
		public void RemoveOnBackStackChangedListener (IOnBackStackChangedListener listener) => backStackListeners.Remove (listener);
		public event EventHandler BackStackChanged;

		internal void Enqueue (Action op)
		{
			lock (pending) {
				pending.Add (op);
				if (posted)
					return;
				posted = true;
			}
			new Handler (Looper.MainLooper).Post (() => ExecutePendingTransactions ());
		}

		/// <summary>Runs the committed transactions now.</summary>
		public bool ExecutePendingTransactions ()
		{
			if (executing)
				return false;
			bool any = false;
			executing = true;
			try {
				while (true) {
					Action [] ops;
					lock (pending) {
						posted = false;
						if (pending.Count == 0)
							break;
						ops = pending.ToArray ();
						pending.Clear ();
					}
					foreach (var op in ops)
						op ();
					any = true;
				}
			} finally {
				executing = false;
			}
			return any;
		}

		internal void RunNow (Action op)
		{
			ExecutePendingTransactions ();
			bool was = executing;
			executing = true;
			try {
				op ();
			} finally {
				executing = was;
			}
		}

		public void PopBackStack () => Enqueue (() => PopInternal (null, 0));
		public void PopBackStack (string name, int flags) => Enqueue (() => PopInternal (name, flags));
		/// <summary>
		/// The id resolves to a null name when no entry matches or the entry has no name, so only
		/// the top entry is popped. AndroidX pops down to the entry with that id and pops nothing
		/// when none matches.
		/// </summary>
		public void PopBackStack (int id, int flags) => Enqueue (() => PopInternal (backStack.FirstOrDefault (b => b.Id == id)?.Name, flags));
		public bool PopBackStackImmediate () { ExecutePendingTransactions (); return PopInternal (null, 0); }
		public bool PopBackStackImmediate (string name, int flags) { ExecutePendingTransactions (); return PopInternal (name, flags); }

		bool PopInternal (string name, int flags)
		{
			if (backStack.Count == 0)
				return false;
			int index = backStack.Count - 1;
			if (name != null) {
				index = backStack.FindLastIndex (b => b.Name == name);
				if (index < 0)
					return false;
				if ((flags & PopBackStackInclusive) == 0)
					index++;
			}
			if (index >= backStack.Count)
				return false;
			for (int i = backStack.Count - 1; i >= index; i--) {
				var record = backStack [i];
				backStack.RemoveAt (i);
				record.Reverse ();
			}
			BackStackChangedNotify ();
			return true;
		}

		internal void PushBackStack (BackStackRecord record)
		{
			backStack.Add (record);
			BackStackChangedNotify ();
		}

		void BackStackChangedNotify ()
		{
			foreach (var l in backStackListeners.ToList ())
				l.OnBackStackChanged ();
			BackStackChanged?.Invoke (this, EventArgs.Empty);
		}

		// ---- operations ----

		internal void AddFragment (Fragment f, int containerId, string tag)
		{
			if (f.added && f.manager == this)
				throw new Java.Lang.IllegalStateException ("Fragment already added: " + f);
			f.manager = this;
			f.containerId = containerId;
			if (tag != null)
				f.Tag = tag;
			f.added = true;
			f.removing = false;
			f.detached = false;
			if (!active.Contains (f))
				active.Add (f);
			added.Add (f);
			(activity as FragmentActivity)?.OnAttachFragment (f);
			MoveToState (f, state);
		}

		internal void RemoveFragment (Fragment f)
		{
			if (!added.Remove (f) && !active.Contains (f))
				return;
			f.removing = true;
			MoveToState (f, Fragment.Initializing);
			active.Remove (f);
			f.added = false;
			f.manager = null;
			f.removing = false;
		}

		internal IEnumerable<Fragment> InContainer (int containerId) => added.Where (f => f.containerId == containerId).ToList ();

		internal void ShowFragment (Fragment f, bool show)
		{
			if (f.hidden == !show)
				return;
			f.hidden = !show;
			if (f.View != null)
				f.View.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
			f.OnHiddenChanged (f.hidden);
		}

		internal void DetachFragment (Fragment f)
		{
			if (f.detached)
				return;
			f.detached = true;
			added.Remove (f);
			MoveToState (f, Math.Min (f.state, Fragment.Created));
		}

		internal void AttachFragment (Fragment f)
		{
			if (!f.detached)
				return;
			f.detached = false;
			added.Add (f);
			MoveToState (f, state);
		}

		// ---- lifecycle ----

		internal void DispatchState (int newState)
		{
			state = newState;
			ExecutePendingTransactions ();
			foreach (var f in (newState > Fragment.Initializing ? added : active).ToList ())
				MoveToState (f, newState);
			if (newState == Fragment.Initializing)
				state = -1;
		}

		ViewGroup FindContainer (Fragment f)
		{
			if (f.containerId == 0)
				return null;
			View root = parent != null ? parent.View : (activity?.Window.DecorView);
			var v = root?.FindViewById (f.containerId);
			if (v == null)
				throw new Java.Lang.IllegalArgumentException ($"No view found for id 0x{f.containerId:x} ({AppResources.NameOf (f.containerId)}) for fragment {f}");
			return v as ViewGroup ?? throw new Java.Lang.IllegalArgumentException ("The container of " + f + " is not a ViewGroup");
		}

		internal void MoveToState (Fragment f, int newState)
		{
			if (f.detached && newState > Fragment.Created)
				newState = Fragment.Created;
			if (!f.added && !f.removing && newState > Fragment.Initializing)
				return;
			while (f.state < newState) {
				switch (f.state) {
				case Fragment.Initializing:
					f.state = Fragment.Attached;
					f.OnAttach (HostActivity);
					// OnAttach(Activity) is called here even when an override of OnAttach(Context)
					// skips its base. In AndroidX only the base OnAttach(Context) calls
					// OnAttach(Activity).
					if (HostActivity is Android.App.Activity a)
						f.OnAttach (a);
					parent?.OnAttachFragment (f);
					break;
				case Fragment.Attached:
					f.state = Fragment.Created;
					// Every creation callback here gets a null bundle, unlike AndroidX, which
					// passes the saved state when a fragment is recreated.
					f.OnCreate (null);
					f.childManager?.DispatchState (Fragment.Created);
					break;
				case Fragment.Created:
					f.state = Fragment.ViewCreated;
					var dialogFragment = f as DialogFragment;
					dialogFragment?.CreateDialog ();
					var container = FindContainer (f);
					var inflater = f.OnGetLayoutInflater (null);
					var view = f.OnCreateView (inflater, container, null);
					f.View = view;
					if (view != null) {
						if (container != null) {
							if (view.Parent == null)
								container.AddView (view);
							if (f.hidden)
								view.Visibility = ViewStates.Gone;
						}
						f.OnViewCreated (view, null);
					}
					dialogFragment?.AttachDialogContent ();
					f.OnActivityCreated (null);
					f.OnViewStateRestored (null);
					f.childManager?.DispatchState (Fragment.ViewCreated);
					break;
				case Fragment.ViewCreated:
					f.state = Fragment.Started;
					f.OnStart ();
					(f as DialogFragment)?.ShowDialog ();
					f.childManager?.DispatchState (Fragment.Started);
					break;
				case Fragment.Started:
					f.state = Fragment.Resumed;
					f.OnResume ();
					f.childManager?.DispatchState (Fragment.Resumed);
					break;
				default:
					f.state = newState;
					break;
				}
			}
			while (f.state > newState) {
				switch (f.state) {
				case Fragment.Resumed:
					f.childManager?.DispatchState (Fragment.Started);
					f.OnPause ();
					f.state = Fragment.Started;
					break;
				case Fragment.Started:
					f.childManager?.DispatchState (Fragment.ViewCreated);
					(f as DialogFragment)?.HideDialog ();
					f.OnStop ();
					f.state = Fragment.ViewCreated;
					break;
				case Fragment.ViewCreated:
					f.childManager?.DispatchState (Fragment.Created);
					f.OnDestroyView ();
					(f as DialogFragment)?.DestroyDialog ();
					if (f.View != null)
						(f.View.Parent as ViewGroup)?.RemoveView (f.View);
					f.View = null;
					f.state = Fragment.Created;
					break;
				case Fragment.Created:
					f.childManager?.DispatchState (Fragment.Initializing);
					f.childManager = null;
					f.OnDestroy ();
					f.state = Fragment.Attached;
					break;
				case Fragment.Attached:
					f.OnDetach ();
					f.state = Fragment.Initializing;
					break;
				default:
					f.state = Fragment.Created;
					break;
				}
			}
		}

		internal void DispatchActivityResult (Fragment f, int requestCode, Android.App.Result resultCode, Intent data) => f.OnActivityResult (requestCode, (int) resultCode, data);

		internal void DispatchConfigurationChanged (Configuration c)
		{
			foreach (var f in added.ToList ()) {
				f.OnConfigurationChanged (c);
				f.childManager?.DispatchConfigurationChanged (c);
			}
		}

		internal bool HandleBack ()
		{
			foreach (var f in added.AsEnumerable ().Reverse ())
				if (f.childManager != null && f.childManager.HandleBack ())
					return true;
			if (backStack.Count == 0)
				return false;
			ExecutePendingTransactions ();
			return PopInternal (null, 0);
		}

		public interface IOnBackStackChangedListener : IJavaObject
		{
			void OnBackStackChanged ();
		}

		public interface IBackStackEntry : IJavaObject
		{
			int Id { get; }
			string Name { get; }
		}

		/// <summary>
		/// No callback methods here and no way to register any, unlike AndroidX. There
		/// FragmentLifecycleCallbacks are registered on the FragmentManager and told of each
		/// fragment's lifecycle steps.
		/// </summary>
		[Register ("androidx/fragment/app/FragmentManager$FragmentLifecycleCallbacks", DoNotGenerateAcw = true)]
		public abstract class FragmentLifecycleCallbacks : Java.Lang.Object
		{
		}
	}

	[Register ("androidx/fragment/app/FragmentTransaction", DoNotGenerateAcw = true)]
	public abstract class FragmentTransaction : Java.Lang.Object
	{
		public const int TransitNone = 0, TransitFragmentOpen = 4097, TransitFragmentClose = 8194, TransitFragmentFade = 4099, TransitEnterMask = 4096, TransitExitMask = 8192;

		public abstract FragmentTransaction Add (Fragment fragment, string tag);
		public abstract FragmentTransaction Add (int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Add (int containerViewId, Fragment fragment, string tag);
		public abstract FragmentTransaction Replace (int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag);
		public abstract FragmentTransaction Remove (Fragment fragment);
		public abstract FragmentTransaction Show (Fragment fragment);
		public abstract FragmentTransaction Hide (Fragment fragment);
		public abstract FragmentTransaction Attach (Fragment fragment);
		public abstract FragmentTransaction Detach (Fragment fragment);
		public abstract FragmentTransaction AddToBackStack (string name);
		public abstract FragmentTransaction DisallowAddToBackStack ();
		public abstract FragmentTransaction SetTransition (int transit);
		public abstract FragmentTransaction SetCustomAnimations (int enter, int exit);
		public abstract FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit);
		public abstract FragmentTransaction SetReorderingAllowed (bool reorderingAllowed);
		public abstract FragmentTransaction SetPrimaryNavigationFragment (Fragment fragment);
		public abstract FragmentTransaction RunOnCommit (Action runnable);
		public abstract bool IsEmpty { get; }
		public abstract bool IsAddToBackStackAllowed { get; }
		public abstract int Commit ();
		public abstract int CommitAllowingStateLoss ();
		public abstract void CommitNow ();
		public abstract void CommitNowAllowingStateLoss ();
	}

	sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
	{
		enum Cmd { Add, Replace, Remove, Show, Hide, Attach, Detach, Primary }

		sealed class Op
		{
			public Cmd Cmd;
			public Fragment Fragment;
			public int Container;
			public string Tag;
			public List<Fragment> Removed = new List<Fragment> ();
		}

		static int nextId;
		readonly FragmentManager manager;
		readonly List<Op> ops = new List<Op> ();
		readonly List<Action> onCommit = new List<Action> ();
		bool addToBackStack, committed, allowBackStack = true;

		public BackStackRecord (FragmentManager manager) { this.manager = manager; }

		public int Id { get; private set; } = -1;
		public string Name { get; private set; }

		FragmentTransaction Do (Cmd cmd, Fragment f, int container = 0, string tag = null)
		{
			if (f == null)
				throw new Java.Lang.IllegalArgumentException ("Fragment must not be null");
			ops.Add (new Op { Cmd = cmd, Fragment = f, Container = container, Tag = tag });
			return this;
		}

		public override FragmentTransaction Add (Fragment fragment, string tag) => Do (Cmd.Add, fragment, 0, tag);
		public override FragmentTransaction Add (int containerViewId, Fragment fragment) => Do (Cmd.Add, fragment, containerViewId);
		public override FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Do (Cmd.Add, fragment, containerViewId, tag);
		public override FragmentTransaction Replace (int containerViewId, Fragment fragment) => Do (Cmd.Replace, fragment, containerViewId);
		public override FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag) => Do (Cmd.Replace, fragment, containerViewId, tag);
		public override FragmentTransaction Remove (Fragment fragment) => Do (Cmd.Remove, fragment);
		public override FragmentTransaction Show (Fragment fragment) => Do (Cmd.Show, fragment);
		public override FragmentTransaction Hide (Fragment fragment) => Do (Cmd.Hide, fragment);
		public override FragmentTransaction Attach (Fragment fragment) => Do (Cmd.Attach, fragment);
		public override FragmentTransaction Detach (Fragment fragment) => Do (Cmd.Detach, fragment);
		public override FragmentTransaction SetPrimaryNavigationFragment (Fragment fragment) { ops.Add (new Op { Cmd = Cmd.Primary, Fragment = fragment }); return this; }

		public override FragmentTransaction AddToBackStack (string name)
		{
			if (!allowBackStack)
				throw new Java.Lang.IllegalStateException ("This FragmentTransaction is not allowed to be added to the back stack.");
			addToBackStack = true;
			Name = name;
			return this;
		}

		public override FragmentTransaction DisallowAddToBackStack () { allowBackStack = false; return this; }
		/// <summary>
		/// Transitions, custom animations and reordering are accepted and dropped here. AndroidX
		/// runs the given animations when the transaction executes or is popped.
		/// </summary>
		public override FragmentTransaction SetTransition (int transit) => this;
		public override FragmentTransaction SetCustomAnimations (int enter, int exit) => this;
		public override FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit) => this;
		public override FragmentTransaction SetReorderingAllowed (bool reorderingAllowed) => this;
		public override FragmentTransaction RunOnCommit (Action runnable) { onCommit.Add (runnable); return this; }
		public override bool IsEmpty => ops.Count == 0;
		public override bool IsAddToBackStackAllowed => allowBackStack;

		void CheckCommit ()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException ("commit already called");
			committed = true;
			if (addToBackStack)
				Id = ++nextId;
		}

		public override int Commit ()
		{
			CheckCommit ();
			manager.Enqueue (Run);
			return Id;
		}

		public override int CommitAllowingStateLoss () => Commit ();

		public override void CommitNow ()
		{
			if (addToBackStack)
				throw new Java.Lang.IllegalStateException ("This transaction is already being added to the back stack");
			CheckCommit ();
			manager.RunNow (Run);
		}

		public override void CommitNowAllowingStateLoss () => CommitNow ();

		void Run ()
		{
			foreach (var op in ops) {
				switch (op.Cmd) {
				case Cmd.Add:
					manager.AddFragment (op.Fragment, op.Container, op.Tag);
					break;
				case Cmd.Replace:
					foreach (var old in manager.InContainer (op.Container)) {
						if (old == op.Fragment)
							continue;
						op.Removed.Add (old);
						manager.RemoveFragment (old);
					}
					if (!op.Fragment.added)
						manager.AddFragment (op.Fragment, op.Container, op.Tag);
					break;
				case Cmd.Remove:
					manager.RemoveFragment (op.Fragment);
					break;
				case Cmd.Show:
					manager.ShowFragment (op.Fragment, true);
					break;
				case Cmd.Hide:
					manager.ShowFragment (op.Fragment, false);
					break;
				case Cmd.Attach:
					manager.AttachFragment (op.Fragment);
					break;
				case Cmd.Detach:
					manager.DetachFragment (op.Fragment);
					break;
				case Cmd.Primary:
					manager.PrimaryNavigationFragment = op.Fragment;
					break;
				}
			}
			if (addToBackStack)
				manager.PushBackStack (this);
			foreach (var r in onCommit)
				r ();
		}

		/// <summary>Undoes the transaction (back stack pop): the ops in reverse.</summary>
		internal void Reverse ()
		{
			for (int i = ops.Count - 1; i >= 0; i--) {
				var op = ops [i];
				switch (op.Cmd) {
				case Cmd.Add:
					manager.RemoveFragment (op.Fragment);
					break;
				case Cmd.Replace:
					manager.RemoveFragment (op.Fragment);
					foreach (var old in op.Removed)
						manager.AddFragment (old, op.Container, old.Tag);
					break;
				case Cmd.Remove:
					manager.AddFragment (op.Fragment, op.Fragment.containerId, op.Fragment.Tag);
					break;
				case Cmd.Show:
					manager.ShowFragment (op.Fragment, false);
					break;
				case Cmd.Hide:
					manager.ShowFragment (op.Fragment, true);
					break;
				case Cmd.Attach:
					manager.DetachFragment (op.Fragment);
					break;
				case Cmd.Detach:
					manager.AttachFragment (op.Fragment);
					break;
				}
			}
		}
	}

	/// <summary>An activity with fragments: SupportFragmentManager follows this activity's lifecycle.</summary>
	[Register ("androidx/fragment/app/FragmentActivity", DoNotGenerateAcw = true)]
	public class FragmentActivity : AndroidX.Activity.ComponentActivity
	{
		FragmentManager fragments;
		readonly Dictionary<int, Fragment> resultFragments = new Dictionary<int, Fragment> ();
		readonly Dictionary<int, Fragment> permissionFragments = new Dictionary<int, Fragment> ();

		public FragmentActivity () { }
		protected FragmentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager (this, null);

		public virtual void OnAttachFragment (Fragment fragment) { }

		internal override void DispatchFragmentState (ActivityState state)
		{
			switch (state) {
			case ActivityState.Created: SupportFragmentManager.DispatchState (Fragment.ViewCreated); break;
			case ActivityState.Started: SupportFragmentManager.DispatchState (Fragment.Started); break;
			case ActivityState.Resumed: SupportFragmentManager.DispatchState (Fragment.Resumed); break;
			case ActivityState.Paused: SupportFragmentManager.DispatchState (Fragment.Started); break;
			case ActivityState.Stopped: SupportFragmentManager.DispatchState (Fragment.ViewCreated); break;
			case ActivityState.Destroyed: SupportFragmentManager.DispatchState (Fragment.Initializing); break;
			}
		}

		/// <summary>Back: the fragments' back stack first, then the activity.</summary>
		public override void OnBackPressed ()
		{
			if (OnBackPressedDispatcher.HasEnabledCallbacks () || !SupportFragmentManager.HandleBack ())
				base.OnBackPressed ();
		}

		public override void OnConfigurationChanged (Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
			SupportFragmentManager.DispatchConfigurationChanged (newConfig);
			Window.DecorView.DispatchConfigurationChanged (newConfig);
		}

		internal void StartActivityFromFragment (Fragment fragment, Intent intent, int requestCode)
		{
			// The request code reaches the activity unchanged and is matched back to the fragment
			// only by its value, unlike AndroidX. AndroidX packs the fragment's index into the
			// upper bits and throws for codes that need more than 16 bits.
			if (requestCode >= 0)
				resultFragments [requestCode] = fragment;
			StartActivityForResult (intent, requestCode);
		}

		internal void RequestPermissionsFromFragment (Fragment fragment, string [] permissions, int requestCode)
		{
			permissionFragments [requestCode] = fragment;
			RequestPermissions (permissions, requestCode);
		}

		internal override void PerformActivityResult (int requestCode, Android.App.Result resultCode, Intent data)
		{
			if (resultFragments.TryGetValue (requestCode, out var f)) {
				resultFragments.Remove (requestCode);
				f.OnActivityResult (requestCode, (int) resultCode, data);
				return;
			}
			base.PerformActivityResult (requestCode, resultCode, data);
		}

		public override void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults)
		{
			if (permissionFragments.TryGetValue (requestCode, out var f)) {
				permissionFragments.Remove (requestCode);
				f.OnRequestPermissionsResult (requestCode, permissions, grantResults);
			}
		}
	}

	/// <summary>Pages that are fragments; pages out of reach are removed (state pager) or detached (pager).</summary>
	[Register ("androidx/fragment/app/FragmentStatePagerAdapter", DoNotGenerateAcw = true)]
	public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
	{
		public const int BehaviorSetUserVisibleHint = 0, BehaviorResumeOnlyCurrentFragment = 1;
		readonly FragmentManager manager;
		readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment> ();
		FragmentTransaction current;

		protected FragmentStatePagerAdapter (FragmentManager fm) : this (fm, BehaviorSetUserVisibleHint) { }
		/// <summary>
		/// The behavior is ignored, so every page follows the manager up to resumed. In AndroidX,
		/// BehaviorResumeOnlyCurrentFragment holds pages other than the current one at started.
		/// </summary>
		protected FragmentStatePagerAdapter (FragmentManager fm, int behavior) { manager = fm; }
		protected FragmentStatePagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract Fragment GetItem (int position);

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			if (fragments.TryGetValue (position, out var existing))
				return existing;
			if (container.Id == View.NoId)
				container.Id = View.GenerateViewId ();
			var f = GetItem (position);
			f.UserVisibleHint = false;
			fragments [position] = f;
			(current ??= manager.BeginTransaction ()).Add (container.Id, f);
			return f;
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object)
		{
			fragments.Remove (position);
			(current ??= manager.BeginTransaction ()).Remove ((Fragment) @object);
		}

		public override void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object @object)
		{
			foreach (var f in fragments.Values)
				f.UserVisibleHint = f == @object;
		}

		public override void FinishUpdate (ViewGroup container)
		{
			var t = current;
			current = null;
			t?.CommitNowAllowingStateLoss ();
		}

		public override bool IsViewFromObject (View view, Java.Lang.Object @object) => ((Fragment) @object).View == view;
		/// <summary>
		/// An empty bundle, and RestoreState does nothing, unlike AndroidX, which saves each page
		/// fragment's state and gives it back to the recreated pages.
		/// </summary>
		public override IParcelable SaveState () => new Bundle ();
		public override void RestoreState (IParcelable state, Java.Lang.ClassLoader loader) { }
	}

	/// <summary>
	/// Pages are added and removed exactly as in the state adapter, and GetItemId is never
	/// consulted. AndroidX's FragmentPagerAdapter detaches a page that goes out of reach and finds
	/// it again by a tag built from the container id and GetItemId.
	/// </summary>
	[Register ("androidx/fragment/app/FragmentPagerAdapter", DoNotGenerateAcw = true)]
	public abstract class FragmentPagerAdapter : FragmentStatePagerAdapter
	{
		protected FragmentPagerAdapter (FragmentManager fm) : base (fm) { }
		protected FragmentPagerAdapter (FragmentManager fm, int behavior) : base (fm, behavior) { }
		protected FragmentPagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual long GetItemId (int position) => position;
	}
}

namespace Java.Lang
{
	[Register ("java/lang/ClassLoader", DoNotGenerateAcw = true)]
	public abstract class ClassLoader : Object
	{
	}
}
