/*
 * Parses the JSON reply to a write-parameters request into a result DTO. The error flag, error
 * text, message id and request id come from DeserializeBaseResponseMessage. The same text is then
 * parsed again as a JsonObject to read WriteValueResults, DeviceId and DeviceName. Each entry of
 * the results array is mapped on its own by DeserializeWriteValueResult.
 */
using ConfigurationMaster.Messages.WriteParametersResult;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class WriteParametersResultMessageExtensions
{
    internal static WriteParametersResultMessageDto DeserializeWriteParametersResult(this string jsonData)
    {
        var baseResponseMessageDto = jsonData.DeserializeBaseResponseMessage();
        // A JSON literal null deserializes to null, and this falls back to an empty object so the
        // field reads below still have something to read.
        var jsonObject = JsonSerializer.Deserialize<JsonObject>(jsonData) ?? [];

        // A missing or null WriteValueResults yields an empty array, so the result list is empty
        // rather than null; a value that is not an array makes AsArray throw.
        var writeParameterResultsJsonMessages = jsonObject["WriteValueResults"]?.AsArray() ?? [];
        var writeParameterValueResultMessageDtos = DeserializeWriteValuesResults(writeParameterResultsJsonMessages);

        var deviceId = jsonObject.GetField("DeviceId", Guid.Empty);
        var deviceName = jsonObject.GetField("DeviceName", string.Empty);

        return new WriteParametersResultMessageDto(
            writeParameterValueResultMessageDtos,
            baseResponseMessageDto.IsError,
            baseResponseMessageDto.ErrorMessage,
            deviceId,
            deviceName,
            baseResponseMessageDto.MessageId,
            baseResponseMessageDto.RequestId);
    }

    /// <summary>
    /// Keeps the order of the array, so results line up with the order the reply listed them.
    /// </summary>
    private static List<WriteParameterValueResultMessageDto> DeserializeWriteValuesResults(JsonArray valueResultJsArray)
    {
        var writeParameterValueResultMessageDtos = new List<WriteParameterValueResultMessageDto>();

        foreach (var valueResultJsNode in valueResultJsArray)
        {
            var writeParameterValueResultMessageDto = DeserializeWriteValueResult(valueResultJsNode);
            writeParameterValueResultMessageDtos.Add(writeParameterValueResultMessageDto);
        }

        return writeParameterValueResultMessageDtos;
    }

    /// <summary>
    /// Maps one result entry: the DTO receives the parameter id, name, Description, and the
    /// ErrorText field as its error message.
    /// </summary>
    private static WriteParameterValueResultMessageDto DeserializeWriteValueResult(JsonNode valueResultJsNode)
    {
        var parameterId = valueResultJsNode.GetField("ParameterId", Guid.Empty);
        var parameterName = valueResultJsNode.GetField("ParameterName", string.Empty);
        var errorMessage = valueResultJsNode.GetField("ErrorText", string.Empty);
        var description = valueResultJsNode.GetField("Description", string.Empty);
        var isError = valueResultJsNode.GetField("IsError", false);

        return new WriteParameterValueResultMessageDto(
            parameterId,
            parameterName,
            description,
            errorMessage);
    }
}
