/*
 * Converts a distance in millimetres into the window's world units.
 */
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex;

public interface ICompositeWindow
{
    double GetInWorldDistance(double distanceInMm);
}
