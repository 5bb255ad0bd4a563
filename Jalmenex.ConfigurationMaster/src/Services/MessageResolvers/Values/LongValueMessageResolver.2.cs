/*
 * Converts long values to and from value message DTOs for ElementType.Int64. A null
 * deserialization result or a DTO of another type falls back to 0.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

internal class LongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public LongValueMessageResolver() : base(ElementType.Int64)
    {
    }
    
    public ValueMessageBaseDto GetMessage(string valueJsonString)
    {
        return valueJsonString.DeserializeValueMessage<LongValueMessageDto>() ?? new LongValueMessageDto(0);
    }
    
    public ValueMessageBaseDto GetMessage(object value)
    {
        // Unboxing needs a boxed long exactly: a boxed int 5 throws InvalidCastException, and null
        // throws as well.
        return new LongValueMessageDto((long)value);
    }
    
    public string GetMessageContent(object value)
    {
        // This shares GetMessage's unboxing rule, so the same inputs throw here.
        return (GetMessage(value) as LongValueMessageDto ?? new LongValueMessageDto(0)).SerializeValueMessage();
    }
    
    public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
    {
        return (valueMessageBaseDto as LongValueMessageDto ?? new LongValueMessageDto(0)).SerializeValueMessage();
    }
}
