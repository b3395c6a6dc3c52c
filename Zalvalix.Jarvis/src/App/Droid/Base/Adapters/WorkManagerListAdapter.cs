using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;

namespace Zalvalix.Jarvis.App.Droid.Base.Adapters
{
    /// <summary>
    /// Work manager list adapter. It keeps its own copy of the tiles, changed one insert or
    /// removal at a time as the view model reports them.
    /// </summary>
    public class WorkManagerListAdapter : RecyclerView.Adapter
    {
        private readonly List<WorkManagerListTile> _tiles = new List<WorkManagerListTile>();

        public override int ItemCount => _tiles.Count;

        public void Clear()
        {
            _tiles.Clear();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// An index past the end appends.
        /// </summary>
        public void InsertItem(int index, WorkManagerListTile tile)
        {
            if (index < 0 || index > _tiles.Count)
            {
                index = _tiles.Count;
            }

            _tiles.Insert(index, tile);
            NotifyItemInserted(index);
        }

        /// <summary>
        /// Removes the tile with this id; an unknown id changes nothing.
        /// </summary>
        public void RemoveItem(IdType id)
        {
            var index = _tiles.FindIndex(tile => Equals(tile.Id, id));
            if (index < 0)
            {
                return;
            }

            _tiles.RemoveAt(index);
            NotifyItemRemoved(index);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = new WorkManagerItemView(parent.Context);
            return new WorkManagerListTileViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is WorkManagerListTileViewHolder tileHolder)
            {
                // The holder adds its handlers on every bind, so the ones of its last tile go first.
                tileHolder.ReleaseBinding();
                tileHolder.SetModel(_tiles[position]);
            }
        }
    }
}
