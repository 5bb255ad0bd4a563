/*
 * Turns inbound position JSON text into a ConfigurationMasterPositionModel that holds a top and a
 * left coordinate. It is selected by the ConfigurationMasterPosition type tag.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

public class ConfigurationMasterPositionResolver : InMessageResolverBase, IInMessageResolver
{
    public ConfigurationMasterPositionResolver() : base(MessageTypeDto.ConfigurationMasterPosition)
    {
    }

    public MessageModelBase GetMessage(string configurerData)
    {
        var dto = Extensions.Json.PositionMessageDto.DeserializePositionMessageDtoMessage(configurerData);

        // The constructor order is top, then left, then message id. Swapping the first two would
        // transpose the coordinates.
        return new ConfigurationMasterPositionModel(dto.Top, dto.Left, dto.MessageId);
    }
}
