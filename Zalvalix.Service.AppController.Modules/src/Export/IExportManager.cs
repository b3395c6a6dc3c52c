/*
 * Declares the export entry points: a list of export items, one DistoFile with or without the user
 * check, a Measure3D file, a list of measurement containers to PDF, and a parameterless
 * ExportFile. User info, progress and the pre-export dialogs all come back through the three
 * events.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;

namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// Exports files and measurement lists and reports progress, dialogs and user info.
    /// </summary>
    public interface IExportManager
    {
        event EventHandler<UserInfoEventArgs> UserInfoOccured;

        event EventHandler<ExportProgressArgs> ExportProgress;

        event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfo;

        void Export(List<IExportItem> items, ExportType type);

        void Export(DistoFile file, ExportType type);

        /// <summary>
        /// The two-argument overload has no shouldEvalutateUser flag, so the choice is left to the
        /// implementation.
        /// </summary>
        void Export(DistoFile file, ExportType type, bool shouldEvalutateUser);

        void ExportMeasure3D(DistoFile file, ExportType type);

        void ExportToPdf(List<DistoItemContainer> exportItems);

        void ExportFile();
    }
}
