/*
 * Describes one camera capture: its timestamp, image size, camera parameters and a one-element
 * array of plane buffers. The timestamp constructor leaves width and height at zero until
 * SetDimensions is called. The size constructor leaves the timestamp at zero and Parameters null,
 * since Parameters has no setter. In both cases Planes[0] starts null and is filled through the
 * returned array.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class CaptureDataset
    {
        private int _width;
        private int _height;
        private readonly CapturePlaneData[] _planes;
        private long _timestampMs;

        public CaptureDataset(long timestamp, long exposureTime, long sensitivity)
        {
            _timestampMs = timestamp;
            _planes = new CapturePlaneData[1];
            Parameters = new CameraParameters { ExposureTime = exposureTime, IsoValue = sensitivity };
        }

        public CaptureDataset(int width, int height)
        {
            _width = width;
            _height = height;
            _planes = new CapturePlaneData[1];
        }

        public void SetTimestamp(long timestampMs)
        {
            _timestampMs = timestampMs;
        }

        public void SetDimensions(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public long TimestampMs { get { return _timestampMs; } }

        public int Width { get { return _width; } }

        public int Height { get { return _height; } }

        public CapturePlaneData[] Planes { get { return _planes; } }

        public CameraParameters Parameters { get; }
    }
}
