/*
 * Message giving a position as Top and Left integers; both are fixed once the message is
 * constructed.
 */
namespace ConfigurationMaster.Model.Communication;

public class ConfigurationMasterPositionModel : MessageModelBase
{
    public int Top { get; }
    public int Left { get; }

    public ConfigurationMasterPositionModel(int top, int left, Guid messageId) : base(messageId, MessageType.Position)
    {
        Top = top;
        Left = left;
    }
}
