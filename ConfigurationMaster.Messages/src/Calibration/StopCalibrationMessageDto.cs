/*
 * Write-parameters message whose type is fixed to StopCalibration; every argument, including
 * writeToDevice, passes unchanged to the shared base.
 */
using ConfigurationMaster.Messages.WriteParameters;
namespace ConfigurationMaster.Messages.Calibration;

internal class StopCalibrationMessageDto : WriteParametersMessageBaseDto
{
    public StopCalibrationMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageTypeDto.StopCalibration, writeToDevice)
    {
    }
}
