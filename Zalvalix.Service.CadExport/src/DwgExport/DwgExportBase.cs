using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport
{
    /// <summary>
    /// Base class for all Dwg-Export types
    /// </summary>
    internal class DwgExportBase
    {
        private readonly IBasicNumberLocalization _localization;
        protected ITeighaCore TeighaCore;

        public DwgExportBase(ITeighaCore teighaCore, IBasicNumberLocalization localization)
        {
            TeighaCore = teighaCore;
            _localization = localization;
        }

        /// <summary>
        /// Initialize the export-process
        /// </summary>
        protected void Initialize()
        {
            // The returned version is ignored.
            TeighaCore.GetVersion();
            // The drawing's unit comes from the localization's selected length unit, so localized
            // distances and the drawing agree.
            TeighaCore.NewDrawing(_localization.SelectedLengthUnit);
        }

        /// <summary>
        /// Saves the drawing to the path as dwg
        /// </summary>
        /// <param name="path"></param>
        protected void SaveDwg(string path)
        {
            // Save comes before close; closing first would leave nothing to write.
            TeighaCore.SaveDwg(path);
            TeighaCore.CloseDrawing();
        }

        /// <summary>
        /// Saves the drawing to the path as dxf
        /// </summary>
        /// <param name="path"></param>
        protected void SaveDxf(string path)
        {
            TeighaCore.SaveDxf(path);
            TeighaCore.CloseDrawing();
        }
    }
}
