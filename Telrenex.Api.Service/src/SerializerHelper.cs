using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Helper class to use the fast json objects created here, or Uses JsonConvert class to serialize & deserialize objects.
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// Serialize an object.
        /// </summary>
        /// <param name="obj">object to serialize.</param>
        /// <returns>serialized json string of the object.</returns>
        public static string Serialize(object obj)
        {
            // A hand-written ToJson takes precedence over attribute-based serialization.
            if (obj is IFastJsonObject fastJsonObject)
            {
                return fastJsonObject.ToJson();
            }

            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Deserialize a json string into a given type.
        /// </summary>
        /// <typeparam name="TObject">type of object the json resembles.</typeparam>
        /// <param name="jsonString">json string resemblence of TObject.</param>
        /// <returns>new instance of TObject if able to deserialize to it.</returns>
        public static TObject DeserializeObject<TObject>(string jsonString)
        {
            return JsonConvert.DeserializeObject<TObject>(jsonString);
        }
    }
}
