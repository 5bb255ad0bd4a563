/*
 * Reply of type WriteParametersResult that lists the per-parameter write results for one device,
 * along with the request id and an overall error flag.
 */
namespace ConfigurationMaster.Messages.WriteParametersResult;

internal class WriteParametersResultMessageDto : BaseResponseMessageDto
{
    /// <summary>
    /// The overall isError comes from the caller and is not derived from the per-parameter IsError
    /// values.
    /// </summary>
    internal WriteParametersResultMessageDto(List<WriteParameterValueResultMessageDto> writeValueResults,
        bool isError, string errorMessage, Guid deviceId, string deviceName, Guid messageId, Guid requestId) : base(
        messageId, requestId,MessageTypeDto.WriteParametersResult, isError, errorMessage)
    {
        WriteValueResults = writeValueResults;
        DeviceId = deviceId;
        DeviceName = deviceName;
    }

    internal List<WriteParameterValueResultMessageDto> WriteValueResults { get; }
    internal Guid DeviceId { get; }
    internal string DeviceName { get; }
}
