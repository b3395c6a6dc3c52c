namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Kind of data that changed. Values are implicit from 0 in the listed order, so insert new
    /// members only at the end.
    /// </summary>
    public enum ChangedDataType
    {
        /// <summary>
        /// New stereo data set
        /// </summary>
        NewStereoDataSet,

        /// <summary>
        /// Scene
        /// </summary>
        Scene,

        /// <summary>
        /// Sketch
        /// </summary>
        Sketch,

        /// <summary>
        /// Document
        /// </summary>
        Document,

        /// <summary>
        /// Place
        /// </summary>
        Place,

        /// <summary>
        /// Lines
        /// </summary>
        Lines,

        /// <summary>
        /// Areas
        /// </summary>
        Areas,

        /// <summary>
        /// Enhance areas
        /// </summary>
        EnhanceAreas,

        /// <summary>
        /// Measurements
        /// </summary>
        Measurements,

        /// <summary>
        /// Meta data
        /// </summary>
        MetaData,

        /// <summary>
        /// Marker
        /// </summary>
        Marker,

        /// <summary>
        /// Label
        /// </summary>
        Label,

        /// <summary>
        /// Polygone
        /// </summary>
        Polygons,

        /// <summary>
        /// Excavation
        /// </summary>
        Excavation,

        /// <summary>
        /// Image group
        /// </summary>
        ImageGroup,

        /// <summary>
        /// Sensor location
        /// </summary>
        SensorLocation,

        /// <summary>
        /// Secure point
        /// </summary>
        SecurePoint,
        All,
        CaptureFinished
    }
}
