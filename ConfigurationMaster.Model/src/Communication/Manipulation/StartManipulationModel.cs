/*
 * Message with no payload that starts manipulation.
 */
namespace ConfigurationMaster.Model.Communication.Manipulation;

public class StartManipulationModel : MessageModelBase
{
    public StartManipulationModel(Guid messageId) : base(messageId, MessageType.StartManipulation)
    {
    }
}
