/*
 * Stands in for the two members of Json.NET Schema that the calibration loader calls,
 * JSchema.Parse and JToken.IsValid(JSchema); the check itself is NJsonSchema's.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    public sealed class JSchema
    {
        private JSchema(NJsonSchema.JsonSchema schema)
        {
            Schema = schema;
        }

        internal NJsonSchema.JsonSchema Schema { get; }

        public static JSchema Parse(string json)
        {
            return new JSchema(NJsonSchema.JsonSchema.FromJsonAsync(json).GetAwaiter().GetResult());
        }
    }

    internal static class SchemaExtensions
    {
        internal static bool IsValid(this JToken source, JSchema schema)
        {
            return !schema.Schema.Validate(source).Any();
        }
    }
}
