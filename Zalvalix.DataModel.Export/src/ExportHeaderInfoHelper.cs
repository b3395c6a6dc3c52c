/*
 * Builds export header data from the export settings, a bitmap helper for the company logo, and
 * either a bare file name or file metadata plus a project file. Every public method takes the user
 * details from the settings through GetUserDetail, which decodes the Base64 logo and keeps its
 * bytes only when the bitmap helper reports a positive size. File details come from the metadata
 * keys, with project fields copied from the project file. The location overload then lays the
 * given location over them. When metadata is null, the file details are null.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.Export
{
  public class ExportHeaderInfoHelper
  {
    /// <summary>
    /// Needs no metadata: the creation time is taken at the moment of the call, and the client
    /// contact comes from the context user name instead of from a project file.
    /// </summary>
    public static ExportHeaderInfo GetZalvalixExportHeaderInfo(IExportSettings settings, IExportBitmapUtility bitmapUtility,
      string fileName)
    {
      return new ExportHeaderInfo
      {
        UserData = GetUserDetail(settings, bitmapUtility),
        FileData = new FileDetail
        {
          CreatedOn = DateTime.Now,
          ClientContactName = settings.ContextUserName,
          FileName = fileName
        }
      };
    }

    public static ExportHeaderInfo GetExportHeaderInfo(IExportSettings settings, DistoFile projectFile, IExportBitmapUtility bitmapUtility, MetaDataCollection metaData, List<string> tags)
    {
      return new ExportHeaderInfo
      {
        UserData = GetUserDetail(settings, bitmapUtility),
        FileData = GetProjectData(projectFile, metaData, tags),
      };
    }

    public static ExportHeaderInfo GetExportHeaderInfo(IExportSettings settings, DistoFile projectFile, IExportBitmapUtility bitmapUtility, MetaDataCollection metaData, List<string> tags, LocationData locationData)
    {
      return new ExportHeaderInfo
      {
        UserData = GetUserDetail(settings, bitmapUtility),
        FileData = GetProjectData(projectFile, metaData, tags, locationData)
      };
    }

    private static FileDetail GetProjectData(DistoFile projectFile, MetaDataCollection metaData, List<string> tags, LocationData locationData)
    {
      FileDetail result = GetProjectData(projectFile, metaData, tags);

      // Only overrides the location when data is present, so a location stored in the metadata
      // stays otherwise. A null metaData makes result null here, so the assignment below is
      // skipped then.
      if (result != null && !locationData.IsEmpty)
      {
        result.Location = new GeoLocation
        {
          Longitude = locationData.Longitude,
          Latitude = locationData.Latitude
        };
      }
      return result;
    }

    /// <summary>
    /// Returns null when fileData is null, so a header's FileData may be null. A missing key gives
    /// an empty name, an unreadable time stamp gives DateTime.MinValue, and an invalid location
    /// gives null.
    /// </summary>
    private static FileDetail GetProjectData(DistoFile projectFile, MetaDataCollection fileData, List<string> tags)
    {
      if (fileData != null)
      {

        var result = new FileDetail
        {
          Name = TryGetValue(fileData, MetaDataCollection.NameKey),
          Tags = tags,
          Location = TryGetLocation(TryGetValue(fileData, MetaDataCollection.LocationKey)),
          CreatedOn = GetDateTime(TryGetValue(fileData, MetaDataCollection.TimeStampKey)),
        };

        // Project fields are set only when the file's content is a project; for any other content
        // they stay null.
        if (projectFile != null && projectFile.Content == DistoFileContents.Project)
        {
          result.ProjectName = projectFile.Name;
          result.ClientCompanyName = projectFile.ClientCompanyName;
          result.ClientContactName = projectFile.ClientCompanyContact;
          result.ProjectDescription = projectFile.ProjectDescription;
          result.ProjectLocationAddress = projectFile.LocationAdress;
        }

        return result;
      }

      return null;
    }

    /// <summary>
    /// The empty string from a missing key is also passed to FromJson; only a non-null result that
    /// reports itself valid becomes a GeoLocation.
    /// </summary>
    private static GeoLocation TryGetLocation(string data)
    {
      var location = LocationData.FromJson(data);
      if (location != null && location.IsValid)
      {
        return new GeoLocation
        {
          Latitude = location.Latitude,
          Longitude = location.Longitude,
        };
      }
      return null;
    }

    private static DateTime GetDateTime(string dateTimeString)
    {
      // TryParse with no format provider reads the text using the current culture's date formats.
      if (DateTime.TryParse(dateTimeString, out var date))
      {
        return date;
      }
      // DateTime.MinValue stands for a missing or unreadable time stamp.
      return DateTime.MinValue;
    }

    private static UserDetail GetUserDetail(IExportSettings settings, IExportBitmapUtility bitmapUtility)
    {
      var logo = GetLogo(settings.UserCompanyLogo, bitmapUtility);
      return new UserDetail
      {
        UserName = settings.UserName,
        UserEmail = settings.UserEmail,
        UserCompanyName = settings.UserCompanyName,
        UserCompanyAddress = settings.UserCompanyAddress,
        UserPosition = settings.UserPosition,
        CompanyLogo = logo
      };
    }

    private static JpgImage GetLogo(string imageAsBase64, IExportBitmapUtility bitmapUtility)
    {
      // The logo keeps the Empty values unless the bitmap helper reports both width and height
      // above zero.
      var logo = JpgImage.Empty;
      // FromBase64String throws on null or non-Base64 text, so the logo setting must hold Base64
      // image data.
      var bytes =Convert.FromBase64String(imageAsBase64);
      bitmapUtility.CalculateBitmapSize(bytes, out var width, out var height);
      if (width > 0 && height > 0)
      {
        logo.Data = bytes;
        logo.Width = width;
        logo.Height = height;
      }
      return logo;
    }
    /// <summary>
    /// A missing key gives an empty string instead of null.
    /// </summary>
    private static string TryGetValue(MetaDataCollection metadata, string key)
    {
      if (metadata.TryGetValue(key, out var temp))
      {
        return temp;
      }
      return string.Empty;
    }
  }
}
