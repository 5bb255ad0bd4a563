/*
 * Message of type Position that carries top and left coordinates as integers.
 */
namespace ConfigurationMaster.Messages;

internal class PositionMessageDto : MessageBaseDto
{
    internal PositionMessageDto(int top, int left, Guid messageId) : base(messageId, MessageTypeDto.Position)
    {
        Top = top;
        Left = left;
    }

    public int Top { get; }
    public int Left { get; }
}
