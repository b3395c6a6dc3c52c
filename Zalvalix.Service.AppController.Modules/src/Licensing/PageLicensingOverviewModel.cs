/*
 * Licensing overview page. While active it relays licensing-service changes to its own
 * LicensingChanged event. It exposes the license expiry and the storage paths a file picker needs,
 * and starts activation from a key file or from the web. Failures are reported through
 * ShowInfoDialog with an error code and an activation type. OnActivate subscribes and OnDeactivate
 * unsubscribes, so the two must alternate; otherwise the handler is attached twice and fires
 * twice.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.ApplicationManagement.Licensing;

namespace Zalvalix.Service.AppController.Modules.Licensing
{
    public class PageLicensingOverviewModel : PageModel
    {
        #region Fields
        private readonly ISystemIo _systemIo;
        private readonly ILicensingService _licensingService;
        #endregion Fields

        public event EventHandler LicensingChanged;

        #region Constructor

        public PageLicensingOverviewModel(ISystemIo systemIo, ILicensingService licensingService)
        {
            _systemIo = systemIo;
            _licensingService = licensingService;
        }

        #endregion Constructor

        #region PageLifecycle
        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            SetupBinding();
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            // Unsubscribes before the base deactivation runs.
            ReleaseBinding();

            base.OnDeactivate(newModule, newPage);
        }

        #endregion PageLifecycle

        #region Event Methods

        private void SetupBinding()
        {
            _licensingService.LicensingChanged += OnLicensingChanged;
        }

        private void ReleaseBinding()
        {
            _licensingService.LicensingChanged -= OnLicensingChanged;
        }

        private void OnLicensingChanged(object sender, EventArgs e)
        {
            NotifyLicensingChanged();
        }

        private void NotifyLicensingChanged()
        {
            LicensingChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Properties

        public DateTime ExpiryDate
        {
            get
            {
                var history = _licensingService.GetLicenseHistory();
                // No history or no entries gives DateTime.MinValue.
                if (history == null || history.NumberOfEntries <= 0)
                {
                    return DateTime.MinValue;
                }

                // End is read as seconds since the Unix epoch; for example, End = 86400 yields
                // midnight one day after the epoch. The result has unspecified kind, not UTC.
                var time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                time = time.AddSeconds(history.End);
                return time;
            }
        }

        public string CurrentPath => Path.Combine(_systemIo.ExternalStoragePath, "Download");

        /// <summary>
        /// A new dictionary is built on every read.
        /// </summary>
        public IDictionary<string, string> Favorites =>
            new Dictionary<string, string>() {
                {"ExtStorage", _systemIo.ExternalStoragePath},
                {"AppStorage", _systemIo.AppStoragePath}
                };

        public IList<string> Extensions => new List<string>() { ".key" };
        public string AppStoragePath => _systemIo.AppStoragePath;
        #endregion paths

        #region Logic

        public void ActivateLicenseFromFile(string selectedFile)
        {
            try
            {
                _licensingService.ActivateLicenseFromFile(selectedFile);
            }
            catch (DistoCoreException ex)
            {
                // The status is matched to a license error code by its text. A match is reported
                // as a local key-file failure; anything else is reported with unknown code and
                // unknown type.
                if (Enum.TryParse(ex.DistoStatus.ToString(), out ELicenseErrorCode errorCode))
                {
                    NotifyShowInfoDialog(errorCode, ELicenseActivationType.LocalLicenceFile);
                }
                else
                {
                    NotifyShowInfoDialog(ELicenseErrorCode.Unknown, ELicenseActivationType.Unknown);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is only logged, and no dialog is shown.
                Logger.Error(ex.Message);
            }
        }

        public void ActivateLicenseFromWeb()
        {
            // Exceptions from the web activation are not caught here. Only a returned code other
            // than Ok opens the dialog.
            var result = _licensingService.ActivateLicenseFromWeb();
            if (result != ELicenseErrorCode.Ok)
            {
                NotifyShowInfoDialog(result, ELicenseActivationType.OnlineLicenceFile);
            }
        }

        public event EventHandler<LicenseEventArgs> ShowInfoDialog;

        private void NotifyShowInfoDialog(ELicenseErrorCode errorCode, ELicenseActivationType type)
        {
            ShowInfoDialog?.Invoke(this, new LicenseEventArgs(errorCode, type));
        }
        #endregion Logic
    }
}
