/*
 * Turns inbound close-application JSON text into a CloseAppMessageModel. It is selected by the
 * CloseApplication type tag.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

internal class CloseApplicationInMessageResolver : InMessageResolverBase, IInMessageResolver
{
    
    public CloseApplicationInMessageResolver() : base(MessageTypeDto.CloseApplication)
    {
    }

    public MessageModelBase GetMessage(string configurerData)
    {
        // The deserializer is a static member of the DTO type. It is qualified with
        // Extensions.Json so the name resolves to that namespace.
        var dto = Extensions.Json.CloseApplicationMessageDto.DeserializeCloseAppMessage(configurerData);

        // Only the message id is carried into the model.
        return new CloseAppMessageModel(dto.MessageId);
    }
}
