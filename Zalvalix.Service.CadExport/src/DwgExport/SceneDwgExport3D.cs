using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.DwgFactory;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport
{
    /// <summary>
    /// Handles the scene 3D export
    /// </summary>
    internal class SceneDwgExport3D : DwgExportBase
    {
        private readonly SceneDwg3DFactory _exportFactory;

        internal SceneDwgExport3D(ITeighaCore teighaCore, Scene scene, IBasicNumberLocalization numberLocalization) : base(teighaCore, numberLocalization)
        {
            // Draws from the scene given here; the export calls only pick the frame and viewpoint.
            _exportFactory = new SceneDwg3DFactory(TeighaCore, scene, numberLocalization);
        }

        /// <summary>
        /// Exports the scene as 3D-dxf
        /// </summary>
        /// <param name="path"></param>
        /// <param name="frameIndex"></param>
        /// <param name="viewPoint"></param>
        internal void ExportSceneTo3DDxf(string path, int frameIndex, StereoViewPoint viewPoint)
        {
            Initialize();
            // Runs between Initialize and save so the model lands in the newly opened drawing.
            _exportFactory.Draw3DModel(frameIndex, viewPoint);
            SaveDxf(path);
        }

        /// <summary>
        /// Exports the scene as 3D-dwg
        /// </summary>
        /// <param name="path"></param>
        /// <param name="frameIndex"></param>
        /// <param name="viewPoint"></param>
        internal void ExportSceneTo3DDwg(string path, int frameIndex, StereoViewPoint viewPoint)
        {
            Initialize();
            _exportFactory.Draw3DModel(frameIndex, viewPoint);
            SaveDwg(path);
        }
    }
}
