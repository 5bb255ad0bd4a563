/*
 * Response message that links to the request it answers through RequestId and reports failure
 * through IsError and ErrorMessage.
 */
namespace ConfigurationMaster.Model.Communication;

public class BaseResponseMessageModel : MessageModelBase
{
    public BaseResponseMessageModel(Guid messageId, Guid requestId, MessageType type, bool isError, string errorMessage) : base(messageId, type)
    {
        RequestId = requestId;
        IsError = isError;
        ErrorMessage = errorMessage;
    }

    /// <summary>
    /// These getters are internal, so only code in this assembly reads them.
    /// </summary>
    internal Guid RequestId { get; }
    internal bool IsError { get; }
    internal string ErrorMessage { get; }
}
