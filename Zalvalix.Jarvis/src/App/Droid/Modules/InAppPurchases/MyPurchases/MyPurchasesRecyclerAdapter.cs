/*
 * Renders the mixed My Purchases list, choosing each row's layout and holder from the runtime type
 * of its element. Strings become headers, PurchasedItem becomes an active subscription row,
 * StoreItem becomes a store row and NoElementsItem becomes a placeholder. OnCreateViewHolder and
 * OnBindViewHolder rely on the same view type to cast the holder and the element. UpdateItems
 * swaps the whole list and refreshes every row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Zalvalix.DataModel.Localization;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Service.InAppBilling.Models;
using static Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store.StoreViewHolder;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store;
using Zalvalix.Service.InAppBilling.Enums;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.MyPurchases
{
    internal class MyPurchasesRecyclerAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These view type ids must match across GetItemViewType, OnCreateViewHolder and
        /// OnBindViewHolder.
        /// </summary>
        private const int ItemHeader = 0;
        private const int ItemNoElements = 1;
        private const int ItemActiveSubscribtion = 2;
        private const int ItemDeactivatedSubscribtion = 3;

        private List<object> _data;
        private IStoreItemListener _scrollListener;
        private ITextLocalization _textLocalization;
        /// <summary>
        /// This action is optional; the deactivated list's adapter is built without it, so there it
        /// reaches holders as null.
        /// </summary>
        private Action<string, SubscriptionType> _removeAction;

        public MyPurchasesRecyclerAdapter(List<object> items, IStoreItemListener scrollListener, ITextLocalization textLocalization, Action<string, SubscriptionType> removeAction = null)
        {
            _data = items;
            _scrollListener = scrollListener;
            _textLocalization = textLocalization;
            _removeAction = removeAction;
        }

        public override int ItemCount => _data.Count;

        /// <summary>
        /// Keeps the given list reference instead of copying it, and redraws every row with no
        /// per-item change notifications.
        /// </summary>
        public void UpdateItems(List<object> items)
        {
            _data = items;
            NotifyDataSetChanged();
        }

        public override int GetItemViewType(int position)
        {
            object obj = _data[position];

            // An element of any other type keeps -1, and OnCreateViewHolder returns null for that
            // type.
            int viewType = -1;

            if (obj is string)
                viewType = ItemHeader;
            else if (obj is PurchasedItem)
                viewType = ItemActiveSubscribtion;
            else if (obj is StoreItem)
                viewType = ItemDeactivatedSubscribtion;
            else if (obj is NoElementsItem)
                viewType = ItemNoElements;

            return viewType;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            int itemType = holder.ItemViewType;

            switch (itemType)
            {
                case ItemHeader:
                    ((HeaderViewHolder)holder).HeaderText = (string)_data[position];
                    break;
                // Placeholder rows need no data bound from the list.
                case ItemNoElements:
                    break;
                case ItemActiveSubscribtion:
                    ((ActiveSubscribtionViewHolder)holder).Update((PurchasedItem)_data[position]);
                    break;
                case ItemDeactivatedSubscribtion:
                    ((StoreViewHolder)holder).Update((StoreItem)_data[position], true);
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case ItemHeader:
                    var headerView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_header, parent, false);
                    return new HeaderViewHolder(headerView);
                case ItemActiveSubscribtion:
                    var activeSubscribtionView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_active_subscribtion, parent, false);
                    return new ActiveSubscribtionViewHolder(activeSubscribtionView, _textLocalization, _removeAction);
                case ItemDeactivatedSubscribtion:
                    var deactivatedSubscribtionView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_store, parent, false);
                    // Store rows in this list reuse the store layout and send taps to the listener
                    // passed to the adapter.
                    return new Store.StoreViewHolder(deactivatedSubscribtionView, _scrollListener, _textLocalization);
                case ItemNoElements:
                    var noElementsView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_no_elements, parent, false);
                    return new NoElementsViewHolder(noElementsView, _textLocalization);
                default:
                    return null;
            }
        }
    }
}
