/*
 * Message with no payload that asks for the application to close.
 */
namespace ConfigurationMaster.Model.Communication;

public class CloseAppMessageModel : MessageModelBase
{
    public CloseAppMessageModel(Guid messageId) : base(messageId, MessageType.CloseApplication)
    {
    }
}
