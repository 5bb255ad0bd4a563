/*
 * Reads the integer MessageType from raw JSON text so a caller can tell which message it holds; a
 * missing field yields NoMatter.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class MessageTypeExtensions
{
	internal static MessageTypeDto GetInMessageType(this string json)
	{
		JsonNode jsonObject = JsonNode.Parse(json) ??
		                      new JsonObject();
		JsonNode? messageType = jsonObject["MessageType"];
		if (messageType is null)
			return MessageTypeDto.NoMatter;

		return (MessageTypeDto)messageType.GetValue<int>();
	}
}
