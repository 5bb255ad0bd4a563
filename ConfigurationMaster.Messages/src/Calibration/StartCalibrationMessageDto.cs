/*
 * Write-parameters message whose type is fixed to StartCalibration; every argument, including
 * writeToDevice, passes unchanged to the shared base.
 */
using ConfigurationMaster.Messages.WriteParameters;
namespace ConfigurationMaster.Messages.Calibration;

internal class StartCalibrationMessageDto : WriteParametersMessageBaseDto
{
    public StartCalibrationMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageTypeDto.StartCalibration, writeToDevice)
    {
    }
}
