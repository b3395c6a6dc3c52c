/*
 * Holds a header row's text view, found once at construction, and exposes a write-only property
 * that the adapter uses to set its text.
 */
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.MyPurchases
{
    internal class HeaderViewHolder : RecyclerView.ViewHolder
    {
        private TextView _headerTv;
        public string HeaderText
        {
            set => _headerTv.Text = value;
        }

        public HeaderViewHolder(Android.Views.View itemView) : base (itemView)
        {
            _headerTv = itemView.FindViewById<TextView>(Resource.Id.headerTv);
        }
    }
}
