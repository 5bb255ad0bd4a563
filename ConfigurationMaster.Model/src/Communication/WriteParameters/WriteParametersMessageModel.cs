/*
 * Plain write request for one device's parameters, tagged WriteParameters, with WriteToDevice
 * passed through unchanged.
 */
namespace ConfigurationMaster.Model.Communication.WriteParameters;

public class WriteParametersMessageModel : WriteParametersMessageModelBase
{
    public WriteParametersMessageModel(Guid deviceId, List<WriteParameterMessageModel> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageType.WriteParameters, writeToDevice)
    {
    }
}
