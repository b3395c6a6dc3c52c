/*
 * Measures encoded images and builds JPG export data from image bytes, an app name and time text.
 */
namespace Zalvalix.DataModel.Export
{
  public interface IExportBitmapUtility
  {
    void CalculateBitmapSize(byte[] data, out int width, out int height);

    byte[] CreateJpgExportData(byte[] data, AppName appName, string dateTime, out int outWidth, out int outHeight);
  }
}
