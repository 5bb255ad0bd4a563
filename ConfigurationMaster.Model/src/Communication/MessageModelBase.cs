/*
 * Common base for messages: each carries an id and a type, and both are readable and settable only
 * inside this assembly.
 */
namespace ConfigurationMaster.Model.Communication;

public abstract class MessageModelBase
{
    internal Guid MessageId { get; set; }
    internal MessageType MessageType { get; set; }

    protected MessageModelBase(Guid messageId, MessageType type)
    {
        MessageId = messageId;
        MessageType = type;
    }
}
