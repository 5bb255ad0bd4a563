namespace ConfigurationMaster.Messages.Manipulation;

/// <summary>
/// No additional data besides the <see cref="MessageBaseDto.MessageId"/> is required.
/// It is provided via its base <see cref="MessageBaseDto"/>.
/// </summary>
internal class StartManipulationMessageDto : MessageBaseDto
{
    /// <summary>
    /// Start signal for data manipulation; only the type and id are carried.
    /// </summary>
    public StartManipulationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.StartManipulation)
    {
    }
}
