using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Tiles.Api.Wrapper
{
    /// <summary>
    /// Core initialization of the native DistoFusion library (libDistoFusion.so).
    /// </summary>
    public class DistoTilesCore : DistoCoreBase
    {
        /// <summary>
        ///   Creates a new instance of <see cref="DistoTilesCore"/> class.
        /// </summary>
        /// <param name="statusAccessor">The status accessor.</param>
        public DistoTilesCore(DistoStatusAccessor statusAccessor) : base(statusAccessor)
        {
        }

        /// <summary>
        ///   Initializes the Disto Tiles memory.
        /// </summary>
        /// <param name="configDir">The configuration dir.</param>
        /// <param name="logLevel">The log level.</param>
        /// <exception cref="DistoCoreException">Thrown if the native code returns a positive (error) status.</exception>
        public void DistoCoreInit(string configDir, EDistoCoreLogLevel logLevel)
        {
            // The config folder is included in the message so an init failure can be traced to the
            // configuration used.
            var errorMessage = $"Failed init DistoCore with config in {configDir}";
            // The cast relies on EDistoCoreLogLevel using the same numeric values as
            // DistoCoreLogLevel, from LogNothing = 0 to LogDebug = 4.
            CallWrapper(() => DistoCoreWrapper.DistoCoreInit(configDir, (DistoCoreWrapper.DistoCoreLogLevel)logLevel), errorMessage);
        }
    }
}
