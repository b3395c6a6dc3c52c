/*
 * RecyclerView adapter that binds each InfoItem to an InfoItemViewHolder built from the
 * rec_view_info_item layout. Data is the list passed in, not a copy, so code that changes items
 * through it must call NotifyItemChanged to redraw them. A null list shows no rows.
 */
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.MyDevices.Info;
using Android.Views;
using Android.Content;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{
    public class InfoItemAdapter : RecyclerView.Adapter
    {
        public IList<InfoItem> Data { get; private set; }

        public override int ItemCount
        {
            get
            {
                // A null list reports zero rows, so OnBindViewHolder is never called for it.
                if (Data != null)
                {
                    return Data.Count;
                }

                return 0;
            }
        }

        public InfoItemAdapter(IList<InfoItem> infoList)
        {
            Data = infoList;
        }

        /// <summary>
        /// The 'as' cast skips holders of any other type instead of throwing.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as InfoItemViewHolder)?.SetModel(Data[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            Context context = parent.Context;
            return new InfoItemViewHolder(LayoutInflater.From(context).Inflate(Resource.Layout.rec_view_info_item, parent, false), context);
        }
    }
}
