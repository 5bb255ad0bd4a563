/*
 * Reads the numeric MessageType field of a raw message and casts it to MessageTypeDto.
 */
using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class MessageTypeExtensions
    {
        internal static MessageTypeDto GetMessageType(this string data)
        {
            var jNode = JsonNode.Parse(data) ?? new JsonObject();
            var jMessageType = jNode["MessageType"];
            if(jMessageType is null)
            {
                // A missing field gives default, the zero member ConfigureDevice, so here it
                // cannot be told apart from a ConfigureDevice message.
                return default;
            }
            return (MessageTypeDto)jMessageType.GetValue<int>();
        }
    }
}
