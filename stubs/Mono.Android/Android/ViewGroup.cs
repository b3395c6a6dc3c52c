// Stand-in for android.view.ViewGroup of Mono.Android: children, attach/detach of subtrees, FindViewById search,
// layout params (with margins) and a plain stacking/overlay layout of the children (no drawing).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Views
{
	[Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public abstract partial class ViewGroup : View, IViewParent, IViewManager
	{
		readonly List<View> children = new List<View> ();

		protected ViewGroup (Context context) : base (context) { }
		protected ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal IReadOnlyList<View> Children => children;
		public int ChildCount => children.Count;
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;
		public int IndexOfChild (View child) => children.IndexOf (child);
		public View FocusedChild => children.FirstOrDefault (c => c.HasFocus || (c is ViewGroup g && g.FocusedChild != null));
		public virtual bool ClipChildren { get; set; } = true;
		public virtual bool ClipToPadding { get; set; } = true;
		/// <summary>
		/// The default here is zero, which is no member of DescendantFocusability, unlike Android,
		/// which starts every ViewGroup at BeforeDescendants.
		/// </summary>
		public virtual DescendantFocusability DescendantFocusability { get; set; }
		public virtual bool MotionEventSplittingEnabled { get; set; }
		public virtual Android.Animation.LayoutTransition LayoutTransition { get; set; }
		public void SetClipChildren (bool clipChildren) => ClipChildren = clipChildren;
		public void SetClipToPadding (bool clipToPadding) => ClipToPadding = clipToPadding;

		public virtual void AddView (View child) => AddView (child, -1);
		public virtual void AddView (View child, int index) => AddView (child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams ());
		public virtual void AddView (View child, int width, int height) => AddView (child, -1, new LayoutParams (width, height));
		public virtual void AddView (View child, LayoutParams @params) => AddView (child, -1, @params);

		public virtual void AddView (View child, int index, LayoutParams @params)
		{
			if (child == null)
				throw new Java.Lang.IllegalArgumentException ("Cannot add a null child view to a ViewGroup");
			if (child.parent != null)
				throw new Java.Lang.IllegalStateException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (@params != null && !CheckLayoutParams (@params))
				@params = GenerateLayoutParams (@params);
			if (@params != null)
				child.LayoutParameters = @params;
			if (index < 0 || index > children.Count)
				children.Add (child);
			else
				children.Insert (index, child);
			child.parent = this;
			OnViewAdded (child);
			ChildViewAdded?.Invoke (this, new ChildViewAddedEventArgs (this, child));
			if (window != null)
				child.DispatchAttached (window);
			RequestLayout ();
		}

		public void AddView (View view, LayoutParams @params, bool _) => AddView (view, @params);
		void IViewManager.AddView (View view, LayoutParams @params) => AddView (view, @params);
		/// <summary>
		/// This stub only sets the params, unlike Android, which throws IllegalArgumentException
		/// for params that fail CheckLayoutParams or for a view that is not its child.
		/// </summary>
		public virtual void UpdateViewLayout (View view, LayoutParams @params) { view.LayoutParameters = @params; }
		/// <summary>
		/// This calls the full AddView and so requests layout, unlike Android's addViewInLayout,
		/// which adds the child without requesting layout.
		/// </summary>
		protected bool AddViewInLayout (View child, int index, LayoutParams @params) { AddView (child, index, @params); return true; }

		public virtual void RemoveView (View view)
		{
			int i = children.IndexOf (view);
			if (i >= 0)
				RemoveViewAt (i);
		}

		public virtual void RemoveViewAt (int index)
		{
			var child = children [index];
			if (child.window != null)
				child.DispatchDetached ();
			children.RemoveAt (index);
			child.parent = null;
			OnViewRemoved (child);
			ChildViewRemoved?.Invoke (this, new ChildViewRemovedEventArgs (this, child));
			RequestLayout ();
		}

		public virtual void RemoveViews (int start, int count)
		{
			for (int i = start + count - 1; i >= start; i--)
				RemoveViewAt (i);
		}

		public virtual void RemoveAllViews ()
		{
			for (int i = children.Count - 1; i >= 0; i--)
				RemoveViewAt (i);
		}

		/// <summary>
		/// These go through RemoveAllViews or RemoveView, so they request layout, unlike Android's
		/// in-layout variants, which skip the layout request.
		/// </summary>
		public void RemoveAllViewsInLayout () => RemoveAllViews ();
		public void RemoveViewInLayout (View view) => RemoveView (view);
		/// <summary>
		/// Unlike Android, which only unlinks the children without detached-from-window callbacks,
		/// this dispatches detach, raises ChildViewRemoved and requests layout.
		/// </summary>
		public void DetachAllViewsFromParent () => RemoveAllViews ();

		public virtual void BringChildToFront (View child)
		{
			// Only the order changes here, unlike Android, which also requests layout and
			// invalidates after moving the child.
			if (children.Remove (child))
				children.Add (child);
		}

		public virtual void OnViewAdded (View child) { }
		public virtual void OnViewRemoved (View child) { }
		public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
		public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

		/// <summary>
		/// The flag is ignored here, unlike Android, which records it and passes the request up to
		/// the parent.
		/// </summary>
		public virtual void RequestDisallowInterceptTouchEvent (bool disallowIntercept) { }
		public virtual bool OnInterceptTouchEvent (MotionEvent ev) => false;
		public virtual bool ShouldDelayChildPressedState () => true;
		/// <summary>
		/// The listener is dropped, unlike Android, which calls it on each child added or removed;
		/// use the ChildViewAdded and ChildViewRemoved events instead.
		/// </summary>
		public void SetOnHierarchyChangeListener (IOnHierarchyChangeListener listener) { }

		/// <summary>False for a child this group keeps off screen (a closed drawer, a pager's other pages).</summary>
		internal virtual bool IsChildShown (View child) => true;

		IViewParent IViewParent.Parent => Parent;
		void IViewParent.RequestLayout () => RequestLayout ();

		protected internal override View FindViewTraversal (int id)
		{
			if (Id == id)
				return this;
			foreach (var c in children) {
				var v = c.FindViewTraversal (id);
				if (v != null)
					return v;
			}
			return null;
		}

		internal override void DispatchAttached (Window w)
		{
			base.DispatchAttached (w);
			foreach (var c in children.ToList ())
				c.DispatchAttached (w);
		}

		internal override void DispatchDetached ()
		{
			foreach (var c in children.ToList ())
				c.DispatchDetached ();
			base.DispatchDetached ();
		}

		internal override void DispatchConfigurationChanged (Configuration c)
		{
			base.DispatchConfigurationChanged (c);
			foreach (var child in children.ToList ())
				child.DispatchConfigurationChanged (c);
		}

		public virtual LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new MarginLayoutParams (Context, attrs);
		protected virtual LayoutParams GenerateLayoutParams (LayoutParams p) => p is MarginLayoutParams m ? new MarginLayoutParams (m) : new MarginLayoutParams (p);
		protected virtual LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
		protected virtual bool CheckLayoutParams (LayoutParams p) => p != null;

		// ---- plain layout ----

		internal enum StackOrientation { None, Vertical, Horizontal }
		internal virtual StackOrientation Stack => StackOrientation.None;

		static (int l, int t, int r, int b) Margins (LayoutParams lp)
			=> lp is MarginLayoutParams m ? (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin) : (0, 0, 0, 0);

		/// <summary>As Android's getChildMeasureSpec: a match_parent child of a group that wraps its content gets at most
		/// the room there is, not all of it.</summary>
		static int Spec (int size, int available, bool wrapping = false)
		{
			available = Math.Max (0, available);
			if (size >= 0)
				return MeasureSpec.MakeMeasureSpec (size, MeasureSpecMode.Exactly);
			if (size == LayoutParams.MatchParent && !wrapping)
				return MeasureSpec.MakeMeasureSpec (available, MeasureSpecMode.Exactly);
			return MeasureSpec.MakeMeasureSpec (available, MeasureSpecMode.AtMost);
		}

		internal (int w, int h) MeasureChildFor (View child, int availableWidth, int availableHeight, bool wrapping = false)
		{
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams ();
			var m = Margins (lp);
			child.Measure (Spec (lp.Width, availableWidth - m.l - m.r), Spec (lp.Height, availableHeight - m.t - m.b, wrapping));
			return (child.MeasuredWidth + m.l + m.r, child.MeasuredHeight + m.t + m.b);
		}

		internal override (int width, int height) ContentSize (int availableWidth)
		{
			int aw = Math.Max (0, availableWidth - PaddingLeft - PaddingRight);
			int ah = Resources.DisplayMetrics.HeightPixels;
			int w = 0, h = 0;
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				var (cw, ch) = MeasureChildFor (c, aw, ah, true);
				switch (Stack) {
				case StackOrientation.Vertical: h += ch; w = Math.Max (w, cw); break;
				case StackOrientation.Horizontal: w += cw; h = Math.Max (h, ch); break;
				default: w = Math.Max (w, cw); h = Math.Max (h, ch); break;
				}
			}
			return (w, h);
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) => base.OnMeasure (widthMeasureSpec, heightMeasureSpec);

		/// <summary>Places the children inside this group's frame: stacked (LinearLayout and the like) or overlaid at the top-left.</summary>
		internal virtual void LayoutChildren (int width, int height)
		{
			int aw = width - PaddingLeft - PaddingRight, ah = height - PaddingTop - PaddingBottom;
			int x = PaddingLeft, y = PaddingTop;
			var visible = children.Where (c => c.Visibility != ViewStates.Gone).ToList ();
			var sizes = new Dictionary<View, (int w, int h)> ();
			int used = 0;
			float weights = 0;
			foreach (var c in visible) {
				var lp = c.LayoutParameters ?? GenerateDefaultLayoutParams ();
				float weight = lp is Android.Widget.LinearLayout.LayoutParams llp ? llp.Weight : 0;
				if (Stack == StackOrientation.Vertical) {
					var s = weight > 0 && lp.Height == 0 ? (MeasureChildFor (c, aw, 0).w, 0) : MeasureChildFor (c, aw, Math.Max (0, ah - used));
					sizes [c] = s;
					used += s.Item2;
				} else if (Stack == StackOrientation.Horizontal) {
					var s = weight > 0 && lp.Width == 0 ? (0, MeasureChildFor (c, 0, ah).h) : MeasureChildFor (c, Math.Max (0, aw - used), ah);
					sizes [c] = s;
					used += s.Item1;
				} else
					sizes [c] = MeasureChildFor (c, aw, ah);
				weights += weight;
			}
			int extra = Math.Max (0, (Stack == StackOrientation.Vertical ? ah : aw) - used);
			foreach (var c in visible) {
				var lp = c.LayoutParameters ?? GenerateDefaultLayoutParams ();
				var m = Margins (lp);
				var (w, h) = sizes [c];
				float weight = lp is Android.Widget.LinearLayout.LayoutParams llp ? llp.Weight : 0;
				if (weights > 0 && weight > 0) {
					int share = (int) (extra * weight / weights);
					if (Stack == StackOrientation.Vertical)
						h += share;
					else if (Stack == StackOrientation.Horizontal)
						w += share;
				}
				int cw = Math.Max (0, w - m.l - m.r), ch = Math.Max (0, h - m.t - m.b);
				if (weight > 0)
					c.Measure (MeasureSpec.MakeMeasureSpec (cw, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec (ch, MeasureSpecMode.Exactly));
				int cx = x + m.l, cy = y + m.t;
				var gravity = lp is Android.Widget.FrameLayout.LayoutParams flp ? flp.Gravity : GravityFlags.NoGravity;
				if (Stack == StackOrientation.None && gravity != GravityFlags.NoGravity && (int) gravity != -1) {
					if ((gravity & GravityFlags.HorizontalGravityMask) == GravityFlags.CenterHorizontal)
						cx = PaddingLeft + (aw - cw) / 2;
					else if ((gravity & GravityFlags.HorizontalGravityMask) == GravityFlags.Right)
						cx = PaddingLeft + aw - cw - m.r;
					if ((gravity & GravityFlags.VerticalGravityMask) == GravityFlags.CenterVertical)
						cy = PaddingTop + (ah - ch) / 2;
					else if ((gravity & GravityFlags.VerticalGravityMask) == GravityFlags.Bottom)
						cy = PaddingTop + ah - ch - m.b;
				}
				c.Layout (cx, cy, cx + cw, cy + ch);
				if (Stack == StackOrientation.Vertical)
					y += h;
				else if (Stack == StackOrientation.Horizontal)
					x += w;
			}
		}

		internal override void BeforeOnLayout (int width, int height) => LayoutChildren (width, height);

		public interface IOnHierarchyChangeListener : IJavaObject
		{
			void OnChildViewAdded (View parent, View child);
			void OnChildViewRemoved (View parent, View child);
		}

		public class ChildViewAddedEventArgs : EventArgs
		{
			public ChildViewAddedEventArgs (View parent, View child) { Parent = parent; Child = child; }
			public View Parent { get; }
			public View Child { get; }
		}

		public class ChildViewRemovedEventArgs : EventArgs
		{
			public ChildViewRemovedEventArgs (View parent, View child) { Parent = parent; Child = child; }
			public View Parent { get; }
			public View Child { get; }
		}

		[Register ("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) { Width = source.Width; Height = source.Height; }
			public LayoutParams (Context c, IAttributeSet attrs)
			{
				var x = attrs as XmlAttributeSet;
				var m = (c?.Resources ?? Resources.System).DisplayMetrics;
				Width = AppResources.LayoutSize (x?.Get ("layout_width", true), m);
				Height = AppResources.LayoutSize (x?.Get ("layout_height", true), m);
			}
			protected LayoutParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			public int Width { get; set; }
			public int Height { get; set; }
		}

		[Register ("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source) { if (source is MarginLayoutParams m) SetMargins (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin); }
			public MarginLayoutParams (MarginLayoutParams source) : this ((LayoutParams) source) { }
			public MarginLayoutParams (Context c, IAttributeSet attrs) : base (c, attrs)
			{
				if (!(attrs is XmlAttributeSet x))
					return;
				var m = (c?.Resources ?? Resources.System).DisplayMetrics;
				int all = Dim (x, "layout_margin", 0, m);
				LeftMargin = Dim (x, "layout_marginLeft", Dim (x, "layout_marginStart", Dim (x, "layout_marginHorizontal", all, m), m), m);
				RightMargin = Dim (x, "layout_marginRight", Dim (x, "layout_marginEnd", Dim (x, "layout_marginHorizontal", all, m), m), m);
				TopMargin = Dim (x, "layout_marginTop", Dim (x, "layout_marginVertical", all, m), m);
				BottomMargin = Dim (x, "layout_marginBottom", Dim (x, "layout_marginVertical", all, m), m);
			}
			protected MarginLayoutParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			static int Dim (XmlAttributeSet x, string name, int def, DisplayMetrics m)
			{
				var v = x.Get (name, true);
				return v == null ? def : (int) AppResources.Dimension (v, m);
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			/// <summary>
			/// Start and end map straight to left and right regardless of layout direction, unlike
			/// Android, which keeps start and end apart and resolves them for right-to-left
			/// layouts.
			/// </summary>
			public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
			public int MarginEnd { get => RightMargin; set => RightMargin = value; }
			public void SetMargins (int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
			public void SetMarginStart (int start) => LeftMargin = start;
			public void SetMarginEnd (int end) => RightMargin = end;
		}
	}

	public enum DescendantFocusability
	{
		BeforeDescendants = 131072,
		AfterDescendants = 262144,
		BlockDescendants = 393216,
	}
}

namespace Android.Animation
{
	[Register ("android/animation/LayoutTransition", DoNotGenerateAcw = true)]
	public class LayoutTransition : Java.Lang.Object
	{
		/// <summary>
		/// The call does nothing here, unlike Android, which enables animations of the given
		/// transition type.
		/// </summary>
		public void EnableTransitionType (int transitionType) { }
	}
}
