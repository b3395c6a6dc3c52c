namespace Zalvalix.Service.AppController.Modules.Disto
{
    using System;
    using global::Zalvalix.DataModel.ApplicationManagement.ApplicationData;
    using global::Zalvalix.DataModel.Disto;

    /// <summary>
    /// Class that holds response data for measure distance page
    /// </summary>
    public class MeasureDistoResponseArgs : ActivationArgs
    {
        /// <summary>
        /// Stores disto sketch sensor result
        /// </summary>
        private readonly DistoItem _result;

        /// <summary>
        /// Stores measurement query id
        /// </summary>
        private readonly Guid _queryId;

        /// <summary>
        /// Stores reference data container for disto query
        /// </summary>
        private readonly ReferenceDataContainer _referenceData;

        /// <summary>
        /// For getting result
        /// </summary>
        public DistoItem Result => _result;

        /// <summary>
        /// For getting result id
        /// </summary>
        public Guid QueryId => _queryId;

        /// <summary>
        /// For accessing reference data
        /// </summary>
        public ReferenceDataContainer ReferenceData => _referenceData;

        /// <summary>
        /// Initializes an instance of <see cref="MeasureDistoResponseArgs" />.
        /// </summary>
        /// <param name="queryId">Stores query id</param>
        /// <param name="referenceData">Stores reference data container for disto query</param>
        /// <param name="result">Stores result</param>
        public MeasureDistoResponseArgs(Guid queryId, ReferenceDataContainer referenceData, DistoItem result)
        {
            // The query id is kept separately from the container, so the two can differ if the
            // container's Id was changed after the query.
            _queryId = queryId;
            _referenceData = referenceData;
            // The result and container are kept as given; none is checked for null.
            _result = result;
        }
    }
}
