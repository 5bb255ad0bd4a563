namespace ConfigurationMaster.Messages;

/// <summary>
/// Tags every message so a receiver can pick the concrete type without inspecting it.
/// </summary>
public enum MessageTypeDto
{
    ConfigureDevice,
    OpenChart,
    WriteParameters,
    CloseApplication,
    WriteParametersResult,
    DeviceData,
    BaseResponse,
    StartCalibration,
    CalibrationData,
    StopCalibration,
    StartManipulation,
    ManipulationData,
    StopManipulation,
    Position
}

public abstract class MessageBaseDto
{
    protected MessageBaseDto(Guid messageId, MessageTypeDto messageType)
    {
        MessageId = messageId;
        MessageType = messageType;
    }

    /// <summary>
    /// Leaves MessageId as Guid.Empty, so messages built this way cannot be told apart by id.
    /// </summary>
    protected MessageBaseDto(MessageTypeDto messageType)
    {
        MessageType = messageType;
    }

    public Guid MessageId { get; }
    public MessageTypeDto MessageType { get; }
}
