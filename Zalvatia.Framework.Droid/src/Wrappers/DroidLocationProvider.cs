/*
 * Supplies the device's current position on Android by registering update listeners with the
 * system LocationManager and then reading back the last known fix from each enabled provider.
 * Initialize registers the GPS, network and passive listeners on a background thread that owns a
 * Looper, and blocks its caller until that registration has run. GetLocation runs Initialize first
 * when it has not yet completed. It then picks the newer of the GPS and network fixes and converts
 * it into a LocationDataDto. The coordinates stay NaN when no fix exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Android.OS;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using AndroidX.Core.Content;

namespace Zalvatia.Framework.Droid.Wrappers
{
    public class DroidLocationProvider : ILocationProvider
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DroidLocationProvider));

        /// <summary>
        /// System location service obtained once in the constructor and used by both registration
        /// and every read.
        /// </summary>
        private readonly LocationManager _locationManager;
        private readonly DroidLocationListener _gpsLocationListener;
        private readonly DroidLocationListener _networkLocationListener;
        private readonly DroidLocationListener _passiveLocationListener;
        /// <summary>
        /// Signalled once listener registration has run; GetLocation tests it with a zero timeout
        /// to decide whether Initialize still has to happen. It stays unset when the permission
        /// check fails, so the next read tries initialization again.
        /// </summary>
        private readonly ManualResetEvent _initDone;
        private readonly Context _context;

        public DroidLocationProvider(Context context)
        {
            _context = context;
            _locationManager = (LocationManager) context.GetSystemService(Android.Content.Context.LocationService);
            _gpsLocationListener = new DroidLocationListener();
            _networkLocationListener = new DroidLocationListener();
            _passiveLocationListener = new DroidLocationListener();
            _initDone = new ManualResetEvent(false);
        }

        public void Initialize()
        {
            // Without fine-location permission nothing is registered and the call returns right
            // after logging.
            if(ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessFineLocation) == (int)Android.Content.PM.Permission.Granted)
            {
                Task.Factory.StartNew(() =>
                {
                    // Requesting updates with a listener needs a Looper on the calling thread, so
                    // this pool thread prepares one before registering.
                    Looper.Prepare();

                    TryRequestLocationUpdates(LocationManager.GpsProvider, _gpsLocationListener);
                    TryRequestLocationUpdates(LocationManager.NetworkProvider, _networkLocationListener);
                    TryRequestLocationUpdates(LocationManager.PassiveProvider, _passiveLocationListener);

                    // Released before Looper.Loop, which blocks this thread indefinitely while it
                    // dispatches location callbacks; signalling after it would leave the caller
                    // waiting forever.
                    _initDone.Set();

                    Looper.Loop();
                });

                // Blocks the caller until all three registration attempts have returned, whether
                // or not they succeeded.
                _initDone.WaitOne();
            }
            else
            {
                Logger.Info("Failed to initialize location provider as permission " + Android.Manifest.Permission.AccessFineLocation + " is not granted");
            }
            
        }

        /// <summary>
        /// Registers the listener for one provider, asking for updates at most every 1000 ms and
        /// after at least 1 metre of movement. Disabled providers are skipped and exceptions are
        /// logged, so one failing provider does not stop the others from being registered.
        /// </summary>
        private void TryRequestLocationUpdates(String locationProvider, DroidLocationListener listener)
        {
            try
            {
                if (_locationManager.IsProviderEnabled(locationProvider))
                {
                    _locationManager.RequestLocationUpdates(locationProvider, 1000L, 1f, listener);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to initialize " + locationProvider + "-provider", e);
            }
        }

        /// <summary>
        /// Returns the provider's cached last fix, or null when there is none or the call throws;
        /// failures are logged, not propagated.
        /// </summary>
        private Android.Locations.Location TryGetLocation(String locationProvider)
        {
            try
            {
                return _locationManager.GetLastKnownLocation(locationProvider);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to retrieve location from " + locationProvider + "-provider", e);
                return null;
            }
        }

        public LocationDataDto GetLocation()
        {
            // Serializes reads and lazy initialization for callers sharing this instance.
            lock (this)
            {
                if (!_initDone.WaitOne(0))
                {
                    Initialize();
                }
                // The enabled flags are sampled once here; they decide which providers are queried
                // and are reported unchanged in the result.
                bool gpsEnabled = _locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                bool networkEnabled = _locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
                bool passiveEnabled = _locationManager.IsProviderEnabled(LocationManager.PassiveProvider);
                Android.Locations.Location gpsLocation = null;
                Android.Locations.Location networkLocation = null;
                Android.Locations.Location passiveLocation = null;
                
                if(gpsEnabled)
                {
                    gpsLocation = TryGetLocation(LocationManager.GpsProvider);
                }
                if(networkEnabled)
                {
                    networkLocation = TryGetLocation(LocationManager.NetworkProvider);
                }
                if(passiveEnabled)
                {
                    passiveLocation = TryGetLocation(LocationManager.PassiveProvider);
                }

                // Selection: no fix from either source yields an empty result, a single fix is
                // used as is, and with both present the more recent one wins.
                if(gpsLocation == null && networkLocation == null)
                {
                    return Transform(null,gpsEnabled,networkEnabled);
                }

                if(gpsLocation == null)
                {
                    return Transform(networkLocation, gpsEnabled, networkEnabled);
                }

                if(networkLocation == null)
                {
                    return Transform(gpsLocation, gpsEnabled, networkEnabled);
                }

                long timeDiffGps = gpsLocation.Time;

                long timeDiffNetwork = networkLocation.Time;

                // Time is milliseconds since the epoch, so the larger value is the newer fix: GPS
                // at 5000 and network at 8000 returns the network fix. Equal times fall through to
                // GPS.
                if(timeDiffGps < timeDiffNetwork)
                {
                    return Transform(networkLocation, gpsEnabled, networkEnabled);
                }

                return Transform(gpsLocation, gpsEnabled, networkEnabled);
            }
        }

        /// <summary>
        /// Coordinates start as NaN so callers can tell that no fix was available, while the two
        /// enabled flags are filled in in every case.
        /// </summary>
        private LocationDataDto Transform(Android.Locations.Location location, bool gpsEnabled, bool networkEnabled)
        {
            var locationDataDto = new LocationDataDto {
                Latitude = double.NaN,
                Longitude = double.NaN
            };
            locationDataDto.GpsEnabled = gpsEnabled;
            locationDataDto.NetworkEnabled = networkEnabled;
            if (location == null)
            {
                return locationDataDto;
            }

            locationDataDto.Longitude = location.Longitude;

            locationDataDto.Latitude = location.Latitude;

            locationDataDto.Accuracy = location.Accuracy;

            locationDataDto.Provider = location.Provider;

            // Android reports the fix time as milliseconds since the Unix epoch, so a Time of
            // 90000 becomes 1 minute 30 seconds past it. The DateTime is created without a Kind.
            DateTime positionTimeStamp = new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(location.Time);
            locationDataDto.Time = positionTimeStamp;

            return locationDataDto;
        }
    }
}
