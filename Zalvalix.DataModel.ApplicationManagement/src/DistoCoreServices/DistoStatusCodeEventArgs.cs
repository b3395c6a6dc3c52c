/*
 * Event arguments that carry one integer status code, set by the constructor and still settable
 * afterwards.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class DistoStatusCodeEventArgs : EventArgs
    {
        public DistoStatusCodeEventArgs(int statusCode)
        {
            StatusCode = statusCode;
        }
        public int StatusCode { get; set; }
    }
}
