/*
 * Reads device status messages from JSON and writes their periodic parameters back out. Scalar
 * fields come from GetField with defaults, and DeviceStatus is read by the private overload. The
 * PeriodicalParameters array goes to the parameter deserializer together with the caller's value
 * resolvers, which decide how each nested value is decoded.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages.ConfigureDevice;
using ConfigurationMaster.Messages.DeviceData;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class DeviceDataMessageExtensions
{
	internal static DeviceDataMessageDto DeserializeDeviceData(this string jsonData,
		List<IValueMessageResolver> valueResolvers)
	{
		JsonNode jsonObject = JsonNode.Parse(jsonData) ??
		                      new JsonObject();

		Guid deviceId = jsonObject.GetField("DeviceId", Guid.Empty);
		string deviceName = jsonObject.GetField("DeviceName", string.Empty);
		// A missing StatusCheckDate becomes the local time at the moment of parsing.
		DateTime statusCheckDate = jsonObject.GetField("StatusCheckDate", DateTime.Now);
		string errorMessage = jsonObject.GetField("ErrorMessage", string.Empty);
		// Binds to the private JsonNode overload below rather than to this string method, because
		// the receiver is a JsonNode.
		DeviceStatusDto deviceStatus = jsonObject.DeserializeDeviceData();
	
		
		Guid messageId = jsonData.GetMessageId();
		
		// A missing field, or one that is not an array, yields an empty parameter list.
		JsonArray parameterJsonNode = jsonObject["PeriodicalParameters"] as JsonArray ?? new JsonArray();

		List<ParameterMessageDto> periodicalParameters =
			parameterJsonNode.DeserializeParameterListMessageDto(valueResolvers);

		DeviceDataMessageDto deviceDataMessage = new DeviceDataMessageDto(
			messageId,
			deviceId,
			deviceName,
			deviceStatus,
			statusCheckDate,
			errorMessage,
			periodicalParameters);
		
		return deviceDataMessage;
	}

	private static DeviceStatusDto DeserializeDeviceData(this JsonNode jsonNode)
	{
		JsonNode? deviceStatus = jsonNode["DeviceStatus"];
		// No DeviceStatus field means Communication; otherwise the integer is cast directly, so a
		// number outside the enum's named values is kept as it is.
		if (deviceStatus == null)
			return DeviceStatusDto.Communication;
		
		return (DeviceStatusDto)deviceStatus.GetValue<int>();
	}

	internal static string SerializeDeviceDataMessageDto(this DeviceDataMessageDto deviceDataMessageDto,
		List<IValueMessageResolver> valueResolvers)
	{
		// The output holds MessageType, MessageId and PeriodicalParameters only; device name,
		// status, date and error text are not written.
		JsonObject jsonObject = deviceDataMessageDto.SerializeBaseMessageDto();
		JsonArray jsonParameters = new JsonArray();
		foreach (ParameterMessageDto parameterMessage in deviceDataMessageDto.PeriodicalParameters)
		{
			JsonObject parameterJsonNode = parameterMessage.SerializeParameterMessage(valueResolvers);
			jsonParameters.Add(parameterJsonNode);
		}

		jsonObject.Add("PeriodicalParameters", jsonParameters);
		return jsonObject.ToString();
	}
}
