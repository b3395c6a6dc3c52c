/*
 * Maps sound events to audio file names through StringValue attributes; the four button members
 * carry no attribute, so no file name is attached to them.
 */
namespace Zalvalix.DataModel.ApplicationManagement.StringEnum
{
    public enum SoundsType
    {
        [StringValue("Connectivity.mp3")]
        DeviceConnectionStateChanged,

        [StringValue("Disconnect.mp3")]
        DeviceDisconnectionStateChanged,

        [StringValue("Transfer.wav")]
        MeasureTransfer,

        [StringValue("Error.wav")]
        ErrorMessages,
        ButtonAbort,
        ButtonRepeat,
        ButtonStart,
        ButtonStop
    }
}
