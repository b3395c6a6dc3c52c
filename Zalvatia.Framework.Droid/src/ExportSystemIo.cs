/*
 * Exposes the app storage path of the given SystemIo as the temporary path for export code.
 */
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Droid.Wrappers;

namespace Zalvatia.Framework.Droid
{
    public class ExportSystemIo : IExportSystemIo
    {
        private readonly SystemIo _systemIo;

        public ExportSystemIo(SystemIo systemIo)
        {
            _systemIo = systemIo;
        }

        public string TempPath => _systemIo.AppStoragePath;
    }
}
