/*
 * Shows a list of readings as text items of a set width in a recycler. It keeps its own copy of
 * the list, which Update replaces wholesale or Clear empties, each followed by a full data-set
 * notification. Each view holder formats its value through the number localization over two lines
 * and keeps the raw value so touch handling can read it back.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Android.Runtime;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
    public class MeasureContainerAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Pixel width forced onto new item views, where 0 keeps the layout's own width. It is
        /// applied in OnCreateViewHolder, so only views created after it is set get the new width.
        /// </summary>
        public int ItemWidth { get; set; }

        private List<double> _items;

        private INumberLocalization _numberLocalization;

        private int _textSize;

        public override int ItemCount => _items.Count;

        public MeasureContainerAdapter(
            List<double> items,
            INumberLocalization numberLocalization,
            int textSize)
         {
            // Copies the list, so later changes to the caller's list are not seen until Update is
            // called.
            _items = new List<double>(items);
            _numberLocalization = numberLocalization;
            _textSize = textSize;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as MeasureContainerViewHolder;
            viewHolder.BindData(_items[position]);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ctrl_measurement_view_container_item, parent, false);

            if (ItemWidth != 0)
            {
                v.LayoutParameters.Width = ItemWidth;
            }

            return new MeasureContainerViewHolder(v, _numberLocalization, _textSize);
        }

        public void Update(List<double> items)
        {
            // A null list leaves the current items as they are. The container passes null for the
            // right adapter when every reading fits on the left.
            if (items ==  null)
            {
                return;
            }

            _items.Clear();

            _items.AddRange(items);

            NotifyDataSetChanged();
        }

        public void Clear()
        {
            _items.Clear();
            NotifyDataSetChanged();
        }

        public class MeasureContainerViewHolder : RecyclerView.ViewHolder
        {
            private TextView _textView;

            private INumberLocalization _numberLocalization;

            public double MeasurementValue { get; private set; }

            public MeasureContainerViewHolder(View v, INumberLocalization numberLocalization, int textSize) : base (v)
            {
                _textView = v.FindViewById<TextView>(Resource.Id.container_item_view);

                _textView.DrawingCacheEnabled = true;

                // The size is in pixels, matching the value from the container's GetTextSize.
                _textView.SetTextSize(ComplexUnitType.Px, textSize);
                _numberLocalization = numberLocalization;
            }

            public void BindData(double measurement)
            {
                // The raw value is stored before formatting, so the touch listener gets the number
                // rather than the text.
                MeasurementValue = measurement;

                string localizedText = _numberLocalization?.GetText(measurement, MeasureType.Length);

                // Same split as the container's newest reading: only the first two space-separated
                // parts are kept, on separate lines.
                var tokens = localizedText.Split(' ');

                if (tokens.Length > 1)
                {
                    localizedText = tokens[0] + "\n" + tokens[1];
                }

                _textView.Text = localizedText;
            }
        }
    }
}
