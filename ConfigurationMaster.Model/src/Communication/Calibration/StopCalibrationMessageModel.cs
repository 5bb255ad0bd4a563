/*
 * Write-parameters message that stops calibration; it carries the same device, parameter list and
 * write flag as a plain write, tagged StopCalibration.
 */
using ConfigurationMaster.Model.Communication.WriteParameters;

namespace ConfigurationMaster.Model.Communication.Calibration;

public class StopCalibrationMessageModel : WriteParametersMessageModelBase
{
    public StopCalibrationMessageModel(Guid deviceId, List<WriteParameterMessageModel> parameters,
        Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageType.StopCalibration,
        writeToDevice)
    {
    }
}
