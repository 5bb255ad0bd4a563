/*
 * Reads single top-level fields out of incoming message JSON and substitutes a caller-given
 * default when a field is absent. The string overloads parse the whole message again on each call.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class JsonNodeExtensions
    {
        internal static bool GetWriteToDevice(this JsonNode jNode)
        {
            return jNode.GetField("WriteToDevice", false);
        }
        internal static Guid GetMessageId(this string messageString)
        {
            // Parse returns null for the JSON literal null, so an empty object stands in and the
            // lookup falls back to Guid.Empty.
            var jNode = JsonNode.Parse(messageString)
                ?? new JsonObject();
            return jNode.GetField("MessageId", Guid.Empty);
        }
        internal static Guid GetDeviceId(this string messageString)
        {
            var jNode = JsonNode.Parse(messageString)
                ?? new JsonObject();
            return jNode.GetField("DeviceId", Guid.Empty);
        }
        /// <summary>
        /// Returns defaultVal when jNode is null, the field is missing or it holds JSON null. A
        /// present value of the wrong JSON kind is not defaulted: GetValue throws.
        /// </summary>
        internal static T GetField<T>(this JsonNode jNode, string name, T defaultVal)
        {
            var jField = jNode?[name];
            if (jField is null)
            {
                return defaultVal;
            }
            var value = jField.GetValue<T>();
            if (value is null)
            {
                return defaultVal;
            }
            return value;
        }
    }
}
