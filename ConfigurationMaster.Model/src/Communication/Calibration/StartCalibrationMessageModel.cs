/*
 * Write-parameters message that starts calibration; it carries the same device, parameter list and
 * write flag as a plain write, tagged StartCalibration.
 */
using ConfigurationMaster.Model.Communication.WriteParameters;

namespace ConfigurationMaster.Model.Communication.Calibration;

public class StartCalibrationMessageModel : WriteParametersMessageModelBase
{
    public StartCalibrationMessageModel(Guid deviceId, List<WriteParameterMessageModel> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageType.StartCalibration, writeToDevice)
    {
    }
}
