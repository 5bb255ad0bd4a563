/*
 * Shared base for value resolvers. It holds the one element type a subclass handles and offers a
 * safe cast of a value DTO to its concrete type.
 */
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class ValueMessageResolverBase
{
    private readonly ElementTypeDto _type;

    protected ValueMessageResolverBase(ElementTypeDto elementTypeDto)
    {
        _type = elementTypeDto;
    }

    /// <summary>
    /// Callers pick a resolver by asking each one whether it handles the given element type.
    /// </summary>
    public bool IsForElementType (ElementTypeDto elementTypeDto)
    {
        return  elementTypeDto.Equals(_type);
    }

    /// <summary>
    /// Uses an as-cast, so a mismatched DTO returns null rather than throwing.
    /// </summary>
    protected T? GetTypedDtoModel<T>(ValueMessageBaseDto valueDto) where T : class
    {
        return valueDto as T;
    }
}
