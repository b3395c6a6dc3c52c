/*
 * A list adapter for the side menu that draws menu entries, sub-entries and dividers from three
 * row layouts. GetItemViewType maps each item's exact runtime type to one of three ids, so the
 * list only recycles a row into a layout of the same kind. GetView inflates or reuses a row, keeps
 * its child views in a MenuItemViewHolder stored in Tag, and fills in text, icon and purchase
 * badge from the item. The row position also serves as the item id.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Controls.SideMenu;
using View = Android.Views.View;

namespace Zalvalix.Jarvis.App.Droid.Controls.SideMenu
{
    public class MenuItemAdapter : BaseAdapter<MenuItem>
    {
        private readonly IList<MenuItem> _items;
        /// <summary>
        /// View type ids must lie in 0 to ViewTypeCount - 1, so adding a new kind of row means
        /// raising ViewTypeCount as well.
        /// </summary>
        private const int MenuItem = 0;
        private const int SubMenuItem = 1;
        private const int DividerItem = 2;

        public MenuItemAdapter(IList<MenuItem> items)
        {
            _items = items;
        }

        public override int ViewTypeCount => 3;

        public override int GetItemViewType(int position)
        {
            // The comparison uses the exact runtime type, so a type derived from one of these does
            // not match and falls through to the plain menu row.
            Type itemType = _items[position].GetType();
            if (itemType == typeof(MenuSubItem))
            {
                return SubMenuItem;
            }

            if (itemType == typeof(DividerItem))
            {
                return DividerItem;
            }

            return MenuItem;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MenuItemViewHolder holder;
            MenuItem item = _items[position];
            // A new row is inflated without attaching it to the parent; the list adds it itself.
            // FindViewById returns null for an id the chosen layout lacks, which is why the banner
            // is null-checked below.
            if (convertView == null)
            {
                holder = new MenuItemViewHolder();
                if (GetItemViewType(position) == SubMenuItem)
                {
                    convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SubMenuItem, parent, false);
                }
                else if (GetItemViewType(position) == DividerItem)
                {
                    convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.Divider, parent, false);
                }
                else
                {
                    convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MenuItem, parent, false);
                }

                holder.Text = convertView.FindViewById<TextView>(Resource.Id.txt_menu);
                holder.Image = convertView.FindViewById<ImageView>(Resource.Id.im_menu);
                holder.ImageBanner = convertView.FindViewById<ImageView>(Resource.Id.im_bookmark);
                convertView.Tag = holder;
                // The handler is added once per row and reads holder.Item when it runs, so a
                // recycled row invokes the action of the entry it currently shows.
                convertView.Click += (sender, args) =>
                 {
                     holder.Item.Action?.Invoke();
                 };
            }
            else
            {
                holder = (MenuItemViewHolder)convertView.Tag;
            }
            // Set on every call, for new and recycled rows alike; the click handler reads it at
            // click time.
            holder.Item = item;

            // Text is written only when TextId is present, and the icon only when ImageId is
            // nonzero.
            if (item.TextId != null)
            {
                holder.Text.Text = item.TextId;
            }

            if (item.ImageId != 0)
            {
                holder.Image.SetImageResource(item.ImageId);
            }

            if (holder.ImageBanner != null)
            {
                // Invisible keeps the banner's space in the layout, so rows line up whether or not
                // the badge is shown.
                holder.ImageBanner.Visibility = item.EnabledPurchase ? ViewStates.Visible : ViewStates.Invisible;
            }
            return convertView;
        }

        public override int Count => _items.Count;

        public override MenuItem this[int position] => _items[position];
    }

    /// <summary>
    /// Holds a row's child views and the item it currently shows. It derives from Java.Lang.Object
    /// so it can be stored in View.Tag, which takes a Java object.
    /// </summary>
    internal class MenuItemViewHolder : Java.Lang.Object
    {
        internal TextView Text { get; set; }
        internal ImageView Image { get; set; }
        internal ImageView ImageBanner { get; set; }
        internal MenuItem Item { get; set; }
    }
}
