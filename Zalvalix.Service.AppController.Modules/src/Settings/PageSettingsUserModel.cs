/*
 * Page model for user and company profile settings. Each getter and setter reads or writes one
 * named key in the settings service. A company logo can come from a file path or from a stream;
 * both end in one private overload that scales the image, stores it as Base64 together with its
 * file name, and raises CompanyLogoChanged. OnActivate records whether the page was opened modally
 * and whether the sender was the sketch module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsUserModel : PageModel
    {
        public event EventHandler CompanyLogoChanged;

        private readonly ISettingsService _settingsService;
        private readonly IBitmapUtility _bitmapUtility;
        private readonly ISystemIo _systemIo;
        private SettingsUserModalArgs _modalArgs;

        public PageSettingsUserModel(ISettingsService settingsService, IBitmapUtility bitmapUtility, ISystemIo systemIo)
        {
            _settingsService = settingsService;
            _bitmapUtility = bitmapUtility;
            _systemIo = systemIo;
        }

        /// <summary>
        /// The page counts as modal only when OnActivate received SettingsUserModalArgs.
        /// </summary>
        public bool IsModal => _modalArgs != null;

        public SettingsUserModalArgs ModalArgs => _modalArgs;

        private const int LogoWidth = 256;
        private const int LogoHeight = 256;

        public string CurrentPath => _systemIo.ExternalStoragePath;

        /// <summary>
        /// Builds a new dictionary on every read, so later changes to the storage paths show up.
        /// </summary>
        public IDictionary<string, string> Favorites
        {
            get
            {
                IDictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("ExtStorage", _systemIo.ExternalStoragePath);
                dictionary.Add("AppStorage", _systemIo.AppStoragePath);
                return dictionary;
            }
        }

        /// <summary>
        /// Returns a new list on every read, so callers may change it freely.
        /// </summary>
        public IList<string> Extensions => new List<string>()
        {
            ".jpg",
            ".png",
            ".bmp",
        };

        public bool ReturnOnGlView { get; private set; }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // Any other kind of args leaves _modalArgs null.
            _modalArgs = args as SettingsUserModalArgs;
            // When the page is not modal, the expression is null and `is` gives false, so
            // ReturnOnGlView is false.
            ReturnOnGlView = (_modalArgs?.Sender.Module) is ModuleJarvisSketchModel;
        }

        public void SetUserName(string userName)
        {
            _settingsService.SetSettingValue("user.user_name", userName);
        }

        public string GetUserName()
        {
            return _settingsService.GetSettingValue("user.user_name");
        }

        public void SetUserEmail(string userEmail)
        {
            _settingsService.SetSettingValue("user.user_email", userEmail);
        }

        public string GetUserEmail()
        {
            return _settingsService.GetSettingValue("user.user_email");
        }

        public void SetUserPosition(string userPosition)
        {
            _settingsService.SetSettingValue("user.user_position", userPosition);
        }

        public string GetUserPosition()
        {
            return _settingsService.GetSettingValue("user.user_position");
        }

        public void SetCompanyName(string companyName)
        {
            _settingsService.SetSettingValue("user.company_name", companyName);
        }

        public string GetCompanyName()
        {
            return _settingsService.GetSettingValue("user.company_name");
        }

        public void SetCompanyAddress(string companyAddress)
        {
            _settingsService.SetSettingValue("user.company_address", companyAddress);
        }

        public string GetCompanyAddress()
        {
            return _settingsService.GetSettingValue("user.company_address");
        }

        public void SetCompanyLogo(string file)
        {
            // Reads the whole file into one array sized from the stream length before handing it
            // to the byte overload.
            using (var stream = _systemIo.OpenFile(file))
            {
                var fileName = _systemIo.GetName(file);
                var streamLength = stream.Length;
                var bytes = new byte[streamLength];
                stream.Read(bytes, 0, (Int32) streamLength);
                SetCompanyLogo(bytes, fileName);
            }
        }

        /// <summary>
        /// The caller keeps ownership of fileStream; it is read to the end in 4096-byte chunks but
        /// not disposed here.
        /// </summary>
        public void SetCompanyLogo(Stream fileStream, String fileName)
        {
            byte[] buffer = new Byte[4096];
            using (var memoryStream = new MemoryStream())
            {
                int count;
                while ((count = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, count);
                }

                SetCompanyLogo(memoryStream.ToArray(), fileName);
            }
        }

        private void SetCompanyLogo(byte[] buffer, string fileName)
        {
            // The logo is scaled to 256 by 256 before it is stored, so the settings never hold the
            // original image data.
            var scaledBytes = _bitmapUtility.ScaleBitmapData(buffer, LogoWidth, LogoHeight);
            var base64 = Convert.ToBase64String(scaledBytes);
            // The logo data and its file name are always written together, so
            // GetCompanyLogoFileName matches the stored image.
            _settingsService.SetSettingValue("user.company_logo", base64);
            _settingsService.SetSettingValue("user.company_logo_file_name", fileName);
            NotifyCompanyLogoChanged();
        }

        public void ResetCompanyLogo()
        {
            // Empty strings mean "no logo"; GetCompanyLogo turns this into null rather than trying
            // to decode it.
            _settingsService.SetSettingValue("user.company_logo", String.Empty);
            _settingsService.SetSettingValue("user.company_logo_file_name", String.Empty);
            NotifyCompanyLogoChanged();
        }

        /// <summary>
        /// Returns the decoded bytes of the scaled image, or null when no logo is stored.
        /// </summary>
        public byte[] GetCompanyLogo()
        {
            var value = _settingsService.GetSettingValue("user.company_logo");

            //"" cannot be converted to base64
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            return Convert.FromBase64String(value);
        }

        public string GetCompanyLogoFileName()
        {
            return _settingsService.GetSettingValue("user.company_logo_file_name");
        }

        private void NotifyCompanyLogoChanged()
        {
            CompanyLogoChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
