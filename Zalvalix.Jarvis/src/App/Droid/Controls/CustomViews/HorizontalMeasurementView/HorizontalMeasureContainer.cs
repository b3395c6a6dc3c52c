/*
 * Shows a horizontal strip of length readings. The newest reading sits in its own text view, and
 * older ones go into a shared list that feeds one or two horizontal recyclers. Setup must run
 * after construction and before any reading is added, because it creates the localization and both
 * adapters that the later methods dereference. Each added reading pushes the previous newest to
 * the front of the list. A posted callback then measures how many items fit and splits the list
 * between the left and right adapters when the distance button is in use. Button clicks scroll the
 * left recycler or raise the distance-button event, and taps or drags on readings raise the click
 * event or start a drag carrying the value.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Controls;
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
    /// <summary>
    /// Inflates its own layout into itself and serves as the click listener for all four buttons,
    /// dispatching on view id.
    /// </summary>
    public class HorizontalMeasureContainer : RelativeLayout, View.IOnClickListener
    {
        /// <summary>
        /// Label of the ClipData for drags started here and in InterceptTouchListener.
        /// </summary>
        public const string MeasureClipData = "measure_clip_data";

        /// <summary>
        /// Intent extra key under which a dragged reading is stored as a double.
        /// </summary>
        public const string MeasurementData = "measuremenr_data_as_double";

        /// <summary>
        /// Extra pixels added to the measured width of the sample item before the recycler width is
        /// divided by it.
        /// </summary>
        const int _additionalRvItemWidth = 15;

        const int MeasureVisibleItemsCount = 20; //according to design.

        /// <summary>
        /// Earlier readings, newest first. The newest reading is held separately in
        /// _lastMeasurement and is not in this list until a later reading replaces it.
        /// </summary>
        readonly List<double> _measurementsList;

        /// <summary>
        /// NaN means there is no newest reading, so the next added reading has nothing to push into
        /// the list.
        /// </summary>
        private double _lastMeasurement = double.NaN;

        /// <summary>
        /// When true, the list is split across both recyclers, and twice as many items count as
        /// visible when deciding whether to enable the right buttons.
        /// </summary>
        private bool _canUseDistBnt = true;

        /// <summary>
        /// Number of items that fit in the left recycler, set after layout by
        /// CalculateVisibleItemsCount. While it is 0, UpdateMeasurementsForBothRecyclers does
        /// nothing.
        /// </summary>
        private int visibleItemsCount;

        private Button _leftBtn;

        private Button _rightBtn;

        private Button _externalRightBtn;

        private Button _zalvalixBtn;

        private View _dummyView;

        private RecyclerView _leftRecycler;

        private RecyclerView _rightRecycler;

        private LinearLayout _leftContainer;

        private RelativeLayout _rightContainer;

        private LinearLayout _externalBtnContainer;

        private TextView _lastMeasurementView;

        private View _lastMeasurementDivider;

        private MeasurementScrollListener _leftScrollListener;

        private MeasurementScrollListener _rightScrollListener;

        private LinearLayoutManager _leftLinearLayoutManager;

        private LinearLayoutManager _rightLinearLayoutManager;

        private MeasureContainerAdapter _leftAdapter;

        private MeasureContainerAdapter _rightAdapter;

        private Zalvalix.DataModel.Localization.INumberLocalization _numberLocalization;

        /// <summary>
        /// This overload chains to the attribute constructor, so the list is created and the child
        /// views are inflated.
        /// </summary>
        public HorizontalMeasureContainer(Context context)
            : this(context, null)
        {
        }

        public HorizontalMeasureContainer(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // The list must exist before Init runs, because Init hands it to both recyclers' touch
            // listeners.
            _measurementsList = new List<double>();

            Init();
        }

        #region Measure container events

        public event EventHandler OnDistBtnClickEvent;

        public event EventHandler<double> OnMeasurementClickEvent;

        #endregion

        #region Measure container properties

        public bool CanUseDistBtn
        {
            get
            {
                return _canUseDistBnt;
            }

            set
            {
                _canUseDistBnt = value;
                // Every set reapplies the layout rules, even when the value is unchanged.
                UpdateView(_canUseDistBnt);
            }
        }

        private bool _hasConnectedDevice = true;
        public bool HasConnectedDevice
        {
            get
            {
                return _hasConnectedDevice;
            }

            set
            {
                _hasConnectedDevice = value;
                // Swaps the button background between the connected icon and the search icon.
                ChangeDistBtnIcon(_hasConnectedDevice);
            }
        }

        /// <summary>
        /// Must be called before AddMeasurement, UpdateDistButtonState or ClearMeasurements, which
        /// use the localization and adapters created here. Both adapters copy the current list and
        /// share the text size that GetTextSize picks for the selected length unit.
        /// </summary>
        public void Setup(
            bool hasConnectedDevice,
            Zalvalix.DataModel.Localization.INumberLocalization numberLocalization)
        {
            HasConnectedDevice = hasConnectedDevice;
            _numberLocalization = numberLocalization;

            int textSize = GetTextSize(_numberLocalization.SelectedLengthUnit);
            _lastMeasurementView.SetTextSize(ComplexUnitType.Px, textSize);

            _leftAdapter = new MeasureContainerAdapter(_measurementsList, _numberLocalization, textSize);
            _rightAdapter = new MeasureContainerAdapter(_measurementsList, _numberLocalization, textSize);
        }

        #endregion

        #region  Measure container life cycle

        private void Init()
        {
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            // The layout is attached to this view, so the FindViewById calls below search the
            // inflated children.
            inflater.Inflate(Resource.Layout.ctrl_horizontal_measurement_container, this, true);

            _leftBtn = FindViewById<Button>(Resource.Id.container_left_btn);

            _leftBtn.SetOnClickListener(this);

            _rightBtn = FindViewById<Button>(Resource.Id.container_right_btn);

            _rightBtn.SetOnClickListener(this);

            _externalRightBtn = FindViewById<Button>(Resource.Id.container_right_btn_no_zalvalix_btn);

            _externalRightBtn.SetOnClickListener(this);

            _zalvalixBtn = FindViewById<Button>(Resource.Id.container_zalvalix_btn);

            _zalvalixBtn.SetOnClickListener(this);

            _dummyView = FindViewById(Resource.Id.container_dummy_view);

            _leftContainer = FindViewById<LinearLayout>(Resource.Id.container_left);

            _rightContainer = FindViewById<RelativeLayout>(Resource.Id.container_right);

            _externalBtnContainer = FindViewById<LinearLayout>(Resource.Id.container_right_btn_no_zalvalix_btn_layout);

            _lastMeasurementView = FindViewById<TextView>(Resource.Id.container_last_measured_view);
            // The drawing cache stays enabled so the drag shadow builder can copy this view's
            // pixels.
            _lastMeasurementView.DrawingCacheEnabled = true;

            // The lambdas read _lastMeasurement when they run, so a tap or drag always uses the
            // current newest reading rather than the value at Init.
            MeasureViewTouchListener measureViewTouchListener = new MeasureViewTouchListener
            {
                OnUpAction = () => { OnMeasurementClick(_lastMeasurement); },
                OnMoveAction = (v) =>
                {
                    Intent intent = new Intent();
                    intent.PutExtra(MeasurementData, _lastMeasurement);
                    ClipData dragData = ClipData.NewIntent(MeasureClipData, intent);
                    MeasurmentDragShadowBuilder myShadow = new MeasurmentDragShadowBuilder(v);

                    // StartDragAndDrop exists only from API 24, so older devices use StartDrag.
                    if ((int)Android.OS.Build.VERSION.SdkInt < 24)
                    {
                        v.StartDrag(dragData, myShadow, null, 0);
                    }
                    else
                    {
                        v.StartDragAndDrop(dragData, myShadow, null, 0);
                    }
                }
            };

            _lastMeasurementView.SetOnTouchListener(measureViewTouchListener);

            _lastMeasurementDivider = FindViewById<View>(Resource.Id.container_last_measured_view_divider);

            _leftRecycler = FindViewById<RecyclerView>(Resource.Id.container_left_recycler);

            _rightRecycler = FindViewById<RecyclerView>(Resource.Id.container_right_recycler);


            // Taps on list items are routed to the same click event as the newest reading.
            _leftRecycler.SetOnTouchListener(new InterceptTouchListener(OnMeasurementClick, _measurementsList));
            _rightRecycler.SetOnTouchListener(new InterceptTouchListener(OnMeasurementClick, _measurementsList));

            _leftScrollListener = new MeasurementScrollListener();

            _rightScrollListener = new MeasurementScrollListener();

            // Cross-links the two scroll listeners, so each one holds the other recycler and the
            // other listener.
            _leftScrollListener.OtherRecyclerView = _rightRecycler;

            _leftScrollListener.OtherScrollListener = _rightScrollListener;

            _rightScrollListener.OtherRecyclerView = _leftRecycler;

            _rightScrollListener.OtherScrollListener = _leftScrollListener;

            _leftRecycler.AddOnScrollListener(_leftScrollListener);

            _rightRecycler.AddOnScrollListener(_rightScrollListener);

            _leftLinearLayoutManager = new LinearLayoutManager(
                Context,
                LinearLayoutManager.Horizontal,
                false);

            _leftRecycler.SetLayoutManager(_leftLinearLayoutManager);

            _rightLinearLayoutManager = new LinearLayoutManager(
                Context,
                LinearLayoutManager.Horizontal,
                false);

            _rightRecycler.SetLayoutManager(_rightLinearLayoutManager);
        }

        public void OnResume()
        {
            // Perform when container is open.
        }

        /// <summary>
        /// Closing the container drops every reading, including the newest one.
        /// </summary>
        public void OnPause()
        {
            // Perform when container is closed.
            ClearMeasurements();
        }
        #endregion

        #region OnClickListerner methods

        public void OnClick(View view)
        {
            switch (view.Id)
            {
                case Resource.Id.container_left_btn:
                    ScrollLeft();
                    break;
                // Both right-button ids scroll right.
                case (Resource.Id.container_right_btn_no_zalvalix_btn):
                case (Resource.Id.container_right_btn):
                    ScrollRight();
                    break;
                case Resource.Id.container_zalvalix_btn:
                    OnDistBtnClickEvent?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        #endregion

        #region Methods

        public void AddMeasurement(double measurement)
        {
            // NaN is ignored, so it can never replace a real newest reading.
            if (double.IsNaN(measurement))
            {
                return;
            }

            var localizedText = _numberLocalization.GetText(measurement, DataModel.Localization.MeasureType.Length);

            // Only the first two space-separated tokens are kept, placed on two lines. For
            // example, "12.5 cm" becomes "12.5" above "cm", and any third token is dropped.
            var tokens = localizedText.Split(' ');

            if (tokens.Length > 1)
            {
                localizedText = tokens[0] + "\n" + tokens[1];
            }

            // The old newest value is captured before it is replaced, so it can be moved into the
            // list below.
            double currentMeasurement = _lastMeasurement;

            _lastMeasurement = measurement;

            _lastMeasurementView.Text = localizedText;

            _lastMeasurementView.Visibility = ViewStates.Visible;

            _lastMeasurementDivider.Visibility = ViewStates.Visible;

            // On the first reading there is no previous value, so the list and buttons are left
            // alone.
            if (!double.IsNaN(currentMeasurement))
            {
                _measurementsList.Insert(0, currentMeasurement);

                // Example: with visibleItemsCount 5 and the distance button in use, the right
                // buttons turn on once the list holds 11 readings, and below that all three scroll
                // buttons are disabled. Before the first layout pass visibleItemsCount is 0, so
                // the threshold is 1 and any insert enables them.
                var visibleItems = _canUseDistBnt ? 2 : 1;

                // +1 for extra measure item.
                if (_measurementsList.Count >= visibleItemsCount * visibleItems + 1)
                {
                    _rightBtn.Enabled = true;
                    _externalRightBtn.Enabled = true;
                }
                else
                {
                    _leftBtn.Enabled = false;
                    _rightBtn.Enabled = false;
                    _externalRightBtn.Enabled = false;
                }
            }

            bool isVertical = this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait;

            // Portrait picks the width format string, otherwise the height format string. This
            // text only sizes the sample item used for counting.
            var measureText = isVertical ? this.Resources.GetString(Resource.String.widthFormat) : this.Resources.GetString(Resource.String.heightFormat);

            // Invoke height calculations inside Post delegate to ensure that the layout has already been updated.
            this._lastMeasurementView.Post(delegate
            {
                // After the first successful count, both adapter widths are nonzero and this call
                // returns at once.
                CalculateVisibleItemsCount(measureText);

                UpdateMeasurements();
            });
        }

        /// <summary>
        /// Inch-fraction units get the small font, comma-fraction units the smallest, and all
        /// others the default. GetDimension yields pixels, which is why callers apply the size with
        /// ComplexUnitType.Px.
        /// </summary>
        private int GetTextSize(DataModel.Localization.LengthUnit lenghtUtil)
        {
            int textSize = 0;

            switch (lenghtUtil)
            {
                case DataModel.Localization.LengthUnit.YardInchfraction:
                case DataModel.Localization.LengthUnit.FootInchfraction:
                case DataModel.Localization.LengthUnit.FootInchDecimalFraction:
                    textSize = (int)this.Resources.GetDimension(Resource.Dimension.measureItemSmallTextFontSize);
                    break;
                case DataModel.Localization.LengthUnit.FootInchCommaFraction:
                case DataModel.Localization.LengthUnit.YardInchCommaFraction:
                    textSize = (int)this.Resources.GetDimension(Resource.Dimension.measureItemSmallestTextFontSize);
                    break;
                default:
                    textSize = (int)this.Resources.GetDimension(Resource.Dimension.measureItemTextFontSize);
                    break;
            }

            return textSize;
        }

        /// <summary>
        /// Rebuilds state from scratch. It clears the list and the newest reading, and zeroes
        /// visibleItemsCount and both item widths so the next posted callback measures again. It
        /// then applies the two flags and replays the readings in order through AddMeasurement. The
        /// last entry of takenMeasurements ends up as the newest reading, and the one before it at
        /// index 0 of the list.
        /// </summary>
        public void UpdateDistButtonState(
            bool hasConnectedDevice, 
            bool canUseDistBtn, 
            IList<double> takenMeasurements)
        {
            _measurementsList.Clear();

            ClearLastMeasurementView();

            this.visibleItemsCount = 0;

            _leftAdapter.ItemWidth = 0;

            _rightAdapter.ItemWidth = 0;

            HasConnectedDevice = hasConnectedDevice;

            CanUseDistBtn = canUseDistBtn;

            if (takenMeasurements != null && takenMeasurements.Count > 0)
            {
                for (int i = 0; i < takenMeasurements.Count; i++)
                {
                    this.AddMeasurement(takenMeasurements[i]);
                }
            }
        }

        /// <summary>
        /// Both adapters are emptied directly, because UpdateMeasurements alone changes nothing
        /// while visibleItemsCount is 0.
        /// </summary>
        public void ClearMeasurements()
        {
            ClearLastMeasurementView();

            _measurementsList.Clear();

            _leftAdapter.Clear();

            _rightAdapter.Clear();

            UpdateMeasurements();
        }

        #endregion

        #region private methods

        private void ClearLastMeasurementView()
        {
            _lastMeasurement = double.NaN;
            _lastMeasurementView.Text = string.Empty;
            // Gone collapses the newest-reading view, while the divider is only hidden and keeps
            // its space.
            _lastMeasurementView.Visibility = ViewStates.Gone;
            _lastMeasurementDivider.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// With the distance button, the right container, button and dummy view are shown, the
        /// button is centred, and the left container ends at the button. Without it, the external
        /// button container is shown at the parent end, with the button just before it and the left
        /// container aligned to the button's end. The button is Invisible rather than Gone, so it
        /// keeps its space and still works as an anchor.
        /// </summary>
        private void UpdateView(bool canUseDistBnt)
        {
            RelativeLayout.LayoutParams distBtnLayoutParams = (LayoutParams)_zalvalixBtn.LayoutParameters;
            RelativeLayout.LayoutParams rvLayoutParams = (LayoutParams)_leftContainer.LayoutParameters;

            if (canUseDistBnt)
            {
                _rightContainer.Visibility = ViewStates.Visible;
                _zalvalixBtn.Visibility = ViewStates.Visible;
                _dummyView.Visibility = ViewStates.Visible;
                _externalBtnContainer.Visibility = ViewStates.Gone;

                // Update zalvalix btn layout params.
                distBtnLayoutParams.RemoveRule(LayoutRules.StartOf);
                distBtnLayoutParams.AddRule(LayoutRules.CenterHorizontal);

                // Update rv layout params.
                rvLayoutParams.RemoveRule(LayoutRules.AlignEnd);
                rvLayoutParams.AddRule(LayoutRules.AlignParentStart);
                rvLayoutParams.AddRule(LayoutRules.StartOf, _zalvalixBtn.Id);
            }
            else
            {
                _rightContainer.Visibility = ViewStates.Gone;
                _zalvalixBtn.Visibility = ViewStates.Invisible;
                _dummyView.Visibility = ViewStates.Invisible;
                _externalBtnContainer.Visibility = ViewStates.Visible;

                RelativeLayout.LayoutParams externalBtnLayoutParams = (RelativeLayout.LayoutParams)_externalBtnContainer.LayoutParameters;

                externalBtnLayoutParams.AddRule(LayoutRules.AlignParentEnd);

                distBtnLayoutParams.RemoveRule(LayoutRules.CenterHorizontal);
                distBtnLayoutParams.AddRule(LayoutRules.StartOf, _externalBtnContainer.Id);

                rvLayoutParams.AddRule(LayoutRules.AlignParentStart);
                rvLayoutParams.AddRule(LayoutRules.AlignEnd, _zalvalixBtn.Id);
            }
        }

        private void ChangeDistBtnIcon(bool hasConnectedDevice)
        {
            var drawableId = hasConnectedDevice ? Resource.Drawable.measure_dist_icon : Resource.Drawable.measure_search_dist_icon;
            var drawable = Context.GetDrawable(drawableId);

            _zalvalixBtn.Background = drawable;
        }

        /// <summary>
        /// Without the distance button, only the left recycler is used and it gets the whole list.
        /// </summary>
        private void UpdateMeasurements()
        {
            if (_canUseDistBnt)
            {
                UpdateMeasurementsForBothRecyclers();
            }
            else
            {
                _leftAdapter.Update(_measurementsList);
            }
        }

        private void OnMeasurementClick(double measurement)
        {
            OnMeasurementClickEvent?.Invoke(this, measurement);
        }

        /// <summary>
        /// Example with visibleItemsCount 5. With 4 readings, all go left and rightItems stays
        /// null, so the right adapter's Update leaves its contents as they were. With 8 readings,
        /// countLeft is 8-5-1=2, raised to 5, and since 5+5&gt;=8, countRight is 3: left shows
        /// items 0-4 and right shows 5-7. With 14 readings, countLeft is 8 and 5+8&lt;14, so
        /// countRight is 9: left gets 0-7 and right gets 5-13.
        /// </summary>
        private void UpdateMeasurementsForBothRecyclers()
        {
            if (visibleItemsCount > 0)
            {
                List<double> leftItems = null;
                List<double> rightItems = null;

                if (_measurementsList.Count <= visibleItemsCount)
                {
                    int count = _measurementsList.Count;
                    leftItems = _measurementsList.GetRange(0, count);
                }
                else
                {
                    int countLeft = _measurementsList.Count - visibleItemsCount - 1;

                    if (countLeft < visibleItemsCount)
                    {
                        countLeft = visibleItemsCount;
                    }

                    int countRight = ((visibleItemsCount) + countLeft) >= _measurementsList.Count ?
                        _measurementsList.Count - countLeft :
                        countLeft + 1;

                    leftItems = _measurementsList.GetRange(0, countLeft);

                    rightItems = _measurementsList.GetRange(visibleItemsCount, countRight);
                }

                _leftAdapter.Update(leftItems);
                _rightAdapter.Update(rightItems);
            }
        }

        /// <summary>
        /// Inflates one item layout off-screen with the format string and measures it with
        /// Measure(0,0), which is unspecified in both directions. The left recycler's measured
        /// width is then divided by that width plus the padding constant. Example: a 1080 px
        /// recycler and a 105 px sample give 1080/120 = 9, which FindBestVisibleItemsCount lowers
        /// to 7, so each item is 1080/7 = 154 px wide.
        /// </summary>
        private void CalculateVisibleItemsCount(string measureText)
        {
            // Adapter item width is calculated once when setting list view layout params, if width = 0, then layout manager will update it.
            if (_leftAdapter.ItemWidth != 0 && _rightAdapter.ItemWidth != 0)
            {
                return;
            }

            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            var view = inflater.Inflate(Resource.Layout.ctrl_measurement_view_container_item, _leftRecycler, false);

            var textView = view.FindViewById<TextView>(Resource.Id.container_item_view);
            textView.Text = measureText;
            textView.Measure(0, 0);

            var measuredViewWidth = textView.MeasuredWidth + _additionalRvItemWidth;
            var containerWidth = _leftRecycler.MeasuredWidth;

            visibleItemsCount = containerWidth / measuredViewWidth;

            // A recycler narrower than one item yields 0. Nothing is set then, and the next call
            // measures again because the widths are still 0.
            if (visibleItemsCount != 0)
            {
                visibleItemsCount = FindBestVisibleItemsCount(measuredViewWidth, containerWidth, visibleItemsCount);

                int itemWidth = containerWidth / visibleItemsCount;

                _leftAdapter.ItemWidth = itemWidth;
                // Adapters are attached only here, so neither recycler shows anything until a
                // count succeeds.
                _leftRecycler.SetAdapter(_leftAdapter);

                _rightAdapter.ItemWidth = itemWidth;
                _rightRecycler.SetAdapter(_rightAdapter);
            }
        }

        /// <summary>
        /// Recursively drops one item at a time while the smaller of the slot width and the
        /// measured width, divided by the larger, stays above 0.8. It returns at the first count at
        /// or below that ratio, or 1. Example with 120 px items in 1080 px: 9 gives 1.0, 8 gives
        /// 120/135≈0.89, and 7 gives 120/154.3≈0.78, so 7 is returned.
        /// </summary>
        private int FindBestVisibleItemsCount(float measuredViewWidth, float containerWidth, int initialCount)
        {
            float percent = 0f;
            float itemViewWidth = containerWidth / initialCount;

            if (itemViewWidth < measuredViewWidth)
            {
                percent = itemViewWidth / measuredViewWidth;
            }
            else
            {
                percent = measuredViewWidth / itemViewWidth;
            }

            if (percent <= 0.8)
            {
                return initialCount;
            }

            initialCount -= 1;

            if (initialCount == 0)
            {
                return 1;
            }

            return FindBestVisibleItemsCount(measuredViewWidth, containerWidth, initialCount);
        }

        /// <summary>
        /// Scrolls the left recycler one item back from its first fully visible item and re-enables
        /// the right buttons. The left button is disabled when the target, or the item already
        /// shown, is index 0.
        /// </summary>
        private void ScrollLeft()
        {
            int index = _leftLinearLayoutManager.FindFirstCompletelyVisibleItemPosition();

            if (index != 0)
            {
                _rightBtn.Enabled = true;
                _externalRightBtn.Enabled = true;
                index -= 1;
                _leftRecycler.SmoothScrollToPosition(index);
            }

            if (index == 0)
            {
                _leftBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors ScrollLeft using the last fully visible item and the left layout manager's
        /// count, and only the left recycler moves. Example with 10 items: if item 7 is last, it
        /// scrolls to 8. If item 8 is last, it scrolls to 9 and also disables both right buttons.
        /// </summary>
        private void ScrollRight()
        {
            int index = _leftLinearLayoutManager.FindLastCompletelyVisibleItemPosition();

            int size = _leftLinearLayoutManager.ItemCount;

            if (index != size - 1)
            {
                _leftBtn.Enabled = true;
                index += 1;
                _leftRecycler.SmoothScrollToPosition(index);
            }

            if (index == size - 1)
            {
                _rightBtn.Enabled = false;
                _externalRightBtn.Enabled = false;
            }
        }

        #endregion
    }
}
