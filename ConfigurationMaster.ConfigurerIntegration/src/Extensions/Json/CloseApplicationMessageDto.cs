/*
 * Turns a JSON string into a close-application message, reading only MessageId, which falls back
 * to Guid.Empty when absent.
 */
namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class CloseApplicationMessageDto
{
	internal static ConfigurationMaster.Messages.CloseApplicationMessageDto DeserializeCloseAppMessage(this string jsonString)
	{
		return new ConfigurationMaster.Messages.CloseApplicationMessageDto(jsonString.GetMessageId());
	}
}
