/*
 * Shows the options of one settings choice in a RecyclerView and lets the user pick one. The
 * adapter reads the item count, the texts and the selected index from the page view model. A click
 * writes the new index back, logs an analytics event for the chosen text and rebinds every row, so
 * that only the row whose position equals SelectedIndex uses the selected text style.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Application = Android.App.Application;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection
{
    public class SettingsItemViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView _textView;

        private bool _isSelected;

        public SettingsItemViewHolder(View itemView)
            : base(itemView)
        {
            _textView = itemView.FindViewById<TextView>(Resource.Id.SettingsSelectionItem);
        }

        /// <summary>
        /// Setting the flag also switches the text style, so a recycled holder always shows the
        /// style of the row it is bound to now, not that of the last row it held.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;

                if (_isSelected)
                {
                    _textView.SetTextAppearance(Resource.Style.SettingsSelectionItemFontSelected);
                }
                else
                {
                    _textView.SetTextAppearance(Resource.Style.SettingsSelectionItemFontDefault);
                }
            }
        }

        public void SetText(string text)
        {
            if (_textView != null)
            {
                _textView.Text = text;
            }
        }

        public string GetSettingValueName()
        {
            return _textView.Text;
        }
    }

    public class SettingsSelectionAdapter : RecyclerView.Adapter
    {
        private readonly PageSettingsSelectionViewModel _viewModel;

        public SettingsSelectionAdapter(PageSettingsSelectionViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is SettingsItemViewHolder newView)
            {
                newView.SetText(_viewModel.TextAtPosition(position));
                // The index is compared on every bind, so with SelectedIndex 2 only position 2
                // gets the selected style and every other row is reset to the default style.
                newView.IsSelected = _viewModel.SelectedIndex == position;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.settings_selection_item, parent, false);

            var vh = new SettingsItemViewHolder(itemView);

            // The handler is attached once per holder and reads vh.AdapterPosition at click time,
            // so it acts on the row the holder currently shows, even after recycling.
            itemView.Click += (object sender, EventArgs args) =>
            {
                // The event is sent before SelectedIndex changes, and it reports the text of the
                // clicked row.
                SendFirebaseEvent(vh);

                _viewModel.SelectedIndex = vh.AdapterPosition;
                // Rebinding every row removes the selected style from the old row and applies it
                // to the new one.
                NotifyDataSetChanged();
            };

            return vh;
        }

        private void SendFirebaseEvent(SettingsItemViewHolder holder)
        {
            string eventType = _viewModel.GetFirebaseSelectionType();

            // An empty event type from the view model means this selection is not tracked, so
            // nothing is logged.
            if (eventType.Equals(""))
            {
                return;
            }

            var app = (DistoApplication)Application.Context;

            // The event is logged only when the active activity is a BaseActivity. Otherwise the
            // click is not recorded.
            if (app.ActiveActivity != null && app.ActiveActivity is Base.Activities.BaseActivity activity)
            {
                var bundle = new Bundle();
                string settingValueName = _viewModel.TextAtPosition(holder.AdapterPosition);
                bundle.PutString("content_type", settingValueName);
                activity.LogFirebaseEvent(eventType, bundle);
            }
        }

        public override int ItemCount => _viewModel.ItemCount;
    }
}
