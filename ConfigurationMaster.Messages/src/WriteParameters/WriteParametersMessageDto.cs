/*
 * Write-parameters message typed WriteParameters; everything else passes unchanged to the shared
 * base.
 */
namespace ConfigurationMaster.Messages.WriteParameters;

internal class WriteParametersMessageDto : WriteParametersMessageBaseDto
{
    public WriteParametersMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageTypeDto.WriteParameters, writeToDevice)
    {
    }
}
