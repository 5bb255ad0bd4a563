/*
 * Shared base for messages that send parameter values to one device; each subclass picks the
 * message type, and writeToDevice travels as a flag.
 */
namespace ConfigurationMaster.Messages.WriteParameters;

internal class
    WriteParametersMessageBaseDto : MessageBaseDto
{
    protected WriteParametersMessageBaseDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId,
        MessageTypeDto messageTypeDto, bool writeToDevice) : base(messageId, messageTypeDto)
    {
        DeviceId = deviceId;
        Parameters = parameters;
        WriteToDevice = writeToDevice;
    }

    public Guid DeviceId { get; }
    public List<WriteParameterMessageDto> Parameters { get; }
    public bool WriteToDevice { get; }
}
