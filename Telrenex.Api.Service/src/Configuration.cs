/*
 * Holds viewer settings that Newtonsoft reads from or writes to JSON through the attributes. Each
 * property is bound to the JSON key named in its attribute, not to its C# name. The settings cover
 * cache location and limits, rendering, threading, GL and shader limits, and the virtual source
 * list.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service
{
    public class Configuration
    {
        [JsonProperty(PropertyName = "cacheForceClean")]
        public bool CacheForceClean { get; set; }

        /// <summary>
        /// The JSON key is cacheMaxFiles while the property is CacheMaxFile, so renaming the
        /// property leaves serialization unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "cacheMaxFiles")]
        public int CacheMaxFile { get; set; }

        [JsonProperty(PropertyName = "cachePath")]
        public string CachePath { get; set; }

        [JsonProperty(PropertyName = "cacheSizeInMega")]
        public int CacheSizeMega { get; set; }

        [JsonProperty(PropertyName = "continuousRendering")]
        public bool ContinuousRendering { get; set; }

        [JsonProperty(PropertyName = "ecwpSourceNumberOfThreads")]
        public int EcwpSourceNumberOfThreads { get; set; }

        [JsonProperty(PropertyName = "minGLVersion")]
        public int MinGlVersion { get; set; }

        /// <summary>
        /// Disk cache folder
        /// </summary>
        [JsonProperty(PropertyName = "permanentCachePath")]
        public string PermanentCachePath { get; set; }

        [JsonProperty(PropertyName = "maxActivationPerFrame")]
        public int MaxActivationPerFrame{ get; set; }

        [JsonProperty(PropertyName = "virtualSources")]
        public VirtualSource[] VirtualSources { get; set; }

        [JsonProperty(PropertyName = "maxNumberOfShaderUniforms")]
        public int MaxNumberOfShaders { get; set; }
    }
}
