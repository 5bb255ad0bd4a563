/*
 * Builds the JSON header shared by outgoing messages: MessageType as its integer value plus
 * MessageId. The device-data serializer then adds its own fields to this object.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class BaseMessegeExtensions
{
	internal static JsonObject SerializeBaseMessageDto(this MessageBaseDto messageBaseDto) =>
		new JsonObject
		{
			{ "MessageType", (int)messageBaseDto.MessageType },
			{ "MessageId", messageBaseDto.MessageId }
		};
}
