/*
 * Plays the sound selected by a SoundsType value.
 */
using Zalvalix.DataModel.ApplicationManagement.StringEnum;

namespace Zalvalix.Jarvis.Shared.Utility;

public interface ISoundsUtility
{
    void PlaySound(SoundsType type);
}
