/*
 * Shared shape of requests that write parameter values to one device. Plain writes and calibration
 * start and stop use it and differ only in message type. The constructor is protected, so only
 * subclasses create instances.
 */
namespace ConfigurationMaster.Model.Communication.WriteParameters;

public class WriteParametersMessageModelBase : MessageModelBase
{
    public Guid DeviceId { get; }
    public List<WriteParameterMessageModel> Parameters { get; }
    public bool WriteToDevice { get; }

    protected WriteParametersMessageModelBase(
        Guid deviceId,
        List<WriteParameterMessageModel> parameters,
        Guid messageId,
        MessageType type,
        bool writeToDevice) : base(messageId, type)
    {
        DeviceId = deviceId;
        Parameters = parameters;
        WriteToDevice = writeToDevice;
    }
}
