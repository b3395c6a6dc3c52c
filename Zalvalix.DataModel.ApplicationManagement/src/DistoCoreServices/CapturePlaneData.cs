/*
 * Byte buffer for one image plane, with its row and pixel strides. The buffer size is fixed at
 * construction and the strides stay zero until SetStrides. Data returns the live array, so writing
 * through it fills the plane.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class CapturePlaneData
    {
        private readonly byte[] _data;
        private int _rowStride;
        private int _pixelStride;

        public CapturePlaneData(int bufferSize)
        {
            _data = new byte[bufferSize];
        }

        public void SetStrides(int rowStride, int pixelStride)
        {
            _rowStride = rowStride;
            _pixelStride = pixelStride;
        }

        public int RowStride { get { return _rowStride; } }

        public int PixelStride { get { return _pixelStride; } }

        public byte[] Data { get { return _data; } }
    }
}
