namespace Zalvalix.Service.P2P
{
    using DataModel.ApplicationManagement.DistoCoreServices;

    using Utils;

    public class MeasurePolarHelper
    {
      

        /// <summary>
        /// Takes one point-to-point reading from the sensor and copies its distance and its
        /// horizontal and vertical angles into a polar result.
        /// </summary>
        public static MeasurePolarResult MeasurePolar(IDistoSensor distoSensor)
        {
           
            var result1 = distoSensor.PerformP2PMeasurement();
            var result = new MeasurePolarResult()
                             {
                                 Dist = result1.Distance,
                                 Hz = result1.Angles.Hz,
                                 V = result1.Angles.Ve
                             };
           
            return result;
        }
    }
}
