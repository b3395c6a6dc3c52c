/*
 * Installed through IDevice.SetP2PConnectionStateListener; reports the P2P link and, separately,
 * the P2P Distocom link.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IP2PConnectionStateListener
    {
        void OnP2PConnectionStateChanged(bool isConnected);

        void OnP2PDistocomConnectionChanged(bool isDistocomConnected);
    }
}
