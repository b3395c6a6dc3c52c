/*
 * Binds a list of TagItem objects to RecyclerView rows that show the tag text and toggle selection
 * on tap. Selection lives in two places: each item's IsSelected flag and the Selected state of the
 * row's container view. OnBindViewHolder copies the item flag into the row, and the row's click
 * handler flips both, so a recycled row shows the model state again when it is rebound.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Common.DistoFileModel;
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog
{
    public class DialogTagListItemAdapter : RecyclerView.Adapter
    {
        private IList<TagItem> _tags;
        private readonly Action _closeDialogAction;

        /// <summary>
        /// The count follows the list passed in, so it changes if the caller changes that list.
        /// </summary>
        public override int ItemCount => _tags.Count;

        public DialogTagListItemAdapter(IList<TagItem> tags,  Action closeDialogAction)
        {
            _tags = tags;
            _closeDialogAction = closeDialogAction;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Ignores holders of other types and positions outside the list.
            if (holder is DialogTagListItemViewHolder viewHolder && position >= 0 && position < _tags.Count)
            {
                viewHolder.SetViewModel(_tags[position]);
                // Every bound row shows the tag's own IsSelected value.
                viewHolder.IsSelected = _tags[position].IsSelected;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.Popup_Tag_List_Item, parent, false);

            var viewHolder = new DialogTagListItemViewHolder(view);

            // The position is read at click time from AdapterPosition because the holder is reused
            // for other items; a holder not bound to a position reports -1, which the range check
            // skips.
            view.Click += (sender, args) =>
                          {
                              var adapterPosition = viewHolder.AdapterPosition;
                              if (adapterPosition >= 0 && adapterPosition < _tags.Count)
                              {
                                  viewHolder.IsSelected = !viewHolder.IsSelected; // if you want single select, remove this
                                  _tags[adapterPosition].IsSelected = !_tags[adapterPosition].IsSelected;
                              }
                          };

            return viewHolder;
        }
    }

    public class DialogTagListItemViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView _textView;
        private LinearLayout _container;

        public TextView TextView => _textView;

        /// <summary>
        /// Backed by the container view's Selected flag rather than a field, so the value follows
        /// that view.
        /// </summary>
        public bool IsSelected
        {
            get => _container.Selected;
            set => _container.Selected = value;
        }

        public DialogTagListItemViewHolder(View itemView) : base(itemView)
        {
            _container = itemView.FindViewById<LinearLayout>(Resource.Id.PopupTagListItemContainer);
            _textView = itemView.FindViewById<TextView>(Resource.Id.PopupTagListItemTextView);
        }

        public void SetViewModel(TagItem item)
        {
            // A tag marked IsDifferent gets a trailing asterisk: tag "Wall" shows as "Wall*".
            _textView.Text = item.Tag + (item.IsDifferent ? "*" : "");
            // The text view is made neither clickable nor focusable so taps on it reach the row
            // view, whose Click handler toggles selection.
            _textView.Clickable = false;
            _textView.Focusable = false;
        }
    }
}
