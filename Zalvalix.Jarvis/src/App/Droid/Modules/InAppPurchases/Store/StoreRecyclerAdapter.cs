/*
 * Renders the store's list of purchasable items, with a placeholder row for each NoElementsItem
 * entry. Every store row is bound with a flag saying whether any item in the current list is
 * subscribed, and StoreViewHolder uses that flag to disable all buttons while a subscription is
 * active.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store
{
    internal class StoreRecyclerAdapter : RecyclerView.Adapter
    {
        private const int ItemNoElements = 0;
        private const int ItemStoreElement = 1;

        private List<object> _data;
        private StoreViewHolder.IStoreItemListener _scrollListener;
        private ITextLocalization _textLocalization;

        public StoreRecyclerAdapter(List<object> items, StoreViewHolder.IStoreItemListener scrollListener, ITextLocalization textLocalization)
        {
            _data = items;
            _scrollListener = scrollListener;
            _textLocalization = textLocalization;
        }

        public override int ItemCount => _data.Count;

        /// <summary>
        /// Replaces the list reference and redraws all rows, which also re-evaluates the active
        /// subscription flag.
        /// </summary>
        public void UpdateItems(List<object> items)
        {
            _data = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Stops at the first subscribed item. It casts each element it reaches to StoreItem, so
        /// every entry before a subscribed one must be a StoreItem. Example: for [A not subscribed,
        /// B subscribed] it returns true after two checks.
        /// </summary>
        private bool HasActiveSubscription(List<object> storeData)
        {
            bool result = false;
            foreach (object element in storeData)
            {
                if (((StoreItem)element).IsCurrentlySubscribed)
                {
                    result = true;
                    break;
                }
            }
 
            return result;
        }

        public override int GetItemViewType(int position)
        {
            object obj = _data[position];

            // An element of any other type keeps -1 and gets a null holder from
            // OnCreateViewHolder.
            int viewType = -1;

            if (obj is StoreItem)
                viewType = ItemStoreElement;
            else if(obj is NoElementsItem)
                viewType = ItemNoElements;

            return viewType;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            int itemType = holder.ItemViewType;

            switch (itemType)
            {
                case ItemNoElements:
                    break;
                case ItemStoreElement:
                    ((StoreViewHolder)holder).Update((StoreItem)_data[position], false, HasActiveSubscription(_data));
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case ItemNoElements:
                    var viewNoElements = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_no_elements, parent, false);
                    return new NoElementsViewHolder(viewNoElements, _textLocalization);
                case ItemStoreElement:
                    var storeElementView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_store, parent, false);
                    return new StoreViewHolder(storeElementView, _scrollListener, _textLocalization);
                default:
                    return null;
            }
        }
    }
}
