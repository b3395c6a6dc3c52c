namespace Zalvalix.Service.P2P.Utils.CodeCalculations
{
    /// <summary>
    /// Codes of the device-side calculations
    /// </summary>
    public class Calculation
    {
        /// <summary>
        /// Inclination state the device reports with a polar measurement
        /// (MeasurePolarResult.InclinationState)
        /// </summary>
        public enum EINCLINATION_STATES
        {
            /// <summary>
            /// The device stands level; its angles need no tilt correction
            /// </summary>
            INC_BALANCED = 0
        }
    }
}
