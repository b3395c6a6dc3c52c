/*
 * Location listener that keeps only the latest location passed to OnLocationChanged and returns it
 * from GetLocation, which is null before any update; Start, Stop and the provider callbacks do
 * nothing.
 */
using Android.Locations;
using Java.Lang;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class DroidLocationListener : Object, ILocationListener
	{
		private Location _location;

		/// <summary>
		/// Handle constructor that lets the Android runtime wrap an existing Java peer of this
		/// listener.
		/// </summary>
		public DroidLocationListener(System.IntPtr ptr, Android.Runtime.JniHandleOwnership ownership) : base(ptr, ownership)
		{
		}

		public DroidLocationListener()
		{
		}

		public Location GetLocation()
		{
			return _location;
		}

		public void Start()
		{
		}

		public void Stop()
		{
		}

		public void OnLocationChanged(Location location)
		{
			_location = location;
		}

		public void OnProviderDisabled(string provider)
		{
		}

		public void OnProviderEnabled(string provider)
		{
		}

		public void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras)
		{
		}
	}
}
