/*
 * Lets each value resolver report which ElementType it handles, fixed by the subclass constructor,
 * so callers can pick the resolver that matches a parameter's type.
 */
using Configurer.CommonObjects.ConfigurationClasses;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

internal abstract class ValueMessageResolverBase
{
    private readonly ElementType _type;

    protected ValueMessageResolverBase(ElementType elementType)
    {
        _type = elementType;
    }
    
    public bool IsForElementType(ElementType elementType)
    {
        return elementType.Equals(_type);
    }
}
