/*
 * Sends export requests for each format to the page model after a shared check. Every public
 * method goes through CheckAndNotifyUser, which removes gestures, updates the sketch from the
 * current controller, and stops with a localized message if the sketch is empty; otherwise it
 * sends the given Firebase event. JPG and basic PDF export at once. Pro PDF and every CAD format
 * instead pass the check and the export to the purchase validator as an action keyed by
 * JpgPdfExport or CadExport.
 */
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.Export;

namespace Zalvalix.Service.AppController.Modules.Export
{
    public class JarvisExportHelper
    {
        private readonly IExportPageModel _pageModel;
        private readonly IExportPageViewModel _pageViewModel;
        private readonly IPurchaseValidator _purchaseValidator;

        public JarvisExportHelper(IExportPageModel pageModel, IExportPageViewModel pageViewModel, IPurchaseValidator purchaseValidator)
        {
            _pageModel = pageModel;
            _pageViewModel = pageViewModel;
            _purchaseValidator = purchaseValidator;
        }

        public void ExportToJpg(string firebaseId)
        {
            if (CheckAndNotifyUser(firebaseId)) return;
            _pageModel.Export(ExportType.Jpg);
        }

        public void BasicExportToPdf(string firebaseId)
        {
            if (CheckAndNotifyUser(firebaseId)) return;
            _pageModel.Export(ExportType.PdfBasic);
        }

        public void ProExportToPdf(string firebaseId)
        {
            // The check sits inside the action, so nothing happens until the validator invokes it.
            _purchaseValidator.AddFunctionalityItemAction(FunctionalityEnum.JpgPdfExport, () =>
            {
                if (CheckAndNotifyUser(firebaseId)) return;
                _pageModel.Export(ExportType.Pdf);
            });
        }

        public void ExportTo2ddxf(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dxf2D);
        }
        /// <summary>
        /// Maps to Dxf2DRoomHeight; the Dxf3D type is used by ExportTo3DDdxf.
        /// </summary>
        public void ExportTo3ddxf(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dxf2DRoomHeight);
        }
        public void ExportTo3DDdxf(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dxf3D);
        }
        public void ExportTo2ddwg(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dwg2D);
        }
        /// <summary>
        /// Maps to Dwg2DRoomHeight, while ExportTo3DDdwg uses Dwg3D.
        /// </summary>
        public void ExportTo3Dddwg(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dwg2DRoomHeight);
        }
        public void ExportTo3DDdwg(string firebaseId)
        {
            CadExportWrapper(firebaseId, ExportType.Dwg3D);
        }

        private void CadExportWrapper(string firebaseId, ExportType exportType)
        {
            _purchaseValidator.AddFunctionalityItemAction(FunctionalityEnum.CadExport, () =>
            {
                if (CheckAndNotifyUser(firebaseId)) return;
                _pageModel.Export(exportType);
            });
        }

        /// <summary>
        /// Returns true when the caller must stop. The sketch is updated before the emptiness test
        /// so the test sees the controller's latest state. The Firebase event is sent only for a
        /// non-empty sketch.
        /// </summary>
        private bool CheckAndNotifyUser(string firebaseId)
        {
            _pageViewModel.RemoveGestures();
            _pageModel.UpdateSketchWithCurrentController();

            if (_pageModel.IsSketchEmpty)
            {
                _pageModel.NotifyLocalizedUserInfo("sketch.preview.nothing_to_export");
                return true;
            }

            _pageViewModel.SendFirebaseEventWithLocationInApp(firebaseId);
            return false;
        }
    }
}
