/*
 * Scroll listener that links two RecyclerViews and snaps a list to an item edge. While its own
 * list is being dragged or is settling, OnScrolled repeats the same dx and dy on
 * OtherRecyclerView. It detaches OtherScrollListener around that call so the copied scroll is not
 * copied back. When scrolling goes idle, Snap finds the item that should sit at the start and
 * smooth-scrolls until that item's decorated start lines up with the start padding. The snap step
 * needs a LinearLayoutManager.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
    public class MeasurementScrollListener : RecyclerView.OnScrollListener
    {
        /// <summary>
        /// Orientation helpers are created on first use and then kept, so each stays tied to the
        /// first layout manager passed to it.
        /// </summary>
        private OrientationHelper verticalHelper;
        private OrientationHelper horizontalHelper;
        /// <summary>
        /// Set by OnScrollStateChanged. A snap's SmoothScrollBy takes the list through the settling
        /// state, so the snap movement is copied to the other list too.
        /// </summary>
        private int _lastScrollState = RecyclerView.ScrollStateIdle;

        public RecyclerView OtherRecyclerView { get; set; }
        public MeasurementScrollListener OtherScrollListener { get; set; }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            
            // Only drags, flings and smooth scrolls are copied. A plain ScrollBy does not change
            // the scroll state, so it is not copied.
            if (_lastScrollState == RecyclerView.ScrollStateDragging || _lastScrollState == RecyclerView.ScrollStateSettling)
            {
                // Removing the other list's listener stops it from echoing this scroll back, and
                // adding it again restores it. This relies on OtherScrollListener being the
                // listener registered on OtherRecyclerView.
                OtherRecyclerView?.RemoveOnScrollListener(OtherScrollListener);
                OtherRecyclerView?.ScrollBy(dx, dy);
                OtherRecyclerView?.AddOnScrollListener(OtherScrollListener);
            }
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            _lastScrollState = newState;
            
            // After a snap finishes, the next idle state finds the first item fully visible, so it
            // does not snap again.
            if (newState == RecyclerView.ScrollStateIdle)
            {
                Snap(recyclerView);
            }
            
            base.OnScrollStateChanged(recyclerView, newState);
        }
        
        private void Snap(RecyclerView recyclerView)
        {
            // The cast throws for any other layout manager type.
            var layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();
            var firstVisibleItem = layoutManager.FindFirstVisibleItemPosition();
            
            // When the first visible item is already fully visible, the list is aligned and
            // nothing moves.
            if (layoutManager.FindFirstCompletelyVisibleItemPosition() != firstVisibleItem)
            {
                var targetView = FindSnapView(layoutManager);
                var distanceSnap = CalculateDistanceToFinalSnap(layoutManager, targetView);

                if (distanceSnap != null)
                {
                    recyclerView.SmoothScrollBy(distanceSnap[0], distanceSnap[1]);
                }
            }
        }
        
        /// <summary>
        /// Returns the [dx, dy] that brings the target's decorated start to the start padding. It
        /// gives zero on an axis the manager cannot scroll, and null without a target. For example,
        /// a target starting at 40 px with 16 px of padding gives 24.
        /// </summary>
        private int[] CalculateDistanceToFinalSnap(RecyclerView.LayoutManager layoutManager, View targetView)
        {
            if (targetView == null)
            {
                return null;
            }

            var outDistances = new int[2];
            if (layoutManager.CanScrollHorizontally())
            {
                outDistances[0] = DistanceToStart(targetView, GetHorizontalHelper(layoutManager));
            }
            else
            {
                outDistances[0] = 0;
            }
            if (layoutManager.CanScrollVertically())
            {
                outDistances[1] = DistanceToStart(targetView, GetVerticalHelper(layoutManager));
            }
            else
            {
                outDistances[1] = 0;
            }
            return outDistances;
        }
        
        private View FindSnapView(RecyclerView.LayoutManager layoutManager)
        {
            if (layoutManager.CanScrollHorizontally())
            {
                return GetStartView(layoutManager, GetHorizontalHelper(layoutManager));
            }
            
            return GetStartView(layoutManager, GetVerticalHelper(layoutManager));
        }

        /// <summary>
        /// The result is positive when the view starts after the padding edge, so scrolling by it
        /// moves the view back onto that edge.
        /// </summary>
        private int DistanceToStart(View targetView, OrientationHelper helper)
        {
            return helper.GetDecoratedStart(targetView) - helper.StartAfterPadding;
        }
        
        /// <summary>
        /// Returns null when no item is visible or the last item is fully visible, so there is no
        /// snap at the end of the list. Otherwise it keeps the first visible item if its decorated
        /// end is at least half its size. For a 200 px item, an end at 120 keeps it, while an end
        /// at 80 picks the next item.
        /// </summary>
        private View GetStartView(RecyclerView.LayoutManager layoutManager, OrientationHelper helper)
        {
            if (layoutManager is LinearLayoutManager linearLayoutManager)
            {
                var firstChild = linearLayoutManager.FindFirstVisibleItemPosition();
                bool isLastItemVisible = linearLayoutManager.FindLastCompletelyVisibleItemPosition() == layoutManager.ItemCount - 1;
                if(firstChild == RecyclerView.NoPosition || isLastItemVisible){
                    return null;
                }
                var child = layoutManager.FindViewByPosition(firstChild);
                if (helper.GetDecoratedEnd(child) >= helper.GetDecoratedMeasurement(child) / 2
                        && helper.GetDecoratedEnd(child) > 0) {
                    return child;
                }

                if (linearLayoutManager.FindLastCompletelyVisibleItemPosition() == layoutManager.ItemCount - 1) {
                    return null;
                    //end of list
                }
                return layoutManager.FindViewByPosition(firstChild + 1);
            }
            
            return null;
        }
        
        private OrientationHelper GetVerticalHelper(RecyclerView.LayoutManager layoutManager)
        {
            if (verticalHelper == null) {
                verticalHelper = OrientationHelper.CreateVerticalHelper(layoutManager);
            }
            
            return verticalHelper;
        }


        private OrientationHelper GetHorizontalHelper(RecyclerView.LayoutManager layoutManager)
        {
            if (horizontalHelper == null) {
                horizontalHelper = OrientationHelper.CreateHorizontalHelper(layoutManager);

            }
            return horizontalHelper;
        }
    }
}
