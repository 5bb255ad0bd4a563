/*
 * Converts response messages to and from JSON text, writing the MessageType enum as an integer.
 * When reading, every field falls back to a default if it is absent.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class BaseResponseMessageExtensions
{
	internal static string SerializeBaseResponseMessage(this BaseResponseMessageDto baseResponseMessage)
	{
		return new JsonObject
		{
			{ "MessageId", baseResponseMessage.MessageId },
			{ "MessageType", (int)baseResponseMessage.MessageType },
			{ "RequestId", baseResponseMessage.RequestId },
			{ "IsError", baseResponseMessage.IsError },
			{ "ErrorMessage", baseResponseMessage.ErrorMessage }
		}.ToString();
	}

	internal static BaseResponseMessageDto DeserializeBaseResponseMessage(this string content)
	{
		// A literal JSON null parses to null, so an empty object is used instead and every field
		// below takes its default; malformed text still makes Parse throw.
		JsonNode jsonObject = JsonNode.Parse(content) ??
		                      new JsonObject();
		Guid id = jsonObject.GetField("MessageId", Guid.Empty);
		// MessageType comes from GetInMessageType, which parses the raw string a second time and
		// yields NoMatter when the field is missing.
		MessageTypeDto messageType = content.GetInMessageType();

		Guid requestId = jsonObject.GetField("RequestId", Guid.Empty);
		bool isError = jsonObject.GetField("IsError", false);
		string errorMessage = jsonObject.GetField("ErrorMessage", string.Empty);
		return new BaseResponseMessageDto(id, requestId, messageType, isError, errorMessage);

	}
}
