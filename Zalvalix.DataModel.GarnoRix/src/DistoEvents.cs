/*
 * Declares enums for a device's leveling quality, its Distocom connection status, incoming
 * Distocom events and outgoing Distocom commands.
 */
using Zalvalix.Service.P2P.Utils;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.GarnoRix
{
    public enum DistoLevelStatus
    {
        Unknown = 0,
        /// <summary>
        /// Later members count up implicitly from 1, so LevelingComplete is 7 and
        /// LevelingCompletePaused is 8; reordering the members renumbers them.
        /// </summary>
        LevelBest = 1,
        LevelVeryGood,
        LevelPoor,
        LevelVeryPoor,
        LevelWorst,
        LevelVeryWorst,
        LevelingComplete,
        LevelingCompletePaused
    }

    public enum DistocomDiscoStatus
    {
        Connected = 0,
        ConnectedAndCalibrated = 1,
        Disconnected = 2,
        Error = 3,
    }

    public enum DistocomEvent
    {
        /// <summary>
        /// The values are explicit and not consecutive, so a code other than 0x1, 0x3, 0xA or 0xC
        /// has no named member.
        /// </summary>
        EventBack = 0x1,
        EventExit = 0x3,
        EventConnectDistocom = 0xA,
        EventDisconnectDistocom = 0xC,
    }

    public enum DistocomTransmitEvent
    {
        Unknown = 0x0,
        StartImu = 0x1,
        StopImu = 0x2,
        BackCommand = 0x3,
        StartP2P = 0x4,
        GetDiscoStatus = 0x5,
        StartLeveling = 0x6,
        GetLevelStatus = 0x7,
        CancelEvent = 0x8
    }
}
