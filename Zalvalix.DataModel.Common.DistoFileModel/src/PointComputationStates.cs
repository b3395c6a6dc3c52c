namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum PointComputationStates
    {
        /// <summary>
        /// Point is not computed
        /// </summary>
        NoComputation,

        /// <summary>
        /// Point belongs to frame 0
        /// </summary>
        Frame0,

        /// <summary>
        /// Point belongs to frame 1
        /// </summary>
        Frame1,

        /// <summary>
        /// Point belongs to frame 2
        /// </summary>
        Frame2,

        /// <summary>
        /// Point belongs to frame 3
        /// </summary>
        Frame3,

        /// <summary>
        /// Point belongs to frame 4
        /// </summary>
        Frame4,

        /// <summary>
        /// Point belongs to frame 5
        /// </summary>
        Frame5,

        /// <summary>
        /// Point belongs to frame 6
        /// </summary>
        Frame6,
        AreaComputationRequired,
        AllComputationRequired
    }
}
