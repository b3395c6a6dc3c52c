namespace Zalvalix.Service.AppController.Modules.Disto
{
    using System;
    using global::Zalvalix.DataModel.ApplicationManagement.ApplicationData;

    /// <summary>
    /// Query arguments for showing disto page
    /// </summary>
    public class MeasureDistoQueryArgs : QueryActivationArgs
    {
        /// <summary>
        /// Stores reference data container for disto query
        /// </summary>
        private readonly ReferenceDataContainer _referenceData;

        /// <summary>
        /// Initializes new instance of <see cref="MeasureDistoQueryArgs" />
        /// </summary>
        /// <param name="queryId">Stores query id</param>
        /// <param name="userMessageId">Stores user message id</param>
        /// <param name="referenceData">Stores reference distances container</param>
        public MeasureDistoQueryArgs(Guid queryId, string userMessageId, ReferenceDataContainer referenceData) : base(queryId, userMessageId)
        {
            // The container is stored by reference, so the Id set next is visible to every holder
            // of the same instance.
            _referenceData = referenceData;
            // Overwrites any Id already in the container so it matches this query; a null
            // referenceData throws here.
            this.ReferenceData.Id = queryId;
        }

        /// <summary>
        /// For accessing reference data
        /// </summary>
        public ReferenceDataContainer ReferenceData => _referenceData;
    }
}
