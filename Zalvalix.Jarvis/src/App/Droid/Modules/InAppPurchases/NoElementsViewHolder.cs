/*
 * Shows one localized placeholder row for a list with nothing to show; NoElementsItem is an empty
 * marker type that StoreFragment adds when it has no store entries.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    internal class NoElementsViewHolder : RecyclerView.ViewHolder
    {
        public NoElementsViewHolder(View itemView, ITextLocalization textLocalization) : base(itemView)
        {
            TextView messageTv = itemView.FindViewById<TextView>(Resource.Id.message_tv);
            messageTv.Text = textLocalization.GetLocalizedText("in_app_purchases.no_elements");
        }
    }

    internal class NoElementsItem
    {
    }
}
