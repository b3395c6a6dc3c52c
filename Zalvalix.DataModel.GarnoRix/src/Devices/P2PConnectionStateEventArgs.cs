/*
 * Carries the P2P connection flag to OnP2PConnectionStateChangedEvent subscribers; IsConnected
 * stays publicly settable after construction.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class P2PConnectionStateEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }

        public P2PConnectionStateEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
