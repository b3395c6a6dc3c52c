using System;
using System.Collections.Generic;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.GarnoRix.Devices;
using Android.Graphics;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview
{
	/// <summary>
	/// Extend <see cref="AndroidX.RecyclerView.Widget.RecyclerView.Adapter"/> to provide a <see cref="AndroidX.RecyclerView.Widget.RecyclerView"/> 
	/// that will display a list of <see cref="Zalvalix.DataModel.GarnoRix.Devices.DeviceEntry"/> objects.
	/// </summary>
	/// <remarks>
	/// Adapters provide access to items in a data set and are also responsible for creating a View for each item in the data set. 
	/// Adapters are used to populate views such as RecyclerView views. 
	/// For more details see http://developer.android.com/guide/topics/ui/declaring-layout.html#AdapterViews.
	/// </remarks>
	public class DevicesAdapter : RecyclerView.Adapter
	{
		#region Members

		/// <summary>
		/// Returned by FindDevicePosition when no entry has a matching serial number.
		/// </summary>
		public const int WrongPosition = -1;

		/// <summary>
		/// The adapter's own copy. Callers changing their list do not affect the adapter until
		/// UpdateList is called.
		/// </summary>
		private IList<DeviceEntry> _devices;

		public event EventHandler<DeviceEntry> OnAddClick;
		public event EventHandler<DeviceEntry> OnConnectionClick;

		#endregion // Members

		#region Construction

		public DevicesAdapter(IList<DeviceEntry> devicesList)
		{
			CopyList (devicesList);
		}

		#endregion Construction

		#region Methods

		/// <summary>
		/// Click handlers are passed on at every bind, so a recycled holder always carries the
		/// current subscribers.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// The cast uses "as", but the next line dereferences the result without a check. Only
			// DeviceTileViewHolder instances can reach this method.
			var deviceViewHolder = holder as DeviceTileViewHolder;
			deviceViewHolder.OnAddClick = OnAddClick;
			deviceViewHolder.OnConnectionClick = OnConnectionClick;
			deviceViewHolder?.SetModel(_devices[position]);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
		{
			var itemView = Android.Views.LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.ViewItem_Devices, parent, false);

			var deviceViewHolder = new DeviceTileViewHolder(itemView);
			return deviceViewHolder;
		}

		#endregion // Methods

		#region RecyclerView.Adapter implementation

		public override int ItemCount 
		{
			get { return _devices != null ? _devices.Count : 0; }
		}

		#endregion RecyclerView.Adapter implementation

        /// <summary>
        /// Replaces the whole list and redraws all items. Passing null throws inside CopyList.
        /// </summary>
        public void UpdateList(IList<DeviceEntry> deviceEntries)
        {
            CopyList(deviceEntries);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Matches on serial number, not reference. Returns the first match, so with duplicate
        /// serials the earliest index wins; for example [A, B, A] looking up A gives 0.
        /// </summary>
        public int FindDevicePosition(DeviceEntry device)
		{
			int position = 0;
			foreach (DeviceEntry d in _devices) {
				if (d.SerialNumber.Equals(device.SerialNumber)) {
					return position;
				}
				position++;
			}
			return WrongPosition;
		}

		private void CopyList(IList<DeviceEntry> devicesList)
		{
			_devices = new List<DeviceEntry> (devicesList.Count);
			foreach (var d in devicesList) {
				_devices.Add(d);
			}
		}
    }
}
