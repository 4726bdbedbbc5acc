/*
 * Type-based serialize and deserialize calls that forward to System.Text.Json with one shared
 * options object.
 */
using System.Text.Json;

namespace System.Json
{
    public static class JsonSerializer
    {
        /// <summary>
        /// IncludeFields lets public fields, not just properties, take part in both directions.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static object Deserialize(Type type, string json)
        {
            return System.Text.Json.JsonSerializer.Deserialize(json, type, options);
        }

        public static string Serialize(Type type, object value)
        {
            return System.Text.Json.JsonSerializer.Serialize(value, type, options);
        }
    }
}
