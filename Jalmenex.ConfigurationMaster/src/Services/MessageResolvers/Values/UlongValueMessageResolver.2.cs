/*
 * Converts ulong values to and from value message DTOs for ElementType.UInt64. Zero is the
 * fallback for a null deserialization result or a DTO of another type.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

internal class UlongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public UlongValueMessageResolver() : base(ElementType.UInt64)
    {
    }
    
    public ValueMessageBaseDto GetMessage(string valueJsonString)
    {
        return valueJsonString.DeserializeValueMessage<UlongValueMessageDto>() ?? new UlongValueMessageDto(0);
    }
    
    public ValueMessageBaseDto GetMessage(object value)
    {
        // This requires a boxed ulong: a boxed long 7 throws InvalidCastException.
        return new UlongValueMessageDto((ulong)value);
    }
    
    public string GetMessageContent(object value)
    {
        // Unboxing happens here first, so bad input throws before GetMessage is reached. The ulong
        // is then boxed again to match the object overload.
        ulong ulongValue = (ulong)value;
        return (GetMessage(ulongValue) as UlongValueMessageDto ?? new UlongValueMessageDto(0)).SerializeValueMessage();
    }
    
    public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
    {
        return (valueMessageBaseDto as UlongValueMessageDto ?? new UlongValueMessageDto(0)).SerializeValueMessage();
    }
}
