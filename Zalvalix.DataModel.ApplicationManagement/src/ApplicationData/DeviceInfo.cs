using System;
using Zalvalix.DataModel.Export;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class DeviceInfo
    {
        /// <summary>
        /// The two ids accepted by IsArgosDevice; matching either one makes the check true.
        /// </summary>
        public const string ArgosDeviceIdOld = "MSM8996";
        public const string ArgosDeviceId = "BLK3D";

        private readonly AppName _appName;
        private readonly string _deviceId;
        private readonly string _deviceModel;

        private string _serialNumber;
        private string _boardNumber;

        private readonly string _applicationVersionName;
        private readonly int _applicationVersionCode;
        private Version _distoCoreVersion;
        private Version _imagingVersion;
        private string _bspVersion;
        private readonly string _androidVersion;
        private Version _coProcessorVersion;
        /// <summary>
        /// Left at the int default of 0 until set, unlike the Version fields, which start at
        /// 0.0.0.0.
        /// </summary>
        private int _belnodexTelrenexVersion;
        private OsType _osType;

        /// <summary>
        /// osType defaults to Android when not given; the other arguments fill the read-only
        /// fields.
        /// </summary>
        public DeviceInfo(string deviceId, string deviceModel, string applicationVersionName, int applicationVersionCode,
            string androidVersion, AppName appName, OsType osType = OsType.Android)
        {
            _appName = appName;
            _deviceId = deviceId;
            _deviceModel = deviceModel;
            // Strings start empty rather than null, so readers can use them before the real values
            // arrive.
            _serialNumber = string.Empty;
            _boardNumber = string.Empty;
            _applicationVersionName = applicationVersionName;
            _applicationVersionCode = applicationVersionCode;
            _distoCoreVersion = new Version(0, 0, 0, 0);
            _imagingVersion = new Version(0, 0, 0, 0);
            _bspVersion = string.Empty;
            _androidVersion = androidVersion;
            _coProcessorVersion = new Version(0, 0, 0, 0);
            _osType = osType;
        }

        public OsType OSType
        {
            get { return _osType; }
        }

        public string DeviceId
        {
            get { return _deviceId; }
        }

        public string DeviceModel
        {
            get { return _deviceModel; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public string BoardNumber
        {
            get { return _boardNumber; }
            set { _boardNumber = value; }
        }

        public bool IsArgosDevice
        {
            // The id is upper-cased before comparing, so "blk3d" becomes "BLK3D" and matches. A
            // null id throws NullReferenceException here.
            get { return _deviceId.ToUpper() == ArgosDeviceIdOld || _deviceId.ToUpper() == ArgosDeviceId; }
        }

        public string ApplicationVersionName
        {
            get { return _applicationVersionName; }
        }

        public int ApplicationVersionCode
        {
            get { return _applicationVersionCode; }
        }

        public Version DistoCoreVersion
        {
            get { return _distoCoreVersion; }
            set { _distoCoreVersion = value; }
        }

        public Version ImagingVersion
        {
            get { return _imagingVersion; }
            set { _imagingVersion = value; }
        }

        public string AndroidVersion
        {
            get { return _androidVersion; }
        }

        public string BspVersion
        {
            get { return _bspVersion; }
            set { _bspVersion = value; }
        }

        public Version CoProcessorVersion
        {
            get { return _coProcessorVersion; }
            set { _coProcessorVersion = value; }
        }

        public int BelnodexTelrenexVersion
        {
            get { return _belnodexTelrenexVersion; }
            set { _belnodexTelrenexVersion = value; }
        }

        public AppName AppName
        {
            get { return _appName; }
        }
    }
}
