/*
 * Feeds a list of device entries to a RecyclerView as device tiles and relays each tile's add and
 * connect events through the adapter's own two events. The list is held by reference, and
 * UpdateList replaces it wholesale and redraws everything. FindDevicePosition maps an entry to its
 * current index, so a caller can reach that entry's view holder.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.GarnoRix.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Utility;
using Java.Lang;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview
{
    public class DevicesAdapter : RecyclerView.Adapter
    {
        public EventHandler<DeviceEntry>? OnAddClick { get; set; }

        public EventHandler<DeviceEntry>? OnConnectionClick { get; set; }

        private IList<DeviceEntry> _deviceTiles = new List<DeviceEntry>();

        public DevicesAdapter(IList<DeviceEntry> deviceTiles)
        {
            _deviceTiles = deviceTiles;
        }

        public void UpdateList(IList<DeviceEntry> deviceTiles)
        {
            _deviceTiles = deviceTiles;

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns -1 when no entry matches. Matching uses CompareDevices rather than reference
        /// equality, so a fresh entry object for the same device is still found.
        /// </summary>
        public int FindDevicePosition(DeviceEntry deviceToFind)
        {
            return _deviceTiles.ToList().FindIndex(d => CompareDevices(deviceToFind, d));
        }

        /// <summary>
        /// Two entries match when both are non-null and their TacId, model and serial number agree.
        /// The serial is compared case-insensitively, so abc1 and ABC1 match.
        /// </summary>
        private bool CompareDevices(DeviceEntry? device1, DeviceEntry? device2)
        {
            var result = device1 != null && device2 != null;

            if (result)
            {
                result = device1.TacId == device2.TacId && device1.SerialNumber.Equals(
                    device2.SerialNumber,
                    StringComparison.InvariantCultureIgnoreCase) &&
                    device1.DeviceModel == device2.DeviceModel;
            }

            return result;
        }

        public override int ItemCount => _deviceTiles.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Height is reset to wrap content on every bind, so each tile sizes itself to its own
            // content.
            RecyclerView.LayoutParams layoutParams = (RecyclerView.LayoutParams)holder.ItemView.LayoutParameters;

            layoutParams.Height = RecyclerView.LayoutParams.WrapContent;
            holder.ItemView.LayoutParameters = layoutParams;
            holder.ItemView.RequestLayout();

            var deviceTileViewHolder = (DeviceTileViewHolder)holder;
            deviceTileViewHolder.SetModel(_deviceTiles[position]);

            // The handlers are assigned rather than added, so a recycled holder forwards only to
            // this adapter and handlers never stack up.
            deviceTileViewHolder.OnAddClick = (sender, e) => { NotifyAddClick(e); };
            deviceTileViewHolder.OnConnectionClick = (sender, e) => { NotifyConnectionClick(e); };
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context)!.Inflate(Resource.Layout.device_tile, parent, false)!;

            return new DeviceTileViewHolder(view);
        }

        private void NotifyAddClick(DeviceEntry entry)
        {
            OnAddClick?.Invoke(this, entry);
        }

        private void NotifyConnectionClick(DeviceEntry entry)
        {
            OnConnectionClick?.Invoke(this, entry);
        }
    }
}
