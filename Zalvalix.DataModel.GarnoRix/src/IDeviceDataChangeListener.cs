namespace Zalvalix.DataModel.GarnoRix
{
    /// <summary>
    /// Notified when device details such as the model were updated.
    /// </summary>
    public interface IDeviceDataChangeListener
    {

        /// <summary>
        /// Called when new device data was added.
        /// </summary>
        void OnDeviceDataChanged(IDevice device);

    }
}
