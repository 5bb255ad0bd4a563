/*
 * Serializes a start-manipulation request into outbound JSON text that carries only the message
 * id.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Manipulation;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Manipulation;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Manipulation;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Manipulation;

public class StartManipulationMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    public StartManipulationMessageResolver() : base(MessageType.StartManipulation)
    {

    }
    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // A model of any other type does not fail. A StartManipulationModel is built from its
        // MessageId, so the output is the same either way.
        if (outMessageModelBase is not StartManipulationModel model)
        {
            model = new StartManipulationModel(outMessageModelBase.MessageId);
        }

        // Only the message id is serialized.
        var dto = new StartManipulationMessageDto(model.MessageId);

        return dto.SerealizeStartManipulationMessage();
    }
}
