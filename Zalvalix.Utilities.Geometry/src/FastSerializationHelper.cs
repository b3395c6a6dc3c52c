/*
 * Extension methods on JsonTextWriter that write a property name together with its value in one
 * call. The value can be a plain value, a raw JSON fragment, an array of values, or an array of
 * IFastJsonObject items serialized through their own ToJson. A null array is written as JSON null
 * rather than as an empty array.
 */
using Newtonsoft.Json;

namespace Zalvalix.Utilities.Geometry
{
    public static class FastSerializationHelper
    {
        public static void WritePropertyWithValue<T>(this JsonTextWriter writer, string propertyName, T value)
        {
            writer.WritePropertyName(propertyName);
            writer.WriteValue(value);
        }

        public static void WritePropertyWithRawValue(this JsonTextWriter writer, string propertyName, string rawValue)
        {
            writer.WritePropertyName(propertyName);
            writer.WriteRawValue(rawValue);
        }

        public static void WriteValueArray<T>(this JsonTextWriter writer, string propertyName, T[] values)
        {
            writer.WritePropertyName(propertyName);
            // A null array produces "name": null, while an empty array produces "name": [].
            if (values == null)
            {
                writer.WriteValue(values);
            }
            else
            {
                writer.WriteStartArray();
                foreach (T value in values)
                {
                    writer.WriteValue(value);
                }
                writer.WriteEndArray();
            }
        }

        public static void WriteRawArray<T>(this JsonTextWriter writer, string propertyName, T[] values )where T : IFastJsonObject
        {
            writer.WritePropertyName(propertyName);
            if (values == null)
            {
                writer.WriteValue(values);
            }
            else
            {
                writer.WriteStartArray();
                foreach (T value in values)
                {
                    // Each item's ToJson text is inserted as is, so it must be a complete JSON
                    // value for the output to stay valid.
                    writer.WriteRawValue(value.ToJson());
                }
                writer.WriteEndArray();
            }
        }
    }
}
