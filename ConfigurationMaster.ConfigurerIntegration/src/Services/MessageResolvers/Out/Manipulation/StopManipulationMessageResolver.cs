/*
 * Serializes a stop-manipulation request into outbound JSON text that carries only the message id.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Manipulation;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Manipulation;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Manipulation;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Manipulation;

public class StopManipulationMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    public StopManipulationMessageResolver() : base(MessageType.StopManipulation)
    {

    }
    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // A model of any other type does not fail. A StopManipulationModel is built from its
        // MessageId, so the output is the same either way.
        if (outMessageModelBase is not StopManipulationModel model)
        {
            model = new StopManipulationModel(outMessageModelBase.MessageId);
        }

        // Only the message id is serialized.
        var dto = new StopManipulationMessageDto(model.MessageId);

        return dto.SerealizeStopManipulationMessage();
    }
}
