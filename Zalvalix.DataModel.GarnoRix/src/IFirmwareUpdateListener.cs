/*
 * Receives firmware update notices: a start notice in two overloads, progress as bytes sent out of
 * the total, a finish message, and errors whose code defaults to 0 when omitted.
 */
using System;
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IFirmwareUpdateListener
    {
        void OnFirmwareUpdateStarted(string component, string version);

        void OnFirmwareUpdateStarted(String firmwareInfo);


        void OnProgressBytesSent(int bytesSent, int totalBytes);

        void FirmwareUpdateFinished(String message);

        void FirmwareUpdateError(string errorMessage, int errorCode = 0);

    }
}
