/*
 * Binds one store item row: a title, fixed normal-package colours, and a price button whose label
 * and enabled state depend on subscription status. OnClick forwards the item last stored by Update
 * to the IStoreItemListener given at construction.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.InAppBilling.Models;
using AndroidX.Core.Content;
using Android.Content.Res;
using Zalvalix.Jarvis.Shared;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store
{
    internal class StoreViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private const int NormalPackageColor = Resource.Color.normal_package_cardview_bg;
        private const int NormalPackageTextColor = Resource.Color.normal_package_text_color; 
        private const int NormalPackageDividerColor = Resource.Color.normal_package_divider_color;

        private RelativeLayout _headerLayout;
        private TextView _titleTv;
        private Button _priceBtn;
        private View _divider;

        private StoreItem _item;
        private IStoreItemListener _storeItemListener;
        private ITextLocalization _textLocalization;

        public StoreViewHolder(View itemView, IStoreItemListener scrollListener, ITextLocalization textLocalization) : base(itemView)
        {
            _storeItemListener = scrollListener;
            _textLocalization = textLocalization;

            _headerLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.headerLayout);
            _titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
            _priceBtn = itemView.FindViewById<Button>(Resource.Id.priceBtn);
            _divider = itemView.FindViewById<View>(Resource.Id.divider);
        }

        public void Update(StoreItem item, bool isOpenFromMyPurchaseTab, bool hasActiveSubscription = false)
        {
            _item = item;
            
            // Background
            _headerLayout.SetBackgroundResource(NormalPackageColor);
            _divider.SetBackgroundResource(NormalPackageDividerColor);

            // Text color
            ColorStateList colorStateList = ContextCompat.GetColorStateList(_titleTv.Context, NormalPackageTextColor);
            _titleTv.SetTextColor(colorStateList);

            // Title
            _titleTv.Text = _textLocalization.GetLocalizedText(item.TitleKey);

            // Price and Button states
            DetermineButtonState(isOpenFromMyPurchaseTab, hasActiveSubscription);
            _priceBtn.SetOnClickListener(this);
        }

        /// <summary>
        /// When any subscription is active, the button is disabled and shows a status label;
        /// otherwise it shows the price and is enabled.
        /// </summary>
        private void DetermineButtonState(bool isOpenFromMyPurchaseTab, bool hasActiveSubscription)
        {
            if (hasActiveSubscription)
            {
                _priceBtn.Enabled = false;
                _priceBtn.Text = _textLocalization.GetLocalizedText(GetButtonKeyName());
            }
            else
            {
                SetPriceForSubscription(isOpenFromMyPurchaseTab);
                _priceBtn.Enabled = true;
            }
        } 

        /// <summary>
        /// A subscribed unlimited item reads as purchased and a subscribed recurring item as
        /// subscribed. Any unsubscribed item reads as not available while another subscription is
        /// active.
        /// </summary>
        private string GetButtonKeyName()
        {
            string keyName;

            if (_item.IsCurrentlySubscribed)
            {
                if(_item.IsUnlimited) 
                    keyName = "in_app_purchases.purchased_btn";
                else
                    keyName = "in_app_purchases.subscribed_btn";
            }
            else
            {
                keyName = "in_app_purchases.not_available_btn";
            }

            return keyName;
        }

        private void SetPriceForSubscription(bool isOpenFromMyPurchaseTab)
        {
            string priceString = _item.LocalizedPrice;

            // The trial label appears only for a non-unlimited item with Trial set that is shown
            // outside My Purchases. For example, price "4.99" on such an item gives "4.99 | " plus
            // the upper-cased try label; every other case gets the buy label.
            if (_item.IsUnlimited || !_item.Trial || isOpenFromMyPurchaseTab)
            {
                _priceBtn.Text = $"{priceString} | {_textLocalization.GetLocalizedText("in_app_purchases.buy_btn").ToUpper()}";
                return;
            }

            _priceBtn.Text = $"{priceString} | {_textLocalization.GetLocalizedText("in_app_purchases.try_for_month_btn").ToUpper()}";
        }

        /// <summary>
        /// With a null listener, taps do nothing.
        /// </summary>
        public void OnClick(View v)
        {
            _storeItemListener?.MakePurchasePackage(_item);
        }

        /// <summary>
        /// MyPurchasesFragment passes itself as this listener, so its MakePurchasePackage receives
        /// the tapped item.
        /// </summary>
        public interface IStoreItemListener
        {
            void MakePurchasePackage(StoreItem storeItem);
        }
    }
}
