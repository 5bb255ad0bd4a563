/*
 * Shared match test for inbound resolvers. Each subclass fixes one MessageTypeDto, and a text
 * matches only when its parsed type tag equals it.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

public class InMessageResolverBase
{
    private readonly MessageTypeDto _type;

    protected InMessageResolverBase(MessageTypeDto type)
    {
        _type = type;
    }

    public bool IsDataSatisfied(string data)
    {
        // Null, empty or whitespace text is rejected before any type parsing.
        if (string.IsNullOrWhiteSpace(data))
        {
            return false;
        }

        return data.GetInMessageType().Equals(_type);
    }
}
