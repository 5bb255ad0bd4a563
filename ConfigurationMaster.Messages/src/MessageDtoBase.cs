/*
 * Defines the message type numbers and the abstract base every message derives from, which holds
 * an id and a type fixed at construction.
 */
namespace ConfigurationMaster.Messages;

/// <summary>
/// Members are numbered from 0 in order, ConfigureDevice 0 through Position 13; inserting one
/// shifts every later number and the aliases that refer to them.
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
    Position,

    // Names the resolvers use for the same numbers.
    WriteParametersResultMessage = WriteParametersResult,
    BaseResponseMessage = BaseResponse,
    ConfigurationMasterPosition = Position,
    /// <summary>A message without a MessageType field; no resolver accepts it.</summary>
    NoMatter = -1
}

public abstract class MessageBaseDto
{
    protected MessageBaseDto(Guid messageId, MessageTypeDto messageType)
    {
        MessageId = messageId;
        MessageType = messageType;
    }

    /// <summary>
    /// MessageId keeps its default value here.
    /// </summary>
    protected MessageBaseDto(MessageTypeDto messageType)
    {
        MessageType = messageType;
    }

    public Guid MessageId { get; }
    public MessageTypeDto MessageType { get; }
}
