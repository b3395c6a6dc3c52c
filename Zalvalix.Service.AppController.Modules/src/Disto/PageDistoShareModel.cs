/*
 * Share page for disto results. It lists the service's measurements, deletes items by position and
 * exports them to PDF through the export manager. While the page is active, the export manager's
 * info-dialog and user-info events are forwarded. Activation with SettingsUserModalArgs stores the
 * action to run afterwards; any other activation deselects every measurement.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.Disto;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.Service.AppController.Modules.Disto
{
    public class PageDistoShareModel : PageModel
    {
        #region attributes
        
        public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

        private readonly DistoService       _service;
        private readonly IExportManager     _exportManager;
        #endregion

        #region constructor

        public PageDistoShareModel(DistoService service, IExportManager exportManager)
        {
            _service = service;
            _exportManager = exportManager;
        }
        #endregion

        #region properties

        public Action StartupAction { get; set; }

        /// <summary>
        /// Unlike PageDistoModel, no active builder container is appended here.
        /// </summary>
        public IList<DistoItemContainer> MeasurementList
        {
            get { return _service.Measurements; }
        }

        #endregion

        #region methods

        public void RemoveItemAtPosition(int position)
        {
            _service.DeleteItemContainerAtPosition(position);
        }

        public void ExportToPdfAction()
        {
            // The export content comes from the service's own export items, not from
            // MeasurementList.
            _exportManager.ExportToPdf(_service.GetExportItems());
        }

        #region base implemented

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // Handlers are attached on every activation and removed in OnDeactivate, so the two
            // must stay paired.
            SetupBinding();

            var distoShareArgs = args as SettingsUserModalArgs;
            if (distoShareArgs != null)
            {
                // StartupAction is not reset in the else branch, so a value from an earlier modal
                // activation stays set.
                StartupAction = distoShareArgs.ActionAfterReturn;
            }
            else
            {
                _service.DeselectAll();
            }
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            ReleaseBinding();
            base.OnDeactivate(newModule, newPage);
        }
        #endregion

        private void SetupBinding()
        {
            _exportManager.DisplayExportInfo    += OnDisplayExportInfo;
            _exportManager.UserInfoOccured      += OnUserInfoOccured;
        }

        private void ReleaseBinding()
        {
            _exportManager.DisplayExportInfo    -= OnDisplayExportInfo;
            _exportManager.UserInfoOccured      -= OnUserInfoOccured;
        }

        private void OnUserInfoOccured(object sender, UserInfoEventArgs e)
        {
            NotifyUserInfo(e);
        }

        private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e)
        {
            // Forwarded with the export manager as sender, not this page.
            DisplayExportInfoDialog?.Invoke(sender, e);
        }
        #endregion
    }
}
