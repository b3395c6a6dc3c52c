// Stand-in for the AndroidX.RecyclerView binding: RecyclerView asks its adapter for the item count and each item's
// view type, creates view holders (reused per view type) and binds every item, on SetAdapter/SetLayoutManager and on
// the adapter's Notify* calls; LinearLayoutManager/GridLayoutManager lay the items out in a list or grid; item
// decorations, scroll listeners, OrientationHelper and SnapHelper are kept and answered from the laid-out items.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace AndroidX.RecyclerView.Widget
{
	[Register ("androidx/recyclerview/widget/RecyclerView", DoNotGenerateAcw = true)]
	public class RecyclerView : ViewGroup
	{
		public const int NoPosition = -1;
		public const long NoId = -1;
		public const int InvalidType = -1;
		public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
		public const int Horizontal = 0, Vertical = 1;

		Adapter adapter;
		LayoutManager layout;
		readonly Observer observer;
		readonly List<ViewHolder> holders = new List<ViewHolder> ();
		readonly Dictionary<int, Stack<ViewHolder>> pool = new Dictionary<int, Stack<ViewHolder>> ();
		readonly List<ItemDecoration> decorations = new List<ItemDecoration> ();
		readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener> ();
		bool populating, again;

		public RecyclerView (Context context) : this (context, null) { }
		public RecyclerView (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		public RecyclerView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
			observer = new Observer (this);
		}
		protected RecyclerView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { observer = new Observer (this); }

		public virtual bool HasFixedSize { get; set; }
		public void SetHasFixedSize (bool hasFixedSize) => HasFixedSize = hasFixedSize;
		public virtual bool NestedScrollingEnabled { get; set; } = true;
		public ItemAnimator GetItemAnimator () => itemAnimator;
		ItemAnimator itemAnimator;
		public virtual void SetItemAnimator (ItemAnimator animator) => itemAnimator = animator;
		public int ScrollState { get; private set; }
		public int ItemDecorationCount => decorations.Count;
		public virtual State StateValue { get; } = new State ();

		public Adapter GetAdapter () => adapter;
		public virtual void SetAdapter (Adapter value)
		{
			if (adapter != null) {
				adapter.UnregisterAdapterDataObserver (observer);
				Clear (true);
				adapter.OnDetachedFromRecyclerView (this);
			}
			adapter = value;
			pool.Clear ();
			if (adapter != null) {
				adapter.RegisterAdapterDataObserver (observer);
				adapter.OnAttachedToRecyclerView (this);
			}
			Populate ();
		}

		/// <summary>
		/// The second argument is ignored and the old adapter's views are always recycled, as with
		/// SetAdapter; AndroidX keeps the existing views in the pool when
		/// removeAndRecycleExistingViews is false.
		/// </summary>
		public virtual void SwapAdapter (Adapter value, bool removeAndRecycleExistingViews) => SetAdapter (value);

		public LayoutManager GetLayoutManager () => layout;
		public virtual void SetLayoutManager (LayoutManager value)
		{
			layout?.Attach (null);
			layout = value;
			layout?.Attach (this);
			Populate ();
		}

		public void AddItemDecoration (ItemDecoration decor) { decorations.Add (decor); RequestLayout (); }
		public void AddItemDecoration (ItemDecoration decor, int index) { decorations.Insert (index < 0 ? decorations.Count : index, decor); RequestLayout (); }
		public void RemoveItemDecoration (ItemDecoration decor) { decorations.Remove (decor); RequestLayout (); }
		public ItemDecoration GetItemDecorationAt (int index) => decorations [index];
		public void AddOnScrollListener (OnScrollListener listener) => scrollListeners.Add (listener);
		public void RemoveOnScrollListener (OnScrollListener listener) => scrollListeners.Remove (listener);
		public void ClearOnScrollListeners () => scrollListeners.Clear ();
		public event EventHandler<ScrollChangeEventArgs> ScrollChange;
		/// <summary>
		/// This stub drops the listener, so it never sees any touch events; AndroidX keeps it and
		/// routes intercepted touches to it.
		/// </summary>
		public void AddOnItemTouchListener (IOnItemTouchListener listener) { }
		public void RemoveOnItemTouchListener (IOnItemTouchListener listener) { }

		/// <summary>The holders of the items, in adapter order.</summary>
		internal IReadOnlyList<ViewHolder> Holders => holders;

		public ViewHolder GetChildViewHolder (View child) => holders.FirstOrDefault (h => h.ItemView == child) ?? throw new Java.Lang.IllegalArgumentException ("View " + child + " is not a direct child of " + this);
		public int GetChildAdapterPosition (View child) => holders.FirstOrDefault (h => h.ItemView == child)?.AdapterPosition ?? NoPosition;
		public int GetChildLayoutPosition (View child) => GetChildAdapterPosition (child);
		public ViewHolder FindViewHolderForAdapterPosition (int position) => holders.FirstOrDefault (h => h.AdapterPosition == position);
		public ViewHolder FindViewHolderForLayoutPosition (int position) => FindViewHolderForAdapterPosition (position);
		public ViewHolder FindViewHolderForItemId (long id) => holders.FirstOrDefault (h => h.ItemId == id);
		public ViewHolder FindContainingViewHolder (View view)
		{
			for (var v = view; v != null; v = v.Parent as View)
				if (v.Parent == this)
					return holders.FirstOrDefault (h => h.ItemView == v);
			return null;
		}

		public View FindChildViewUnder (float x, float y)
		{
			for (int i = ChildCount - 1; i >= 0; i--) {
				var c = GetChildAt (i);
				if (x >= c.Left + c.TranslationX && x <= c.Right + c.TranslationX && y >= c.Top + c.TranslationY && y <= c.Bottom + c.TranslationY)
					return c;
			}
			return null;
		}

		public virtual void ScrollToPosition (int position)
		{
			layout?.ScrollToPosition (position);
			DispatchScrolled (0, 0);
		}

		public virtual void SmoothScrollToPosition (int position)
		{
			if (layout == null)
				return;
			// The position is reached at once, with no animation: the scroll state goes to
			// settling and straight back to idle. AndroidX animates the scroll over several frames
			// before it returns to idle.
			layout.SmoothScrollToPosition (this, StateValue, position);
			SetScrollState (ScrollStateSettling);
			DispatchScrolled (0, 0);
			SetScrollState (ScrollStateIdle);
		}

		public override void ScrollBy (int x, int y)
		{
			// This stub moves the view's own ScrollX and ScrollY on both axes, whatever the layout
			// manager allows, and stops only at zero. AndroidX offsets the children instead,
			// scrolls only the axes the layout manager can scroll and stops at the end of the
			// content.
			ScrollX = Math.Max (0, ScrollX + x);
			ScrollY = Math.Max (0, ScrollY + y);
			DispatchScrolled (x, y);
		}

		public virtual void SmoothScrollBy (int dx, int dy)
		{
			SetScrollState (ScrollStateSettling);
			ScrollBy (dx, dy);
			SetScrollState (ScrollStateIdle);
		}

		public virtual void StopScroll () => SetScrollState (ScrollStateIdle);

		void SetScrollState (int s)
		{
			if (ScrollState == s)
				return;
			ScrollState = s;
			foreach (var l in scrollListeners.ToList ())
				l.OnScrollStateChanged (this, s);
		}

		void DispatchScrolled (int dx, int dy)
		{
			foreach (var l in scrollListeners.ToList ())
				l.OnScrolled (this, dx, dy);
			ScrollChange?.Invoke (this, new ScrollChangeEventArgs (this, ScrollX, ScrollY, ScrollX - dx, ScrollY - dy));
		}

		void Clear (bool recycle)
		{
			foreach (var h in holders.ToList ()) {
				RemoveView (h.ItemView);
				adapter?.OnViewDetachedFromWindow (h);
				h.position = NoPosition;
				if (recycle && adapter != null) {
					adapter.OnViewRecycled (h);
					if (h.IsRecyclable) {
						if (!pool.TryGetValue (h.ItemViewType, out var s))
							pool [h.ItemViewType] = s = new Stack<ViewHolder> ();
						s.Push (h);
					}
				}
			}
			holders.Clear ();
		}

		/// <summary>Creates (or reuses) and binds a view holder for every item of the adapter.</summary>
		internal void Populate ()
		{
			var main = Looper.MainLooper;
			if (!main.IsCurrentThread && !main.IsUnbound) {
				new Handler (main).Post (Populate);
				return;
			}
			if (populating) {
				again = true;
				return;
			}
			populating = true;
			try {
				do {
					again = false;
					Clear (true);
					if (adapter == null || layout == null)
						break;
					int count = adapter.ItemCount;
					StateValue.ItemCount = count;
					// Every item of the adapter gets a bound holder and an attached child here,
					// not just the ones on screen. AndroidX creates and binds only the visible
					// items and a few cached ones.
					for (int i = 0; i < count; i++) {
						int type = adapter.GetItemViewType (i);
						ViewHolder h = pool.TryGetValue (type, out var s) && s.Count > 0 ? s.Pop () : null;
						if (h == null) {
							h = adapter.OnCreateViewHolder (this, type) ?? throw new Java.Lang.IllegalStateException ("ViewHolder views must not be null");
							h.itemViewType = type;
						}
						h.position = i;
						h.itemId = adapter.HasStableIds ? adapter.GetItemId (i) : NoId;
						h.owner = this;
						adapter.OnBindViewHolder (h, i, new List<Java.Lang.Object> ());
						holders.Add (h);
						if (h.ItemView.Parent != null)
							(h.ItemView.Parent as ViewGroup)?.RemoveView (h.ItemView);
						AddView (h.ItemView, h.ItemView.LayoutParameters ?? layout.GenerateDefaultLayoutParams ());
						adapter.OnViewAttachedToWindow (h);
					}
				} while (again);
			} finally {
				populating = false;
			}
			RequestLayout ();
			DispatchScrolled (0, 0);
		}

		internal void Rebind (int start, int count, Java.Lang.Object payload)
		{
			if (populating || adapter == null) {
				again = true;
				return;
			}
			foreach (var h in holders.Where (h => h.position >= start && h.position < start + count).ToList ())
				adapter.OnBindViewHolder (h, h.position, payload == null ? new List<Java.Lang.Object> () : new List<Java.Lang.Object> { payload });
		}

		internal override StackOrientation Stack => layout is LinearLayoutManager l && !(layout is GridLayoutManager) ? (l.Orientation == Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical) : StackOrientation.Vertical;

		internal override void LayoutChildren (int width, int height)
		{
			// A grid always fills rows from top to bottom here, even when its orientation is
			// horizontal, and with one span it falls back to a plain vertical stack. AndroidX
			// fills columns for a horizontal grid.
			if (layout is GridLayoutManager grid && grid.SpanCount > 1) {
				int spans = grid.SpanCount, col = 0, y = PaddingTop, rowHeight = 0;
				int cell = (width - PaddingLeft - PaddingRight) / spans;
				for (int i = 0; i < holders.Count; i++) {
					var v = holders [i].ItemView;
					int span = Math.Max (1, Math.Min (spans, grid.GetSpanSizeLookup ().GetSpanSize (i)));
					if (col + span > spans) { col = 0; y += rowHeight; rowHeight = 0; }
					var (cw, ch) = MeasureChildFor (v, cell * span, height);
					v.Layout (PaddingLeft + col * cell, y, PaddingLeft + col * cell + cell * span, y + ch);
					rowHeight = Math.Max (rowHeight, ch);
					col += span;
				}
				return;
			}
			base.LayoutChildren (width, height);
		}

		sealed class Observer : AdapterDataObserver
		{
			readonly RecyclerView owner;
			public Observer (RecyclerView owner) { this.owner = owner; }
			public override void OnChanged () => owner.Populate ();
			public override void OnItemRangeChanged (int positionStart, int itemCount) => owner.Rebind (positionStart, itemCount, null);
			public override void OnItemRangeChanged (int positionStart, int itemCount, Java.Lang.Object payload) => owner.Rebind (positionStart, itemCount, payload);
			/// <summary>
			/// Inserts, removals and moves rebuild the whole list here, with no animation. AndroidX
			/// updates only the affected range and animates it.
			/// </summary>
			public override void OnItemRangeInserted (int positionStart, int itemCount) => owner.Populate ();
			public override void OnItemRangeRemoved (int positionStart, int itemCount) => owner.Populate ();
			public override void OnItemRangeMoved (int fromPosition, int toPosition, int itemCount) => owner.Populate ();
		}

		public interface IOnItemTouchListener : IJavaObject
		{
			bool OnInterceptTouchEvent (RecyclerView rv, MotionEvent e);
			void OnRequestDisallowInterceptTouchEvent (bool disallowIntercept);
			void OnTouchEvent (RecyclerView rv, MotionEvent e);
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$AdapterDataObserver", DoNotGenerateAcw = true)]
		public abstract class AdapterDataObserver : Java.Lang.Object
		{
			public virtual void OnChanged () { }
			public virtual void OnItemRangeChanged (int positionStart, int itemCount) { }
			public virtual void OnItemRangeChanged (int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged (positionStart, itemCount);
			public virtual void OnItemRangeInserted (int positionStart, int itemCount) { }
			public virtual void OnItemRangeRemoved (int positionStart, int itemCount) { }
			public virtual void OnItemRangeMoved (int fromPosition, int toPosition, int itemCount) { }
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$Adapter", DoNotGenerateAcw = true)]
		public abstract class Adapter : Java.Lang.Object
		{
			readonly List<AdapterDataObserver> observers = new List<AdapterDataObserver> ();

			protected Adapter () { }
			protected Adapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder (ViewHolder holder, int position);
			public virtual void OnBindViewHolder (ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder (holder, position);
			public virtual int GetItemViewType (int position) => 0;
			public virtual long GetItemId (int position) => NoId;
			public virtual bool HasStableIds { get; private set; }
			/// <summary>
			/// This stub has no check, unlike AndroidX, which throws IllegalStateException when
			/// observers are already registered.
			/// </summary>
			public void SetHasStableIds (bool hasStableIds) => HasStableIds = hasStableIds;
			public bool HasObservers => observers.Count > 0;
			public virtual void OnViewRecycled (Java.Lang.Object holder) { }
			public virtual bool OnFailedToRecycleView (Java.Lang.Object holder) => false;
			public virtual void OnViewAttachedToWindow (Java.Lang.Object holder) { }
			public virtual void OnViewDetachedFromWindow (Java.Lang.Object holder) { }
			public virtual void OnAttachedToRecyclerView (RecyclerView recyclerView) { }
			public virtual void OnDetachedFromRecyclerView (RecyclerView recyclerView) { }
			public virtual void RegisterAdapterDataObserver (AdapterDataObserver observer) => observers.Add (observer);
			public virtual void UnregisterAdapterDataObserver (AdapterDataObserver observer) => observers.Remove (observer);

			void Each (Action<AdapterDataObserver> a) { foreach (var o in observers.ToList ()) a (o); }
			public void NotifyDataSetChanged () => Each (o => o.OnChanged ());
			public void NotifyItemChanged (int position) => Each (o => o.OnItemRangeChanged (position, 1));
			public void NotifyItemChanged (int position, Java.Lang.Object payload) => Each (o => o.OnItemRangeChanged (position, 1, payload));
			public void NotifyItemRangeChanged (int positionStart, int itemCount) => Each (o => o.OnItemRangeChanged (positionStart, itemCount));
			public void NotifyItemRangeChanged (int positionStart, int itemCount, Java.Lang.Object payload) => Each (o => o.OnItemRangeChanged (positionStart, itemCount, payload));
			public void NotifyItemInserted (int position) => Each (o => o.OnItemRangeInserted (position, 1));
			public void NotifyItemRangeInserted (int positionStart, int itemCount) => Each (o => o.OnItemRangeInserted (positionStart, itemCount));
			public void NotifyItemRemoved (int position) => Each (o => o.OnItemRangeRemoved (position, 1));
			public void NotifyItemRangeRemoved (int positionStart, int itemCount) => Each (o => o.OnItemRangeRemoved (positionStart, itemCount));
			public void NotifyItemMoved (int fromPosition, int toPosition) => Each (o => o.OnItemRangeMoved (fromPosition, toPosition, 1));
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$ViewHolder", DoNotGenerateAcw = true)]
		public abstract class ViewHolder : Java.Lang.Object
		{
			internal int position = NoPosition, itemViewType = InvalidType;
			internal long itemId = NoId;
			internal RecyclerView owner;

			protected ViewHolder (View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException ("itemView may not be null"); }
			protected ViewHolder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			public View ItemView { get; }
			public int AdapterPosition => position;
			public int BindingAdapterPosition => position;
			public int AbsoluteAdapterPosition => position;
			public int LayoutPosition => position;
			public int OldPosition => NoPosition;
			public int ItemViewType => itemViewType;
			public long ItemId => itemId;
			public bool IsRecyclable { get; private set; } = true;
			public void SetIsRecyclable (bool recyclable) => IsRecyclable = recyclable;
			public Adapter BindingAdapter => owner?.adapter;
			public override string ToString () => "ViewHolder{position=" + position + "}";
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$LayoutManager", DoNotGenerateAcw = true)]
		public abstract class LayoutManager : Java.Lang.Object
		{
			internal RecyclerView recycler;
			protected LayoutManager () { }
			protected LayoutManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			internal void Attach (RecyclerView r) => recycler = r;
			public abstract LayoutParams GenerateDefaultLayoutParams ();
			public virtual bool CanScrollHorizontally () => false;
			public virtual bool CanScrollVertically () => false;
			public int ItemCount => recycler?.adapter?.ItemCount ?? 0;
			public int ChildCount => recycler?.ChildCount ?? 0;
			public View GetChildAt (int index) => recycler?.GetChildAt (index);
			public int Width => recycler?.Width ?? 0;
			public int Height => recycler?.Height ?? 0;
			public int PaddingLeft => recycler?.PaddingLeft ?? 0;
			public int PaddingRight => recycler?.PaddingRight ?? 0;
			public int PaddingTop => recycler?.PaddingTop ?? 0;
			public int PaddingBottom => recycler?.PaddingBottom ?? 0;
			public bool IsAttachedToWindow => recycler?.IsAttachedToWindow ?? false;
			public int GetPosition (View view) => recycler?.GetChildAdapterPosition (view) ?? NoPosition;
			public int GetItemViewType (View view) => recycler?.GetChildViewHolder (view).ItemViewType ?? InvalidType;
			public virtual View FindViewByPosition (int position) => recycler?.FindViewHolderForAdapterPosition (position)?.ItemView;
			public virtual void ScrollToPosition (int position) { }
			public virtual void SmoothScrollToPosition (RecyclerView recyclerView, State state, int position) => ScrollToPosition (position);
			/// <summary>
			/// In this stub the decorated sizes and edges leave out decoration insets. AndroidX
			/// adds the offsets from each ItemDecoration.GetItemOffsets.
			/// </summary>
			public int GetDecoratedMeasuredWidth (View child) => child.MeasuredWidth;
			public int GetDecoratedMeasuredHeight (View child) => child.MeasuredHeight;
			public int GetDecoratedLeft (View child) => child.Left;
			public int GetDecoratedTop (View child) => child.Top;
			public int GetDecoratedRight (View child) => child.Right;
			public int GetDecoratedBottom (View child) => child.Bottom;
			public virtual bool IsAutoMeasureEnabled { get; set; } = true;
			public void RequestLayout () => recycler?.RequestLayout ();
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public LayoutParams (MarginLayoutParams source) : base (source) { }
			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs) { }
			/// <summary>
			/// Both positions are always NoPosition in this stub. AndroidX returns the position of
			/// the view's holder.
			/// </summary>
			public int ViewAdapterPosition => NoPosition;
			public int ViewLayoutPosition => NoPosition;
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$State", DoNotGenerateAcw = true)]
		public class State : Java.Lang.Object
		{
			public int ItemCount { get; internal set; }
			public bool IsPreLayout => false;
			public bool WillRunPredictiveAnimations () => false;
			public bool DidStructureChange () => false;
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$ItemDecoration", DoNotGenerateAcw = true)]
		public abstract class ItemDecoration : Java.Lang.Object
		{
			protected ItemDecoration () { }
			protected ItemDecoration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public virtual void GetItemOffsets (Rect outRect, View view, RecyclerView parent, State state) => outRect.Set (0, 0, 0, 0);
			public virtual void OnDraw (Canvas c, RecyclerView parent, State state) { }
			public virtual void OnDrawOver (Canvas c, RecyclerView parent, State state) { }
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$OnScrollListener", DoNotGenerateAcw = true)]
		public abstract class OnScrollListener : Java.Lang.Object
		{
			protected OnScrollListener () { }
			protected OnScrollListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public virtual void OnScrollStateChanged (RecyclerView recyclerView, int newState) { }
			public virtual void OnScrolled (RecyclerView recyclerView, int dx, int dy) { }
		}

		[Register ("androidx/recyclerview/widget/RecyclerView$ItemAnimator", DoNotGenerateAcw = true)]
		public abstract class ItemAnimator : Java.Lang.Object
		{
			/// <summary>
			/// The durations start at zero and this stub runs no animations. The AndroidX item
			/// animator starts with non-zero defaults and animates changes.
			/// </summary>
			public long ChangeDuration { get; set; }
			public long AddDuration { get; set; }
			public long RemoveDuration { get; set; }
			public long MoveDuration { get; set; }
		}
	}

	[Register ("androidx/recyclerview/widget/DefaultItemAnimator", DoNotGenerateAcw = true)]
	public class DefaultItemAnimator : RecyclerView.ItemAnimator
	{
	}

	[Register ("androidx/recyclerview/widget/DividerItemDecoration", DoNotGenerateAcw = true)]
	public class DividerItemDecoration : RecyclerView.ItemDecoration
	{
		public const int Horizontal = 0, Vertical = 1;
		/// <summary>
		/// The orientation and drawable are ignored and no dividers are drawn. AndroidX draws a
		/// divider between items.
		/// </summary>
		public DividerItemDecoration (Context context, int orientation) { }
		public void SetDrawable (Android.Graphics.Drawables.Drawable drawable) { }
	}

	[Register ("androidx/recyclerview/widget/LinearLayoutManager", DoNotGenerateAcw = true)]
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0, Vertical = 1, InvalidOffset = int.MinValue;

		public LinearLayoutManager (Context context) : this (context, Vertical, false) { }
		public LinearLayoutManager (Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
		/// <summary>
		/// The attributes are ignored, so this always gives a vertical, non-reversed list. AndroidX
		/// reads the orientation and reverse settings from the attributes.
		/// </summary>
		public LinearLayoutManager (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this (context) { }
		protected LinearLayoutManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual int Orientation { get; set; }
		/// <summary>
		/// ReverseLayout and StackFromEnd are only stored; the layout ignores them. AndroidX lays
		/// the items out from the end when they are set.
		/// </summary>
		public virtual bool ReverseLayout { get; set; }
		public virtual bool StackFromEnd { get; set; }
		public int InitialPrefetchItemCount { get; set; }
		public override RecyclerView.LayoutParams GenerateDefaultLayoutParams ()
			=> Orientation == Horizontal ? new RecyclerView.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent) : new RecyclerView.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		public override bool CanScrollHorizontally () => Orientation == Horizontal;
		public override bool CanScrollVertically () => Orientation == Vertical;

		int Start (View v) => Orientation == Horizontal ? v.Left - (recycler?.ScrollX ?? 0) : v.Top - (recycler?.ScrollY ?? 0);
		int End (View v) => Orientation == Horizontal ? v.Right - (recycler?.ScrollX ?? 0) : v.Bottom - (recycler?.ScrollY ?? 0);
		int Extent => Orientation == Horizontal ? Width : Height;

		/// <summary>Items on screen, from the laid-out holders (all items when the list is not laid out yet).</summary>
		IEnumerable<RecyclerView.ViewHolder> Visible (bool completely)
		{
			var hs = recycler?.Holders ?? new List<RecyclerView.ViewHolder> ();
			// When the list has no size yet, every item counts as visible here, so the
			// Find*VisibleItemPosition methods give the first and last items. AndroidX gives
			// NoPosition when no children are laid out.
			if (Extent <= 0)
				return hs;
			return hs.Where (h => completely ? Start (h.ItemView) >= 0 && End (h.ItemView) <= Extent : End (h.ItemView) > 0 && Start (h.ItemView) < Extent);
		}

		public int FindFirstVisibleItemPosition () => Visible (false).Select (h => h.AdapterPosition).DefaultIfEmpty (RecyclerView.NoPosition).First ();
		public int FindLastVisibleItemPosition () => Visible (false).Select (h => h.AdapterPosition).DefaultIfEmpty (RecyclerView.NoPosition).Last ();
		public int FindFirstCompletelyVisibleItemPosition () => Visible (true).Select (h => h.AdapterPosition).DefaultIfEmpty (RecyclerView.NoPosition).First ();
		public int FindLastCompletelyVisibleItemPosition () => Visible (true).Select (h => h.AdapterPosition).DefaultIfEmpty (RecyclerView.NoPosition).Last ();

		public override void ScrollToPosition (int position) => ScrollToPositionWithOffset (position, 0);

		public virtual void ScrollToPositionWithOffset (int position, int offset)
		{
			var v = FindViewByPosition (position);
			if (v == null || recycler == null)
				return;
			if (Orientation == Horizontal)
				recycler.ScrollX = Math.Max (0, v.Left - offset);
			else
				recycler.ScrollY = Math.Max (0, v.Top - offset);
		}
	}

	[Register ("androidx/recyclerview/widget/GridLayoutManager", DoNotGenerateAcw = true)]
	public class GridLayoutManager : LinearLayoutManager
	{
		SpanSizeLookup lookup = new DefaultSpanSizeLookup ();

		public GridLayoutManager (Context context, int spanCount) : base (context) { SpanCount = spanCount; }
		public GridLayoutManager (Context context, int spanCount, int orientation, bool reverseLayout) : base (context, orientation, reverseLayout) { SpanCount = spanCount; }
		protected GridLayoutManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual int SpanCount { get; set; }
		public SpanSizeLookup GetSpanSizeLookup () => lookup;
		public void SetSpanSizeLookup (SpanSizeLookup spanSizeLookup) => lookup = spanSizeLookup ?? new DefaultSpanSizeLookup ();

		[Register ("androidx/recyclerview/widget/GridLayoutManager$SpanSizeLookup", DoNotGenerateAcw = true)]
		public abstract class SpanSizeLookup : Java.Lang.Object
		{
			protected SpanSizeLookup () { }
			protected SpanSizeLookup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
			public abstract int GetSpanSize (int position);
			/// <summary>
			/// This stub is right only when every item spans one column. AndroidX adds up the span
			/// sizes of the preceding items.
			/// </summary>
			public virtual int GetSpanIndex (int position, int spanCount) => position % spanCount;
		}

		[Register ("androidx/recyclerview/widget/GridLayoutManager$DefaultSpanSizeLookup", DoNotGenerateAcw = true)]
		public sealed class DefaultSpanSizeLookup : SpanSizeLookup
		{
			public override int GetSpanSize (int position) => 1;
		}
	}

	/// <summary>Edges of items along the layout's orientation.</summary>
	[Register ("androidx/recyclerview/widget/OrientationHelper", DoNotGenerateAcw = true)]
	public abstract class OrientationHelper : Java.Lang.Object
	{
		public const int Horizontal = 0, Vertical = 1;
		protected readonly RecyclerView.LayoutManager layoutManager;
		OrientationHelper (RecyclerView.LayoutManager lm) { layoutManager = lm; }

		public static OrientationHelper CreateHorizontalHelper (RecyclerView.LayoutManager layoutManager) => new Impl (layoutManager, true);
		public static OrientationHelper CreateVerticalHelper (RecyclerView.LayoutManager layoutManager) => new Impl (layoutManager, false);
		public static OrientationHelper CreateOrientationHelper (RecyclerView.LayoutManager layoutManager, int orientation) => new Impl (layoutManager, orientation == Horizontal);

		public abstract int GetDecoratedStart (View view);
		public abstract int GetDecoratedEnd (View view);
		public abstract int GetDecoratedMeasurement (View view);
		public abstract int StartAfterPadding { get; }
		public abstract int EndAfterPadding { get; }
		public abstract int End { get; }
		public abstract int TotalSpace { get; }

		sealed class Impl : OrientationHelper
		{
			readonly bool horizontal;
			public Impl (RecyclerView.LayoutManager lm, bool horizontal) : base (lm) { this.horizontal = horizontal; }
			int Scroll => horizontal ? layoutManager.recycler?.ScrollX ?? 0 : layoutManager.recycler?.ScrollY ?? 0;
			public override int GetDecoratedStart (View view) => (horizontal ? view.Left : view.Top) - Scroll;
			public override int GetDecoratedEnd (View view) => (horizontal ? view.Right : view.Bottom) - Scroll;
			public override int GetDecoratedMeasurement (View view) => horizontal ? view.Width : view.Height;
			public override int StartAfterPadding => horizontal ? layoutManager.PaddingLeft : layoutManager.PaddingTop;
			public override int EndAfterPadding => horizontal ? layoutManager.Width - layoutManager.PaddingRight : layoutManager.Height - layoutManager.PaddingBottom;
			public override int End => horizontal ? layoutManager.Width : layoutManager.Height;
			public override int TotalSpace => EndAfterPadding - StartAfterPadding;
		}
	}

	[Register ("androidx/recyclerview/widget/SnapHelper", DoNotGenerateAcw = true)]
	public abstract class SnapHelper : Java.Lang.Object
	{
		RecyclerView recycler;
		/// <summary>
		/// Only the reference is stored; no scroll or fling listener is installed, so nothing ever
		/// snaps. AndroidX hooks into the list and snaps after flings.
		/// </summary>
		public virtual void AttachToRecyclerView (RecyclerView recyclerView) => recycler = recyclerView;
		public abstract int [] CalculateDistanceToFinalSnap (RecyclerView.LayoutManager layoutManager, View targetView);
		public abstract View FindSnapView (RecyclerView.LayoutManager layoutManager);
		public abstract int FindTargetSnapPosition (RecyclerView.LayoutManager layoutManager, int velocityX, int velocityY);
	}

	[Register ("androidx/recyclerview/widget/LinearSnapHelper", DoNotGenerateAcw = true)]
	public class LinearSnapHelper : SnapHelper
	{
		/// <summary>
		/// This stub gives a zero distance, always returns the first child and never returns a
		/// target position. AndroidX measures toward the view nearest the centre, and
		/// PagerSnapHelper moves one page per fling.
		/// </summary>
		public override int [] CalculateDistanceToFinalSnap (RecyclerView.LayoutManager layoutManager, View targetView) => new int [2];
		public override View FindSnapView (RecyclerView.LayoutManager layoutManager) => layoutManager.GetChildAt (0);
		public override int FindTargetSnapPosition (RecyclerView.LayoutManager layoutManager, int velocityX, int velocityY) => RecyclerView.NoPosition;
	}

	[Register ("androidx/recyclerview/widget/PagerSnapHelper", DoNotGenerateAcw = true)]
	public class PagerSnapHelper : LinearSnapHelper
	{
	}
}
