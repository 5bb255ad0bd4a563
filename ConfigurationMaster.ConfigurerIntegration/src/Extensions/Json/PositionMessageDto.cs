/*
 * Builds a position message from JSON. Integer Top and Left default to 0, and MessageId defaults
 * to Guid.Empty.
 */
using System.Text.Json.Nodes;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class PositionMessageDto
{
	internal static ConfigurationMaster.Messages.PositionMessageDto DeserializePositionMessageDtoMessage(this string jsonString)
	{
		// GetMessageId parses the string separately, so the text is parsed twice in this method.
		Guid messageId = jsonString.GetMessageId();
		JsonNode? jsonObject = JsonNode.Parse(jsonString) ??
		                       new JsonObject();

		int top = jsonObject.GetField("Top", 0);
		int left = jsonObject.GetField("Left", 0);
		
		return new ConfigurationMaster.Messages.PositionMessageDto(top,left, messageId);
	}
}
