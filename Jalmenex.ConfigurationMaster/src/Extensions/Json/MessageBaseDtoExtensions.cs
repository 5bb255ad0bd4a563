/*
 * Builds the JSON object holding the fields that every outgoing message shares, with MessageType
 * written as its enum number. Callers add their own fields to the returned object.
 */
using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class MessageBaseDtoExtensions
    {
        internal static JsonObject SerializeBaseMessageDto(this MessageBaseDto messageBaseDto)
        {
            return new JsonObject()
            {
                { "MessageType", (int)messageBaseDto.MessageType},
                { "MessageId", messageBaseDto.MessageId }
            };
        }
    }
}
