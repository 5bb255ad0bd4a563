/*
 * Builds the JSON text of a write-parameters request: the base message fields first, then the
 * parameter entries converted through the given value resolvers, then DeviceId and WriteToDevice.
 */
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages.WriteParameters;
using System.Text.Json.Nodes;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class WriteParametersMessageBaseDtoExtensions
{
    internal static string SerializeWriteParametersMessageBaseDto(
        this WriteParametersMessageBaseDto startCalibrationMessageDto,
        List<IValueMessageResolver> valueMessageResolvers)
    {
        // ToList hands over a new list, so adding or removing resolvers inside
        // GetParameterMessages leaves the caller's list unchanged.
        var parameterMessagesJsonArray = startCalibrationMessageDto.GetParameterMessages(valueMessageResolvers.ToList());
        var messageJsonObject = startCalibrationMessageDto.SerializeBaseMessageDto();
        messageJsonObject.Add("Parameters", parameterMessagesJsonArray);
        messageJsonObject.Add("DeviceId", startCalibrationMessageDto.DeviceId);
        messageJsonObject.Add("WriteToDevice", startCalibrationMessageDto.WriteToDevice);

        return messageJsonObject.ToString();
    }
}
