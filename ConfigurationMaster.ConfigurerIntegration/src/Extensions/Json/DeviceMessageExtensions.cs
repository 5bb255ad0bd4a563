/*
 * Builds a device configuration message from JSON. Identity and file fields are read with
 * empty-string or Guid.Empty defaults, and each entry of the Parameters array is decoded through
 * the value resolvers.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages.ConfigureDevice;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class DeviceMessageExtensions
{
	internal static ConfigureDeviceMessageDto DeserializeDeviceMessage(this string jsonData,
		List<IValueMessageResolver> valueMessageResolvers)
	{
		JsonNode? jsonObject = JsonNode.Parse(jsonData) ??
		                       new JsonObject();

		Guid id = jsonObject.GetField("DeviceId", Guid.Empty) ;
		string address = jsonObject.GetField("DeviceAddress", string.Empty);
		string name = jsonObject.GetField("DeviceName", string.Empty);
		string deviceNumber = jsonObject.GetField("DeviceNumber", string.Empty);
		string configurationFilePath = jsonObject.GetField("ConfigurationFilePath", string.Empty);
		string userDeviceName = jsonObject.GetField("UserDeviceName", string.Empty);
		// Read from the node already parsed above, so the string is parsed only once in this
		// method.
		Guid messageId = jsonObject.GetField("MessageId", Guid.Empty);

		// If Parameters is missing or is not an array, the list is empty; null entries in the
		// array are passed on to the parameter deserializer, whose reads are null-conditional.
		JsonArray parameterJsonNode = jsonObject["Parameters"] as JsonArray ?? new JsonArray();
		List<ParameterMessageDto> parameters = new List<ParameterMessageDto>();
		foreach (JsonNode parameter in parameterJsonNode)
		{
			ParameterMessageDto parameterMessage =
				parameter.DeserializeParameterMessageDto(valueMessageResolvers);
			parameters.Add(parameterMessage);
		}

		ConfigureDeviceMessageDto configureDeviceMessage = new ConfigureDeviceMessageDto(
			messageId,
			id,
			name,
			userDeviceName,
			deviceNumber,
			address,
			configurationFilePath,
			parameters);

		return configureDeviceMessage;
	}
}
