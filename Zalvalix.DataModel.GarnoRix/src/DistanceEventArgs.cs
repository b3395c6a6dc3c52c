/*
 * Carries one distance reading, fixed at construction, to DistanceReceived subscribers and to
 * IDistanceRecived.OnDistanceReceived.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix
{
    public class DistanceEventArgs : EventArgs
    {
        public double DistanceInMeters { get; }

        public DistanceEventArgs(double distance)
        {
            this.DistanceInMeters = distance;
        }

    }
}
