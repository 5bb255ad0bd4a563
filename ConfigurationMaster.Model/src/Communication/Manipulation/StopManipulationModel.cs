/*
 * Message with no payload that stops manipulation.
 */
namespace ConfigurationMaster.Model.Communication.Manipulation;

public class StopManipulationModel : MessageModelBase
{
    public StopManipulationModel(Guid messageId) : base(messageId, MessageType.StopManipulation)
    {
    }
}
