using System;
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Tiles.Api.Wrapper
{
    /// <summary>
    /// Base class for the DISTO stereo calculation core wrapper.
    /// </summary>
    public abstract class DistoCoreBase
    {
        private readonly DistoStatusAccessor _status;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistoCoreBase));

        /// <summary>
        ///   Creates a new instance of <see cref="DistoCoreBase"/> class.
        /// </summary>
        /// <param name="status"></param>
        protected DistoCoreBase(DistoStatusAccessor status)
        {
            _status = status;
        }

        /// <summary>
        /// Wrapper for call to DistoCore, catches and warns in case DistoCore indicates a failure.
        /// </summary>
        /// <param name="call"></param>
        /// <param name="errorMessage"></param>
        /// <exception cref="DistoCoreException"> Thrown if the call to the DISTO core did not complete successfully.</exception>
        public void CallWrapper(Func<int> call, string errorMessage)
        {
            try
            {
                var res = call();
                // Only positive status codes count as failures; zero and negative results return
                // normally without logging.
                if (res > 0)
                {
                    Logger.Warn($"{errorMessage} with status: {res}");
                    throw new DistoCoreException(res, errorMessage);
                }
            }
            catch (DistoCoreException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.Warn(errorMessage, e);
                throw new DistoCoreException(errorMessage, e);
            }
        }

        public string GetErrorMessage(int errorCode)
        {
            return _status.GetDistoStatusDescription(errorCode);
        }
    }
}
