/*
 * Event payload for an undo that holds, in a read-only field, the DocumentInfo given at
 * construction; the info object itself can still be changed.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class UndoEventArgs : EventArgs
    {
        private readonly DocumentInfo _info;

        public UndoEventArgs(DocumentInfo info)
        {
            _info = info;
        }

        public DocumentInfo Info
        {
            get { return _info; }
        }
    }
}
