/*
 * Message that carries only an id and is typed CloseApplication.
 */
namespace ConfigurationMaster.Messages;

internal class CloseApplicationMessageDto : MessageBaseDto
{
    internal CloseApplicationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.CloseApplication)
    {
    }
}
