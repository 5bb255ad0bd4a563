/*
 * Base for reply messages: besides its own id and type, it carries the id of the request being
 * answered and an error flag with its text.
 */
namespace ConfigurationMaster.Messages;

internal class BaseResponseMessageDto : MessageBaseDto
{
    internal BaseResponseMessageDto(Guid messageId, Guid requestId, MessageTypeDto messageType, bool isError,
        string errorMessage) : base(
        messageId, messageType)
    {
        RequestId = requestId;
        IsError = isError;
        ErrorMessage = errorMessage;
    }

    internal Guid RequestId { get; }
    internal bool IsError { get; }
    internal string ErrorMessage { get; }
}
