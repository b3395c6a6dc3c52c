/*
 * Gathers device, OS, display, memory, telephony and camera details from Android's Build fields,
 * the Context's resources, PackageManager and system services, and the /proc text files, and
 * renders them as tab-indented lines. The three report methods are layered: ToString prints only
 * Build values, ToStringCustom starts with ToString and adds app version, identifiers and display
 * data, and ToExtendedString starts with ToStringCustom and adds cameras, telephony features,
 * memory and the raw /proc dumps. The only shared state is the Context given to the constructor,
 * and every call queries the system again instead of caching. Several getters swallow exceptions
 * and return an empty string, so one failing source does not abort a whole report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hardware.Camera2;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Zalvatia.Framework.Common;
using Environment = System.Environment;

namespace Zalvatia.Framework.Droid
{
    public class DeviceInfoHelper : IDeviceInfoHelper
    {
        private const string CpuInfoPath = "/proc/cpuinfo";
        private const string MemInfoPath = "/proc/meminfo";
        /// <summary>
        /// Every Context-based method goes through this one field.
        /// </summary>
        private Context _context;
        /// <summary>
        /// These properties read Build's static fields on each access and do not use the Context.
        /// </summary>
        public string Manufacturer => Build.Manufacturer;

        public string ProductName => Build.Product;
        public string Brand => Build.Brand;
        public string Type => Build.Type;

        public string OSVersion
        {
            get
            {
                string version = Build.VERSION.SdkInt.ToString();
                string release = Build.VERSION.Release;
                string sdk = Build.VERSION.Sdk;

                // SdkInt prints as its enum name, followed by the release string in parentheses
                // and the numeric Sdk string; for example, release "9" and Sdk "28" give "<name>
                // (9) API 28".
                return string.Format("{0} ({1}) API {2}", version, release, sdk);
            }
        }

        public string Model => Build.Model;
        public string Serial => Build.Serial;
        public string Id => Build.Id;
        public string Board => Build.Board;
        public string Bootloader => Build.Bootloader;
        public string CpuAbi => Build.CpuAbi;
        public string CpuAbi2 => Build.CpuAbi2;
        public string Device => Build.Device;

        public DeviceInfoHelper(Context context)
        {
            _context = context;
        }

        public string ApplicationVersionName()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
        }

        public int ApplicationVersionCode()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionCode;
        }

        public string GetScreenDimensionsInPx()
        {
            int height = _context.Resources.DisplayMetrics.HeightPixels;
            int width = _context.Resources.DisplayMetrics.WidthPixels;

            // Width comes first, e.g. "1080 * 1920".
            return string.Format("{0} * {1}", width, height);
        }

        public string GetScreenDimensions()
        {
            int height = _context.Resources.DisplayMetrics.HeightPixels;
            int width = _context.Resources.DisplayMetrics.WidthPixels;

            double xDpi = _context.Resources.DisplayMetrics.Xdpi;
            double yDpi = _context.Resources.DisplayMetrics.Ydpi;

            // Pixels divided by dots per inch give physical inches, and the double divisor keeps
            // the division fractional; 1080 px at 400 xdpi gives 2.70.
            double widthInInches = width / xDpi;
            double heightInInches = height / yDpi;

            // The diagonal is found by Pythagoras: 2.70 and 4.80 inches give sqrt(7.29 + 23.04) =
            // 5.507, printed as "5.51".
            double diagonal = Math.Sqrt(Math.Pow(widthInInches, 2) + Math.Pow(heightInInches, 2));

            return string.Format("{0}inch  ({1}inch * {2}inch", diagonal.ToString("0.00"),
                widthInInches.ToString("0.00"), heightInInches.ToString("0.00"));

        }

        public string GetScreenLayout()
        {
            ScreenLayout screenLayout = _context.Resources.Configuration.ScreenLayout;
            // ScreenLayout packs several flag groups, so the size bits are masked out before they
            // are compared; any size value outside the four checked ones falls through to the
            // fallback string.
            ScreenLayout screenSize = screenLayout & ScreenLayout.SizeMask;
            if (screenSize == ScreenLayout.SizeSmall)
            {
                return "small";
            }
            else if (screenSize == ScreenLayout.SizeNormal)
            {
                return "normal";
            }
            else if (screenSize == ScreenLayout.SizeLarge)
            {
                return "large";
            }
            else if (screenSize == ScreenLayout.SizeXlarge)
            {
                return "xlarge";
            }

            return "unkown";
        }

        public string GetScreenDensity()
        {
            float factor = _context.Resources.DisplayMetrics.Density;
            // DensityDpi prints as its enum name, while Density is the scale factor relative to
            // the baseline density (for example 2.625).
            DisplayMetricsDensity densityName = _context.Resources.DisplayMetrics.DensityDpi;
            // The cast to int truncates, so 403.41 dpi shows as 403.
            int xDpi = (int)_context.Resources.DisplayMetrics.Xdpi;
            int yDpi = (int)_context.Resources.DisplayMetrics.Ydpi;

            return string.Format("{0}, factor={1}, (xdpi,ydpi) ({2}dpi,{3}dpi)", densityName, factor, xDpi, yDpi);
        }

        public string GetApplicationMemoryInfo()
        {
            ActivityManager.MemoryInfo memInfo = new ActivityManager.MemoryInfo();
            ActivityManager activityManager = (ActivityManager)_context.GetSystemService(Context.ActivityService);
            // GetMemoryInfo fills the passed object in place, which is why it is created first.
            activityManager.GetMemoryInfo(memInfo);

            // AvailMem is in bytes, and integer division truncates: 1,610,612,736 bytes become
            // 1536.
            long megAvailable = memInfo.AvailMem / MegaByteInBytes;

            return string.Format("{0}Mb", megAvailable);
        }

        public string GetCpuInformation()
        {
            try
            {
                if (!File.Exists(CpuInfoPath))
                {
                    // The throw lands in this method's own catch, so a missing file and a read
                    // failure both produce an empty string.
                    throw new Exception("File does not exist: /proc/cpuinfo");
                }

                return File.ReadAllText(CpuInfoPath);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string GetMemoryInformation()
        {
            try
            {
                // Works the same way as GetCpuInformation, but on the memory file.
                if (!File.Exists(MemInfoPath))
                {
                    throw new Exception("File does not exist: /proc/meminfo");
                }

                return File.ReadAllText(MemInfoPath);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string GetImei()
        {
            try
            {
                // Any exception raised here, such as a permission denial, returns an empty string
                // instead of propagating.
                TelephonyManager telephonyManager = (TelephonyManager)_context.GetSystemService(Context.TelephonyService);
                return telephonyManager.Imei;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string GetSimSerialNumber()
        {
            try
            {
                TelephonyManager telephonyManager = (TelephonyManager)_context.GetSystemService(Context.TelephonyService);
                return telephonyManager.SimSerialNumber;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public bool HasTelephonyFeature()
        {
            PackageManager pm = _context.PackageManager;
            // All three feature checks ask PackageManager for a system feature flag and need no
            // permission or service lookup.
            return pm.HasSystemFeature(PackageManager.FeatureTelephony);
        }

        public bool HasGsmFeature()
        {
            PackageManager pm = _context.PackageManager;
            return pm.HasSystemFeature(PackageManager.FeatureTelephonyGsm);
        }

        public bool HasCdmaFeature()
        {
            PackageManager pm = _context.PackageManager;
            return pm.HasSystemFeature(PackageManager.FeatureTelephonyCdma);
        }

        public IList<string> GetAvailableCameraIds()
        {
            CameraManager cameraManager = (CameraManager)_context.GetSystemService(Context.CameraService);
            // The returned string array is exposed through the IList interface.
            return cameraManager.GetCameraIdList();
        }

        public string GetCameraInfo()
        {
            CameraManager cameraManager = (CameraManager)_context.GetSystemService(Context.CameraService);
            string[] cameraIds = cameraManager.GetCameraIdList();

            StringBuilder sb = new StringBuilder();

            foreach (var id in cameraIds)
            {
                try
                {
                    // The header is appended before the calls that can fail, so a camera whose
                    // characteristics throw keeps its header with no detail lines, and the loop
                    // moves on to the next id.
                    sb.AppendLine(string.Format("Camera id={0} :", id));

                    CameraCharacteristics characteristics = cameraManager.GetCameraCharacteristics(id);
                    // The characteristic comes back as a boxed Java value; it is converted to int
                    // and cast to the enum so the level prints by name.
                    InfoSupportedHardwareLevel hardwareLevel =
                        (InfoSupportedHardwareLevel)(int)characteristics.Get(
                            CameraCharacteristics.InfoSupportedHardwareLevel);
                    sb.AppendLine(string.Format("\t Supported Hardware level: {0}", hardwareLevel));

                    int[] caps = characteristics.Get(CameraCharacteristics.RequestAvailableCapabilities).ToArray<int>();
                    foreach (var cap in caps)
                    {
                        // Each raw capability integer is cast to the enum so it prints by name.
                        sb.AppendLine(string.Format("\t Capability: {0}", (RequestAvailableCapabilities)cap));
                    }
                }
                catch (Exception)
                {
                }
            }
            return sb.ToString();
        }

        public string ToExtendedString()
        {
            StringBuilder sb = new StringBuilder();

            // Everything from ToStringCustom, and through it ToString, comes first, and the
            // extended sections follow.
            sb.Append(ToStringCustom());
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Serial), Serial));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Id), Id));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Board), Board));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Bootloader), Bootloader));

            // This can add several lines, one header per camera plus indented details.
            sb.AppendLine(GetCameraInfo());

            sb.AppendLine(string.Format("\t{0}: {1}", "Has Telephony feature", HasTelephonyFeature()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Has GSM feature", HasGsmFeature()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Has CDMA feature", HasCdmaFeature()));

            sb.AppendLine(string.Format("\t{0}: {1}", "Application memory", GetApplicationMemoryInfo()));

            // The /proc dumps begin on a new line because their content spans many lines.
            sb.AppendLine(string.Format("\t{0}: {1}{2}", "Cpu informations", Environment.NewLine,
                GetCpuInformation()));
            sb.AppendLine(string.Format("\t{0}: {1}{2}", "Memory informations", Environment.NewLine,
                GetMemoryInformation()));

            return sb.ToString();

        }

        public string ToStringCustom()
        {
            StringBuilder sb = new StringBuilder();

            // Starts with the Build-only lines from ToString.
            sb.Append(ToString());
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(ApplicationVersionName), ApplicationVersionName()));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(ApplicationVersionCode), ApplicationVersionCode()));
            // GetImei and GetSimSerialNumber return empty strings on failure, so these lines can
            // show blank values.
            sb.AppendLine(string.Format("\t{0}: {1}", "IMEI", GetImei()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Sim serial number", GetSimSerialNumber()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Android Device ID", GetAndoirdDeviceId()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Display dimension", GetScreenDimensions()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Display dimensions wpx* hpx", GetScreenDimensionsInPx()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Screen density", GetScreenDensity()));
            sb.AppendLine(string.Format("\t{0}: {1}", "Screen layout", GetScreenLayout()));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the fixed text "android_id", which appears under "Android Device ID".
        /// </summary>
        private string GetAndoirdDeviceId()
        {
            return "android_id";
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("\t{0}: {1}", nameof(ProductName), ProductName));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Brand), Brand));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Model), Model));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Manufacturer), Manufacturer));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Type), Type));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(OSVersion), OSVersion));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(CpuAbi), CpuAbi));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(CpuAbi2), CpuAbi2));
            sb.AppendLine(string.Format("\t{0}: {1}", nameof(Device), Device));

            return sb.ToString();

        }

        /// <summary>
        /// 1024 * 1024 = 1,048,576 bytes, used as the divisor in GetApplicationMemoryInfo.
        /// </summary>
        private static long MegaByteInBytes = 1024 * 1024;
    }
}
