/*
 * Converts float values to and from value message DTOs for ElementType.Single. Zero is substituted
 * whenever the input is missing or of another type.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

internal class FloatValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public FloatValueMessageResolver() : base(ElementType.Single)
    {
    }
    
    public ValueMessageBaseDto GetMessage(string valueJsonString)
    {
        // If deserialization yields null, the result is a zero-valued DTO, not null.
        return valueJsonString.DeserializeValueMessage<FloatValueMessageDto>() ?? new FloatValueMessageDto(0f);
    }
    
    public ValueMessageBaseDto GetMessage(object value)
    {
        float floatValue = 0f;
        // Only a boxed float is taken; a boxed double 1.5 or int 2 gives 0.
        if(value is float number)
            floatValue = number;
        return new FloatValueMessageDto(floatValue);
    }
    
    public string GetMessageContent(object value)
    {
        float floatValue = 0f;
        // Non-float input is reduced to 0 before the call, so the string "3" serializes as 0.
        if(value is float number)
            floatValue = number;
        
        return (GetMessage(floatValue) as FloatValueMessageDto ?? new FloatValueMessageDto(0f)).SerializeValueMessage();
    }
    
    public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
    {
        // A DTO of another value type serializes as a float 0.
        return (valueMessageBaseDto as FloatValueMessageDto ?? new FloatValueMessageDto(0f)).SerializeValueMessage();
    }
}
