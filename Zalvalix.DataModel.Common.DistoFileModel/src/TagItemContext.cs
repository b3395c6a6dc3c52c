namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum TagItemContext
    {
        /// <summary>
        /// No context
        /// </summary>
        None,

        /// <summary>
        /// Set context for whole project file
        /// </summary>
        Project,

        /// <summary>
        /// Set context for scene only
        /// </summary>
        Scene,

        /// <summary>
        /// Set context for document only
        /// </summary>
        Document
    }
}
