/*
 * Adapts the framework's IBitmapUtility to the export interface. Size calculation is passed
 * straight through, while CreateJpgExportData throws NotSupportedException for every input.
 */
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    public class ExportBitmapUtility : IExportBitmapUtility
    {
        private readonly IBitmapUtility _bitmapUtility;

        public ExportBitmapUtility(IBitmapUtility bitmapUtility)
        {
            _bitmapUtility = bitmapUtility;
        }

        public void CalculateBitmapSize(byte[] data, out int width, out int height)
        {
            _bitmapUtility.CalculateBitmapSize(data, out width, out height);
        }

        public byte[] CreateJpgExportData(byte[] data, AppName appName, string dateTime, out int outWidth, out int outHeight)
        {
            throw new System.NotSupportedException();
        }
    }
}
