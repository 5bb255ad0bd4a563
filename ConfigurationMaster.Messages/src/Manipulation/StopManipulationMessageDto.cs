namespace ConfigurationMaster.Messages.Manipulation;

/// <summary>
/// No additional data besides the <see cref="MessageBaseDto.MessageId"/> is required.
/// It is provided via its base <see cref="MessageBaseDto"/>.
/// </summary>
public class StopManipulationMessageDto : MessageBaseDto
{
    /// <summary>
    /// Counterpart of StartManipulationMessageDto with a fixed StopManipulation type.
    /// </summary>
    public StopManipulationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.StopManipulation)
    {
    }
}
