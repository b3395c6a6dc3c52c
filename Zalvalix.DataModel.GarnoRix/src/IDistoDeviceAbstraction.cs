/*
 * Entry point for discovering devices and listing connected ones; each found device is reported to
 * the IDistoDeviceListener passed to FindAvailableDevices.
 */
using System.Collections.Generic;

namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDistoDeviceAbstraction
    {

        IList<IDevice> ConnectedDevices();
        void FindAvailableDevices(IDistoDeviceListener deviceListener);
        void StopFindingDevices();
        void SetErrorListener(IDistoErrorListener errorListener);
        void RegisterReceivers();
        void UnregisterReceivers();
    }
}
