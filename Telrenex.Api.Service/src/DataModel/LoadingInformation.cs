namespace Telrenex.Api.Service.DataModel
{
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="LoadingComplete" />.
    /// </summary>
    public class LoadingComplete
    {
        /// <summary>
        /// Gets or sets the LayerId.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int[] LayerId { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string[] Name { get; set; }
    }

    /// <summary>
    /// Defines the <see cref="LoadingInformation" />.
    /// </summary>
    public class LoadingInformation
    {
        /// <summary>
        /// Gets or sets the Action.
        /// </summary>
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the LoadingComplete.
        /// </summary>
        [JsonProperty(PropertyName = "loadingComplete")]
        public LoadingComplete LoadingComplete { get; set; }
    }
}
