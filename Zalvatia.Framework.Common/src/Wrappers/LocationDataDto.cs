/*
 * Holds one location fix as plain settable properties: its coordinates, accuracy, provider and
 * time, and whether GPS and network location were enabled.
 */
using System;

namespace Zalvatia.Framework.Common.Wrappers
{
    public class LocationDataDto
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
        public string Provider { get; set; }
        public DateTime Time { get; set; }
        public bool GpsEnabled { get; set; }
        public bool NetworkEnabled { get; set; }
    }
}
