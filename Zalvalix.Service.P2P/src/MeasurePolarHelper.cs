/*
 * Takes one point-to-point reading from the sensor and repackages its distance and its Hz and Ve
 * angles as a MeasurePolarResult.
 */
namespace Zalvalix.Service.P2P
{
    using DataModel.ApplicationManagement.DistoCoreServices;

    using Utils;

    public class MeasurePolarHelper
    {
      

        public static MeasurePolarResult MeasurePolar(IDistoSensor distoSensor)
        {
           
            var measurement = distoSensor.PerformP2PMeasurement();
            // Ve on the reading becomes V on the result, while Dist and Hz map directly.
            var result = new MeasurePolarResult()
                             {
                                 Dist = measurement.Distance,
                                 Hz = measurement.Angles.Hz,
                                 V = measurement.Angles.Ve
                             };
           
            return result;
        }
    }
}
