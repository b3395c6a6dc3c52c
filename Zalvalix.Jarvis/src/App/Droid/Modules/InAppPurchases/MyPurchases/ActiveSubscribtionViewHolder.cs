/*
 * Binds one active subscription row in the My Purchases list. Update stores the PurchasedItem and
 * localizes its title, then HandleButtons decides which of the price text, remove icon and buy
 * button appear. A subscription with renewal turned off counts as expiring, so its row shows a
 * disabled buy button and an expiry countdown. Any other row shows the next billing countdown and
 * a per-period price. Tapping the remove icon sends the item's store id and type back through the
 * action the adapter supplied.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Service.InAppBilling.Enums;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.MyPurchases
{
    internal class ActiveSubscribtionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private ImageView _iconIv;
        private TextView _titleTv;
        private TextView _moreInfoTv;
        private TextView _priceTv;
        private Button _buyBtn;
        private ImageView _removeBtn;

        private ITextLocalization _textLocalization;
        /// <summary>
        /// Supplied by the adapter and may be null, in which case remove taps do nothing.
        /// </summary>
        private Action<string, SubscriptionType> _removeAction;
        /// <summary>
        /// Holds the last item bound, which OnClick reads, so a tap always refers to the data the
        /// recycled holder currently shows.
        /// </summary>
        private PurchasedItem _purchaseItem;

        public ActiveSubscribtionViewHolder(View itemView, ITextLocalization textLocalization, Action<string, SubscriptionType> removeAction) : base(itemView)
        {
            _textLocalization = textLocalization;
            _removeAction = removeAction;

            _titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
            _moreInfoTv = itemView.FindViewById<TextView>(Resource.Id.moreInfoTv);
            _priceTv = itemView.FindViewById<TextView>(Resource.Id.priceTv);
            _buyBtn = itemView.FindViewById<Button>(Resource.Id.buyBtn);
            _removeBtn = itemView.FindViewById<ImageView>(Resource.Id.removeIv);
        }

        public void Update(PurchasedItem item)
        {
            _purchaseItem = item;

            _titleTv.Text = _textLocalization.GetLocalizedText(item.TitleKey);
            // The negated IsEnabledRenew is passed as isExpiring, so an item with renewal off
            // takes the expiring branch unless it is unlimited.
            HandleButtons(item.LocalizedPrice, !item.IsEnabledRenew, item.ExpirationDays, item.Type);
            _removeBtn.SetOnClickListener(this);
            _buyBtn.SetOnClickListener(this);
        }

        private void HandleButtons(string price, bool isExpiring, int exparationDays, SubscriptionType type)
        {
            var days = _textLocalization.GetLocalizedText("in_app_purchases.days");
            bool isUnlimited = type == SubscriptionType.unlimited;
            
            // Unlimited items skip this branch even when renewal is off; they fall to the branch
            // below, where the price and billing text are hidden.
            if (isExpiring && !isUnlimited)
            {
                _priceTv.Visibility = ViewStates.Gone;
                _removeBtn.Visibility = ViewStates.Gone;
                _buyBtn.Visibility = ViewStates.Visible;
                _buyBtn.Enabled = false;

                var expiresIn = _textLocalization.GetLocalizedText("in_app_purchases.expires_in");
                // Example: a localized prefix "Expires in", 5 days and a suffix "days" give
                // "Expires in 5 days".
                _moreInfoTv.Text = $"{expiresIn} {exparationDays} {days}";
                _buyBtn.Text = $"{price} | {_textLocalization.GetLocalizedText("in_app_purchases.buy_btn").ToUpper()}";
            }
            else
            {
                _priceTv.Visibility = isUnlimited ? ViewStates.Gone : ViewStates.Visible;
              
                // When the running app's package name equals this literal, the remove icon shows
                // even for unlimited items; under any other package it is hidden for unlimited
                // ones.
                if (((DistoApplication)Android.App.Application.Context).PackageName == "com.alrinor.jarvis")
                {
                    _removeBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    _removeBtn.Visibility = isUnlimited ? ViewStates.Gone : ViewStates.Visible;
                }
                
                _buyBtn.Visibility = ViewStates.Gone;

                var nextBilling = _textLocalization.GetLocalizedText("in_app_purchases.next_billing");
                _moreInfoTv.Text = $"{nextBilling} {exparationDays} {days}";
                _moreInfoTv.Visibility = isUnlimited ? ViewStates.Gone : ViewStates.Visible;

                var per_year = _textLocalization.GetLocalizedText("in_app_purchases.year");
                var per_month = _textLocalization.GetLocalizedText("in_app_purchases.month");
                // Lite subscriptions get the year label and every other non-unlimited type gets
                // the month label. For example, price "9.99" on a lite item becomes "9.99/"
                // followed by the year text.
                var per_period = type == SubscriptionType.lite ? per_year : per_month;
                _priceTv.Text = $"{price}/{per_period}";
                _priceTv.Visibility = isUnlimited ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.buyBtn:
                    break;
                // Both the store id and the type are passed back so the fragment can treat
                // unlimited purchases differently from recurring ones.
                case Resource.Id.removeIv:
                    _removeAction?.Invoke(_purchaseItem.StoreId, _purchaseItem.Type);
                    break;
            }
        }
    }
}
