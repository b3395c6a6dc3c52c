/*
 * This class is an immutable record of a stationing outcome. It holds the StationingResult, a
 * pre-result flag and an accuracy-adapted flag, and optionally a sensor location, a tolerance,
 * DeltaP and DeltaH. The three constructors chain, each one adding fields to the one before it.
 * Any field that the chosen constructor does not set keeps its default of null, 0 or false.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.Enums;

namespace Zalvalix.Service.P2P.Utils
{
    public class RelocationResult
    {
        #region Private Fields

        private readonly StationingResult _stationingResult;

        private readonly bool _isPreResult;

        private readonly SensorLocation _sensorLocation;

        private readonly double _tolerance;

        private readonly double _deltaP;

        private readonly double _deltaH;

        private readonly bool _accuracyAdapted;

        #endregion Private Fields

        #region Public Properties

        public StationingResult StationingResult
        {
            get { return _stationingResult; }
        }

        public SensorLocation Location
        {
            get { return _sensorLocation; }
        }

        public double Tolerance
        {
            get { return _tolerance; }
        }

        public bool IsPreResult
        {
            get { return _isPreResult; }
        }

        public double DeltaP
        {
            get { return _deltaP; }
        }

        public double DeltaH
        {
            get { return _deltaH; }
        }

        public bool AccuracyAdapted
        {
            get { return _accuracyAdapted; }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Results built this way have a null Location, and Tolerance, DeltaP and DeltaH are all 0.
        /// </summary>
        public RelocationResult(StationingResult stationingResult, bool isPreResult, bool accuracyAdapted)
        {
            _stationingResult = stationingResult;
            _isPreResult = isPreResult;
            _accuracyAdapted = accuracyAdapted;
        }

        public RelocationResult(StationingResult stationingResult, SensorLocation sensorLocation, double tolerance, bool isPreResult, bool accuracyAdapted)
            : this(stationingResult, isPreResult, accuracyAdapted)
        {
            _sensorLocation = sensorLocation;
            _tolerance = tolerance;
        }

        /// <summary>
        /// This is the only constructor that sets DeltaP and DeltaH. It always passes isPreResult
        /// as false, so a result that carries deltas is never a pre-result.
        /// </summary>
        public RelocationResult(StationingResult stationingResult, SensorLocation sensorLocation, double tolerance, double deltaP, double deltaH, bool accuracyAdapted)
            : this(stationingResult, sensorLocation, tolerance, false, accuracyAdapted)
        {
            _sensorLocation = sensorLocation;
            _tolerance = tolerance;
            _deltaP = deltaP;
            _deltaH = deltaH;
        }

        #endregion Constructors
    }
}
